/*
 * Checks a new nickname locally, sends it as "changeName", and shows the server's answer through
 * the placeholder text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeNameManager : MonoBehaviour
{

    public InputField inputField;
    public Text placeholder;

    void Start()
    {
        KBEngine.Event.registerOut("onChangeName", this, "OnChangeName");
    }

    public void Confirm()
    {
        // Checks run in order: empty, longer than 12, same as the current name, shorter than 3.
        // Only a name of 3 to 12 characters that differs from the current one is sent.
        if (inputField.text == string.Empty)
        {
            placeholder.text = "昵称不可为空";
        }
        else if (inputField.text.Length > 12)
        {
            placeholder.text = "昵称过长";
        }
        else if (inputField.text.Equals(AccountInfo.name))
        {
            placeholder.text = "与现有名称相同";
        }
        else if (inputField.text.Length < 3)
        {
            placeholder.text = "名称不可少于3个字符";
        }
        else
        {
            KBEngine.Event.fireIn("changeName", inputField.text);
        }

        // The field is cleared in every case, so the placeholder message becomes visible.
        inputField.text = string.Empty;
    }

    /// <summary>
    /// 名字回调
    /// </summary>
    /// <param name="state"></param>
    /// <param name="name"></param>
    public void OnChangeName(byte state, string name)
    {
        if (state == 0)
        {
            AccountInfo.name = name;
            // On success, the main panel is redrawn from AccountInfo.
            MainPanelController.instance.OnEventHandler();
        }
        else if (state == 1)
        {
            placeholder.text = "您已无改名机会";
        }
        else if (state == 2)
        {
            placeholder.text = "该名称已存在";
        }
        else if (state == 3)
        {
            placeholder.text = "更改名称不可以'游客'开头";
        }
    }

    private void OnDestroy()
    {
        KBEngine.Event.deregisterOut(this);
    }
}
