/*
 * Logs in to the server when the start page opens and fills AccountInfo from the reply. It tries
 * the saved phone number and password first, then falls back to an account named after the device
 * identifier, and creates that account when its login fails with code 23. After a successful login
 * it requests the avatar data. Each stage adds to StartPageManager.connection: 50 on sending, 30
 * on success and 20 on receiving the data, 100 in all.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;

public class StartCanvasController : MonoBehaviour
{
    string username;
    string password;

    void Start()
    {
        AudioSource _audio = GetComponent<AudioSource>();
        _audio.clip = AudioClipManager.Instance.startPageClip;
        _audio.Play();
        username = PlayerPrefs.GetString("phoneNumber");
        password = PlayerPrefs.GetString("password");
        // PlayerPrefs returns an empty string for a missing key, so a first launch uses the device
        // account.
        if (username == null || username == string.Empty)
        {
            // 从本地获取玩家账号
            username = SystemInfo.deviceUniqueIdentifier.Replace('-', '_');
            password = string.Empty;
        }

        // Handlers are registered before the login is fired, so they are in place for the replies.
        KBEngine.Event.registerOut("onLoginFailed", this, "OnLoginFailed");
        KBEngine.Event.registerOut("onLoginSuccessfully", this, "OnLoginSuccessfully");
        KBEngine.Event.registerOut("onCreateAccountResult", this, "OnCreateAccountResult");
        KBEngine.Event.registerOut("onAvatarInfo", this, "OnAvatarInfo");

        KBEngine.Event.fireIn("login", username, password, Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier));
        StartPageManager.connection += 50;
    }
    /// <summary>
    /// 登陆失败
    /// </summary>
    /// <param name="retcode"></param>
    public void OnLoginFailed(ushort retcode)
    {
        Debug.LogError(KBEngine.KBEngineApp.app.serverErr(retcode));

        // A failed saved-account login retries once with the device account; only a failure of
        // that login can lead to registration.
        if (username != SystemInfo.deviceUniqueIdentifier.Replace('-', '_'))
        {
            username = SystemInfo.deviceUniqueIdentifier.Replace('-', '_');
            password = string.Empty;
            KBEngine.Event.fireIn("login", username, password, Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier));
            return;
        }
        if (retcode == 23)
        {
            // Marks a new account and saves Guide.None, which NoviceGuidance.Start turns into the
            // training step.
            AccountInfo.guide = true;
            PlayerPrefs.SetInt("Guide", (int)Guide.None);
            //  注册账号
            //  在提交登录的时候选择创建新账号
            KBEngine.Event.fireIn("createAccount", SystemInfo.deviceUniqueIdentifier.Replace('-', '_'), string.Empty, Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier));
        }
    }
    /// <summary>
    /// 登陆成功
    /// </summary>
    /// <param name="uuid"></param>
    /// <param name="id"></param>
    /// <param name="account"></param>
    public void OnLoginSuccessfully(ulong uuid, int id, KBEngine.Account account)
    {
        //  请求账户信息
        account.reqAvatar();
        StartPageManager.connection += 30;
    }
    /// <summary>
    /// 创建账号的返回信息
    /// </summary>
    /// <param name="retcode"></param>
    /// <param name="datas"></param>
    public void OnCreateAccountResult(ushort retcode, byte[] datas)
    {
        // Code 0 logs straight in with the new device account; any other code is only logged.
        if (retcode == 0)
        {
            KBEngine.Event.fireIn("login", SystemInfo.deviceUniqueIdentifier.Replace('-', '_'), string.Empty, Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier));
            return;
        }
        Debug.LogError(KBEngine.KBEngineApp.app.serverErr(retcode));
    }
    /// <summary>
    /// 玩家信息赋值
    /// </summary>
    /// <param name="accountId"></param>
    /// <param name="accountInfo"></param>
    /// <param name="legion"></param>
    /// <param name="phoneNumber"></param>
    public void OnAvatarInfo(string accountId, object accountInfo, object legion, string phoneNumber)
    {
        var infos = (Dictionary<string, object>)accountInfo;
        AccountInfo.id = accountId;
        AccountInfo.name = infos["name"].ToString();
        // Each value is read through ToString and Parse, so a missing key throws and a
        // winningStreak above 255 overflows the byte.
        AccountInfo.level = uint.Parse(infos["level"].ToString());
        AccountInfo.winningStreak = byte.Parse(infos["winningStreak"].ToString());
        AccountInfo.coins = uint.Parse(infos["coins"].ToString());
        AccountInfo.gem = uint.Parse(infos["gem"].ToString());
        AccountInfo.phoneNumber = phoneNumber;
        AccountInfo.legion = (Dictionary<string, object>)legion;
        StartPageManager.connection += 20;
    }
    private void OnDestroy()
    {
        KBEngine.Event.deregisterOut(this);
    }
}
