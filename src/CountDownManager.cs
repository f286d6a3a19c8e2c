/*
 * Shows the time since the object was last enabled as mm:ss.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountDownManager : MonoBehaviour
{

    public Text text;

    float limit = 10f;

    float Timer;

    int minute;
    int second;

    void OnEnable()
    {
        Timer = 0;
        limit = 10f;
    }

    void Update()
    {
        Timer += Time.deltaTime;

        minute = (int)Timer / 60;
        second = (int)Timer - minute * 60;

        // For example, 125.7 seconds gives minute 2 and second 5, which displays "02:05".
        text.text = string.Format("{0:D2}:{1:D2}", minute, second);

        if (second > limit)
        {
            limit += Timer;
        }
    }
}
