/*
 * Draws the drag indicator: a line from a hero to a ground point and a circle at that point. Start
 * publishes instance and hides the object, and Controller shows it while a touch is dragging.
 */
using UnityEngine;

public class Indicator : MonoBehaviour
{
    public static Indicator instance;
    public Transform line, quan;

    Material lineMaterial;
    Vector3 startVect;

    void Start()
    {
        instance = this;
        // Renderer.material gives this renderer its own material instance, so the tiling change
        // below affects only this line.
        lineMaterial = transform.GetComponentInChildren<Renderer>().material;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 线速朝向预判和箭头朝向
    /// </summary>
    public void LineLook(Vector3 start, Vector3 end, float scale)
    {
        line.position = start;

        line.forward = end - line.position;

        // Keeps only the yaw toward the target and tilts the line by 90 degrees on X and Z so it
        // lies flat.
        line.rotation = Quaternion.Euler(90, line.eulerAngles.y, 90);



        float value = Vector3.Distance(end, line.position);
        line.localScale = new Vector3(value, line.localScale.y, line.localScale.z);
        // The texture repeats once per unit of length, so a 6-unit line tiles it 6 times instead
        // of stretching it.
        lineMaterial.mainTextureScale = new Vector2(value, 1);

        CircleUpdate(scale, end);
    }

    /// <summary>
    /// 圆形朝向更新
    /// </summary>
    public void CircleUpdate(float scale, Vector3 point)
    {
        // The range is multiplied by 5 for the circle's scale, so a range of 2 gives a scale of
        // 10.
        scale *= 5;
        quan.localScale = new Vector3(scale, scale, 1);
        quan.position = point;

    }
}
