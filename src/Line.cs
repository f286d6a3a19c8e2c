/*
 * Turns this UI image to face the mouse while the left button is held, after jumping to the press
 * position.
 */
using UnityEngine;
using UnityEngine.UI;

public class Line : MonoBehaviour
{
    Material lineMaterial;
    Vector3 startVect3;

    // Use this for initialization
    void Start()
    {
        lineMaterial = transform.GetComponent<Image>().material;
    }

    public void UpdateLine(Vector3 point, Vector3 endPoint)
    {
    }



    // Update is called once per frame
    void Update()
    {

        if (Input.GetMouseButtonDown(0))
        {
            startVect3 = Input.mousePosition;
            // The mouse's screen position is used directly as the transform's position.
            transform.position = Input.mousePosition;
        }
        else if (Input.GetMouseButton(0))
        {
            // Vector3.forward is passed as the up direction, which keeps the turn in the screen
            // plane.
            transform.LookAt(Input.mousePosition, Vector3.forward);
        }



    }
}
