/*
 * Chooses whether the CanvasScaler matches width or height by comparing the screen's aspect ratio
 * with a 1334:750 design ratio (about 1.7787).
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenFit : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        float designScreen = 1334f / 750f;
        float w = Screen.width;
        float h = Screen.height;
        float realyScreen = w / h;
        float result = 0;
        if (realyScreen < designScreen)
        {
            // Only screens narrower than the design ratio reach this branch. Example: 1920×1080
            // (1.7778) lands here and matches width (0), while 2340×1080 (2.1667) matches height
            // (1).
            result = designScreen / realyScreen;
        }
        CanvasScaler scaler = GetComponent<CanvasScaler>();
        if (result == 0) {
            scaler.matchWidthOrHeight = 1f;
        }
        else
        {
            scaler.matchWidthOrHeight = 0.0f;
        }
    }
}
