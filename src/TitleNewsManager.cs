/*
 * Fills one news entry's title, time and body text from the given strings.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleNewsManager : MonoBehaviour
{
    public Text title;

    public Text body;

    public Text time;

    public void UpdateInfo(string title,string time,string body)
    {
        this.title.text = title;

        this.time.text = time;

        this.body.text = body;
    }
}
