/*
 * Runs the bind-phone panel. SendCode checks that the phone field is non-empty and exactly 11
 * characters, then fires "sendCode" and sets the shared CombatData.isSendSuccess flag. Update
 * turns that flag into a countdown label on the send button. Bind checks that the code is 6
 * characters and fires "bindPhoneNumber". The server answers through OnBindPhoneNumber. All
 * validation and server errors go through one error image, which hides itself after 3 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class BindPhoneNumber : MonoBehaviour
{

    public InputField phoneNumber, code;

    public Button sendCode, bind;

    // 验证错误提示 
    public Image error;

    // 绑定手机号
    public Button bindPhoneNumber;

    Text sendCodeText;

    /// <summary>
    /// Seconds the error image has been visible. Every error path resets it to 0, so a new message
    /// always gets the full 3 seconds.
    /// </summary>
    float errorTimer;


    void Start()
    {
        KBEngine.Event.registerOut("onBindPhoneNumber", this, "OnBindPhoneNumber");
        sendCode.onClick.AddListener(SendCode);
        bind.onClick.AddListener(Bind);
        sendCodeText = sendCode.GetComponentInChildren<Text>();
    }

    void SendCode()
    {
        if (string.IsNullOrEmpty(phoneNumber.text))
        {
            errorTimer = 0;
            error.gameObject.SetActive(true);
            error.GetComponentInChildren<Text>().text = "手机号不可为空！";
            return;
        }

        // Only the length is checked here, not whether the characters are digits.
        if (phoneNumber.text.Length != 11)
        {
            errorTimer = 0;
            error.gameObject.SetActive(true);
            error.GetComponentInChildren<Text>().text = "手机号格式不正确！";
            return;
        }

        KBEngine.Event.fireIn("sendCode", phoneNumber.text);

        // Update sets interactable again every frame from CombatData.isSendSuccess, so the flag
        // set below is what keeps the button locked.
        sendCode.interactable = false;

        CombatData.isSendSuccess = true;
    }

    void Bind()
    {
        if (code.text == string.Empty)
        {
            errorTimer = 0;
            error.gameObject.SetActive(true);
            error.GetComponentInChildren<Text>().text = "验证码不可为空！";
            return;
        }

        if (code.text.Length != 6)
        {
            errorTimer = 0;
            error.gameObject.SetActive(true);
            error.GetComponentInChildren<Text>().text = "验证码格式不正确！";
            return;
        }

        KBEngine.Event.fireIn("bindPhoneNumber", code.text);
    }

    public void OnBindPhoneNumber(byte state)
    {
        // State 0 stores the number and locks the bind entry button. Codes 1, 2 and 3 show an
        // error. Any other value is ignored.
        if (state == 0)
        {
            AccountInfo.phoneNumber = phoneNumber.text;
            bindPhoneNumber.GetComponentInChildren<Text>().text = AccountInfo.phoneNumber;
            bindPhoneNumber.interactable = false;
            gameObject.SetActive(false);
        }
        else if (state == 1)
        {
            errorTimer = 0;
            error.gameObject.SetActive(true);
            error.GetComponentInChildren<Text>().text = "验证码错误！";
        }
        else if (state == 2)
        {
            errorTimer = 0;
            error.gameObject.SetActive(true);
            error.GetComponentInChildren<Text>().text = "绑定失败,此手机号已绑定！";
        }
        else if (state == 3)
        {
            errorTimer = 0;
            error.gameObject.SetActive(true);
            error.GetComponentInChildren<Text>().text = "请先验证手机号！";
        }
    }

    void Update()
    {
        // The label shows 60 minus CombatData.timer, truncated. For example, a timer of 12.4 gives
        // 47.6, which displays "47".
        if (CombatData.isSendSuccess == true)
        {
            sendCodeText.text = ((int)(60 - CombatData.timer)).ToString();
            sendCode.interactable = false;
        }
        else
        {
            sendCode.GetComponentInChildren<Text>().text = "验证";
            sendCode.interactable = true;
        }

        if (error.gameObject.activeSelf)
        {
            // The image is hidden once the accumulated time reaches 3.0 seconds.
            errorTimer += Time.deltaTime;
            if (errorTimer >= 3.0f)
                error.gameObject.SetActive(false);
        }
    }

    private void OnDestroy()
    {
        // Removes the callback registered in Start so the event system no longer calls into a
        // destroyed object.
        KBEngine.Event.deregisterOut(this);
    }
}
