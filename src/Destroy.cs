/*
 * Removes its GameObject lifetime seconds after Awake, two seconds by default.
 */
using UnityEngine;

public class Destroy : MonoBehaviour
{

    public float lifetime = 2f;

    void Awake()
    {
        Destroy(gameObject, lifetime);
    }
}
