/*
 * Applies the saved quality level on Awake.
 */
using UnityEngine;

/// <summary>
/// 初始化
/// </summary>

public class Initialization : MonoBehaviour
{
    public void Awake()
    {
        // 初始化设置画质
        Quality(PlayerPrefs.GetInt("Quality"));
    }

    /// <summary>
    /// 质量设置
    /// </summary>
    /// <param name="i">0高   1中</param>
    void Quality(int i)
    {
        // GetInt returns 0 when "Quality" was never saved, so shadows default to All. Values other
        // than 0 and 1 leave the setting as it is.
        if (i == 0)
        {
            QualitySettings.shadows = UnityEngine.ShadowQuality.All;
        }
        else if (i == 1)
        {
            QualitySettings.shadows = UnityEngine.ShadowQuality.Disable;
        }
    }

}
