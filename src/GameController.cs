/*
 * Spawns skeletonPrefab where a single touch meets the Plane layer, but only on touch frames that
 * come within 0.2 seconds of the previous touch frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GameController : MonoBehaviour
{
    public GameObject skeletonPrefab;
    Camera _camera;

    void Awake()
    {
        
        _camera = Camera.main;


    }


    float timer;
    void Update()
    {
        // timer measures the time since the last frame with a single touch.
        timer += Time.deltaTime;

        bool isTouch = false;
        Vector3 pos = Vector3.zero;
        if (Input.touchCount == 1)
        {
            isTouch = true;
            pos = Input.touches[0].position;
        }

        if (isTouch)
        {
            // The first touch frame after a gap of 0.2 seconds or more only resets the timer,
            // while a held touch spawns on every following frame.
            if (timer < 0.2f)
            {
                RaycastHit raycastHit;
                Ray ray = _camera.ScreenPointToRay(pos);
                if (Physics.Raycast(ray, out raycastHit, Mathf.Infinity, 1 << LayerMask.NameToLayer("Plane")))
                {
                    Instantiate(skeletonPrefab, raycastHit.point, Quaternion.identity);
                }
               
            }
            timer = 0;
        }

    }
}
