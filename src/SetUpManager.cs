/*
 * Drives the settings panel: it shows the stored quality choice on a toggle button and shows a
 * bound phone number in place of the bind button.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetUpManager : MonoBehaviour
{
    public Transform quality;

    public Button bindPhoneNumber;

    private void Awake()
    {
        // An unset key reads as 0, so the first-run label is the one stored as 0.
        if (PlayerPrefs.GetInt("Quality") == 0)
        {
            quality.GetComponentInChildren<Text>().text = "高";
        }
        else
        {
            quality.GetComponentInChildren<Text>().text = "低";
        }

        // Awake only sets the label from the stored value. The shadow setting itself changes only
        // inside Quality.
        quality.GetComponent<Button>().onClick.AddListener(Quality);

        if (AccountInfo.phoneNumber != string.Empty)
        {
            bindPhoneNumber.GetComponentInChildren<Text>().text = AccountInfo.phoneNumber;

            bindPhoneNumber.interactable = false;
        }
    }

    public void Quality()
    {

        // The toggle follows the live shadow setting, not the stored value. Turning shadows on
        // stores 0 and turning them off stores 1.
        if (QualitySettings.shadows == ShadowQuality.Disable)
        {
            QualitySettings.shadows = ShadowQuality.All;
            PlayerPrefs.SetInt("Quality", 0);
            quality.GetComponentInChildren<Text>().text = "高";
        }
        else
        {
            QualitySettings.shadows = ShadowQuality.Disable;
            PlayerPrefs.SetInt("Quality", 1);
            quality.GetComponentInChildren<Text>().text = "低";
        }
    }
}
