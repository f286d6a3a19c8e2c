/*
 * Runs the loading screen. Each frame it checks the engine and script versions and, when they
 * match, fills the progress bar up to the static connection value, then loads MainScenes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartPageManager : MonoBehaviour
{
    public static int connection = 0;

    public Slider progressBar;

    public GameObject warn;

    public Text warnText;

    private void Awake()
    {
        progressBar.value = 0;

        connection = 0;
    }

    private void Update()
    {
        // A mismatch is reported only once the server version is non-empty. Returning here freezes
        // the progress bar for as long as the mismatch lasts.
        if (KBEngine.KBEngineApp.app != null && 
            KBEngine.KBEngineApp.app.serverVersion != string.Empty && 
            KBEngine.KBEngineApp.app.serverVersion != KBEngine.KBEngineApp.app.clientVersion)
        {
            warn.SetActive(true);

            warnText.text = "客户端引擎版本不匹配,请下载最新版本";

            return;
        }

        if (KBEngine.KBEngineApp.app != null && 
            KBEngine.KBEngineApp.app.serverScriptVersion != string.Empty &&
            KBEngine.KBEngineApp.app.serverScriptVersion != KBEngine.KBEngineApp.app.clientScriptVersion)
        {
            warn.SetActive(true);

            warnText.text = "客户端版本不匹配，请下载最新版本";

            return;
        }

        // The bar advances 50 units per second but never passes connection. Example: with
        // connection and maxValue both at 100, the bar is full after 2 seconds.
        progressBar.value = Mathf.Min(progressBar.value + Time.deltaTime * 50, connection);

        if (progressBar.value >= progressBar.maxValue)
        {
            SceneManager.LoadScene("MainScenes");
        }
    }

    public  void UpdateBtn()
    {
        // Opens an external download page in the system browser.
        Application.OpenURL("https://www.taptap.com/app/APP_ID");
    }
}
