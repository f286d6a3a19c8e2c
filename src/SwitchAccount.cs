/*
 * Drives the account-switch panel: it validates a phone number and a verification code, sends them
 * through KBEngine events, and reacts to the server's onSwitchAccount reply. SendCode and Define
 * fire sendCode and switchAccount only after their checks pass, and errors show in a popup that
 * Update hides after 3 seconds. Whether the send button shows a countdown depends on the shared
 * CombatData.isSendSuccess and CombatData.timer, which Update reads every frame. A successful
 * switch or a local login saves or clears the stored credentials and reloads StartScenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SwitchAccount : MonoBehaviour
{
    public InputField phoneNumber;

    public InputField code;

    public Button sendCode;

    public Button define;

    public Image error;

    public Button localLanding;

    Text sendCodeText;

    float errorTimer;

    void Start()
    {
        // registerOut binds by method name. OnDestroy removes the registration.
        KBEngine.Event.registerOut("onSwitchAccount", this, "OnSwitchAccount");

        sendCode.onClick.AddListener(SendCode);

        define.onClick.AddListener(Define);

        sendCodeText = sendCode.GetComponentInChildren<Text>();

        localLanding.onClick.AddListener(LocalLanding);
    }

    /// <summary>
    /// 发送验证码
    /// </summary>
    void SendCode()
    {
        if (phoneNumber.text == string.Empty)
        {
            // Resetting errorTimer lets a new message stay for a full 3 seconds even if the popup
            // was already showing.
            errorTimer = 0;

            error.gameObject.SetActive(true);

            error.GetComponentInChildren<Text>().text = "手机号不可为空！";

            return;
        }

        // Only the length is checked, so any 11-character input passes.
        if (phoneNumber.text.Length != 11)
        {
            errorTimer = 0;

            error.gameObject.SetActive(true);

            error.GetComponentInChildren<Text>().text = "手机号格式不正确！";

            return;
        }

        KBEngine.Event.fireIn("sendCode", phoneNumber.text);

        sendCode.interactable = false;

        // This shared static flag drives the countdown display in Update.
        CombatData.isSendSuccess = true;
    }
    /// <summary>
    /// 确定登陆信息
    /// </summary>
    void Define()
    {
        if (code.text == string.Empty)
        {
            errorTimer = 0;

            error.gameObject.SetActive(true);
            
            error.GetComponentInChildren<Text>().text = "验证码不可为空！";
           
            return;
        }

        // Only the length is checked, so any 6-character input passes.
        if (code.text.Length != 6)
        {
            errorTimer = 0;

            error.gameObject.SetActive(true);

            error.GetComponentInChildren<Text>().text = "验证码格式不正确！";

            return;
        }

        KBEngine.Event.fireIn("switchAccount", code.text);

    }

    #region 声明回调函数

    /// <summary>
     ///  state = 0 成功 = 1验证码错误 = 2账号不存在
     /// </summary>
     /// <param name="state"></param>
    public void OnSwitchAccount(byte state)
    {
        // Values other than 0, 1 and 2 do nothing.
        if (state == 0)
        {
            // The phone number is saved and the password cleared before StartScenes reloads with
            // the Launcher object destroyed.
            PlayerPrefs.SetString("phoneNumber", phoneNumber.text);

            PlayerPrefs.SetString("password", string.Empty);

            Destroy(GameObject.Find("Launcher"));

            SceneManager.LoadScene("StartScenes");
        }
        else if (state == 1)
        {
            errorTimer = 0;

            error.gameObject.SetActive(true);

            error.GetComponentInChildren<Text>().text = "验证码错误！";
        }
        else if(state == 2)
        {
            errorTimer = 0;

            error.gameObject.SetActive(true);

            error.GetComponentInChildren<Text>().text = "登陆失败,没有此账号!";
        }

    }

    #endregion


    void LocalLanding()
    {
        // Both stored credentials are cleared before the start scene reloads.
        PlayerPrefs.SetString("phoneNumber", string.Empty);

        PlayerPrefs.SetString("password", string.Empty);

        Destroy(GameObject.Find("Launcher"));

        SceneManager.LoadScene("StartScenes");
    }

    void Update()
    {
        if (CombatData.isSendSuccess == true)
        {
            // The remaining seconds are 60 minus CombatData.timer, cut to a whole number. Example:
            // a timer of 12.4 shows 47.
            sendCodeText.text = ((int)(60f - CombatData.timer)).ToString();

            sendCode.interactable = false;
        }
        else
        {
            sendCodeText.text = "验证";

            sendCode.interactable = true;
        }

        if (error.gameObject.activeSelf)
        {
            errorTimer += Time.deltaTime;

            // The popup hides once it has been visible for 3 seconds since the last reset of
            // errorTimer.
            if (errorTimer >= 3f)
            {
                error.gameObject.SetActive(false);
            }
        }
    }

    private void OnDestroy()
    {
        KBEngine.Event.deregisterOut(this);
    }
}
