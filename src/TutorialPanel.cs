using UnityEngine;

public class TutorialPanel : MonoBehaviour
{
    public GameObject tutorial;

    // Use this for initialization
    void Start()
    {
    }
}
