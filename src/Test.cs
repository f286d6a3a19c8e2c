/*
 * Turns this object toward target over one second after Start. A left mouse click starts the turn
 * again from the current rotation.
 */
using DG.Tweening;
using UnityEngine;

public class Test : MonoBehaviour
{
    public Transform target;
    Quaternion initialPoint;
    Quaternion targetRotation;
    float timer;
    private void Start()
    {
        initialPoint = transform.rotation;
        targetRotation = Quaternion.LookRotation(target.position - transform.position);
    }
    void Update()
    {
        timer += Time.deltaTime;
        // Quaternion.Lerp clamps timer to 1, so the rotation stays on targetRotation after the
        // first second.
        transform.rotation = Quaternion.Lerp(initialPoint, targetRotation, timer);
        if (Input.GetMouseButtonDown(0))
        {
            initialPoint = transform.rotation;
            timer = 0;
            targetRotation = Quaternion.LookRotation(target.position - transform.position);
        }
    }
}
