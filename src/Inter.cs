/*
 * Handles the in-match emote buttons and their toggling dropdown. A click fires the KBEngine
 * "sendMark" event, and the "onSendMark" event registered in Start plays a cheer sound for mark 0.
 */
using UnityEngine;
using UnityEngine.UI;
using KBEngine;

public class Inter : MonoBehaviour
{
    public Button[] sendMarks;
    public Button dropdown;
    public Sprite[] dropDownSrite;

    public AudioClip laudClip;
    public Sprite[] markSprites;
    bool isOpen = false;

    //0  加油  1  哭脸
    public Transform[] expressions;

    void Start()
    {
        KBEngine.Event.registerOut("onSendMark", this, "OnSendMark");

        dropdown.onClick.AddListener(delegate { DropDown(); });

        for (int i = 0; i < sendMarks.Length; i++)
        {
            // A copy per iteration, so each button sends its own index.
            int j = i;
            sendMarks[i].onClick.AddListener(delegate { SendMark(j); });
        }
    }

    public void SendMark(int mark)
    {
        KBEngine.Event.fireIn("sendMark", mark);
    }
    public void OnSendMark(int playerID, int mark)
    {
        //0  加油  1  哭脸
        if (mark == 0)
        {
            // Uses the shared AudioSource on AudioClipManager, so this clip replaces whatever that
            // source was playing.
            AudioClipManager._audio.clip = laudClip;
            AudioClipManager._audio.Play();
        }
    }

    public void DropDown()
    {
        // Both the dropdown sprite and its first child's visibility follow this flag.
        isOpen = !isOpen;
        dropdown.GetComponent<Image>().sprite = isOpen? dropDownSrite[1] : dropDownSrite[0];
        dropdown.transform.GetChild(0).gameObject.SetActive(isOpen);
    }

    private void OnDestroy()
    {
        KBEngine.Event.deregisterOut(this);
    }
}
