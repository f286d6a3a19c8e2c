using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Battle canvas: parent of the health bars and the victory or defeat panel.
/// </summary>
public class BattleCanvasController : MonoBehaviour
{
    public static BattleCanvasController instance;

    /// <summary>
    /// 血条的父物体
    /// </summary>
    public Transform sliderUI;

    public GameObject victory, defeat;

    void Awake()
    {
        instance = this;
    }

    public void VictoryOrDefeat(bool isVictory)
    {
        victory.SetActive(isVictory);
        defeat.SetActive(!isVictory);
    }

    /// <summary>
    /// 返回大厅
    /// </summary>
    public void BackToMain()
    {
        SceneManager.LoadScene("MainScenes");
    }
}
