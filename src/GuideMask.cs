/*
 * Dims the screen except a circle around a target image. Start works out the target's center and
 * half-diagonal in canvas-local coordinates and passes them to the material. The circle starts as
 * wide as the farthest canvas corner, and Update eases it down to the half-diagonal. Clicks on the
 * mask are raycast again, and only a hit on the target submits its Button.
 */
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 新手引导 遮罩（按钮高亮）
/// </summary>
public class GuideMask : MonoBehaviour, IPointerClickHandler
{
    //目标点
    public Image target;

    Vector4 center;

    Material material;

    /// <summary>
    /// diameter is the final value for "_Silder", current is the value now applied, and yVelocity
    /// is SmoothDamp's state.
    /// </summary>
    float diameter, current, yVelocity;

    Vector3[] corners = new Vector3[4];

    public void Start()
    {
        Canvas canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
        target.rectTransform.GetWorldCorners(corners);
        diameter = Vector2.Distance(WordToCanvasPos(canvas, corners[0]), WordToCanvasPos(canvas, corners[2])) / 2;//从左下到右上的距离的一半。
        float centerX = corners[0].x + (corners[3].x - corners[0].x) / 2;
        float centerY = corners[0].y + (corners[1].y - corners[0].y) / 2;
        Vector3 worldPoint = new Vector3(centerX, centerY, 0);
        Vector2 temp = Vector2.zero;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, worldPoint, canvas.GetComponent<Camera>(), out temp);
        worldPoint = new Vector3(temp.x, temp.y, 0);
        material = GetComponent<Image>().material;
        material.SetVector("_Center", worldPoint);
        //获取离目标最远（1个点）的值。再设置为半径值。
        (canvas.transform as RectTransform).GetWorldCorners(corners);//获取屏幕4个点的坐标。
        for (int i = 0; i < corners.Length; ++i)
        {
            // Starting from the farthest corner makes the mask begin fully open before it closes
            // in.
            current = Mathf.Max(Vector3.Distance(WordToCanvasPos(canvas, corners[i]), worldPoint), current);
        }
        material.SetFloat("_Silder", current);
    }

    private void Update()
    {
        // SmoothDamp with 0.3 seconds smoothing. The material is written only while the value is
        // still changing.
        float next = Mathf.SmoothDamp(current, diameter, ref yVelocity, 0.3f);
        if (!Mathf.Approximately(next, current))
        {
            current = next;
            material.SetFloat("_Silder", current);
        }
    }

    private Vector2 WordToCanvasPos(Canvas canvas, Vector3 world)
    {
        Vector2 temp = Vector2.zero;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, world, canvas.GetComponent<Camera>(), out temp);
        return temp;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        PassEvent<IPointerClickHandler>(eventData, ExecuteEvents.pointerClickHandler);
    }

    public void PassEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function) where T : IEventSystemHandler
    {
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(data, results);
        GameObject current = data.pointerCurrentRaycast.gameObject;
        for (int i = 0; i < results.Count; ++i)
        {
            // The object under the pointer is skipped, and only the target triggers OnSubmit. A
            // target without a Button throws here.
            if (current != results[i].gameObject)
            {
                if (results[i].gameObject == target.gameObject)
                {
                    results[i].gameObject.GetComponent<Button>().OnSubmit(data);
                    break;
                }
            }
        }
    }
}
