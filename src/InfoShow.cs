/*
 * Fills one player panel with name, level, games played and win rate. The left panel reads the
 * local account and the other panel reads the enemyInfo dictionary.
 */
using UnityEngine;
using UnityEngine.UI;
using KBEngine;

public class InfoShow : MonoBehaviour {

    /// <summary>
    /// 名称
    /// </summary>
    [Tooltip("名称")]
    public Text nickName;
    /// <summary>
    /// 段位
    /// </summary>
    [Tooltip("段位")]
    public Text duanwei;
    /// <summary>
    /// 场数
    /// </summary>
    [Tooltip("场数")]
    public Text changshu;
    /// <summary>
    /// 胜率
    /// </summary>
    [Tooltip("胜率")]
    public Text shenglv;

    public bool isLeft;

    void Start()
    {
        if (isLeft)
        {
            nickName.text = AccountInfo.name;
            duanwei.text = AccountInfo.level.ToString();
            changshu.text = AccountInfo.totalScreen.ToString();
            // Zero games shows 0% instead of dividing by zero.
            if (AccountInfo.totalScreen == 0)
            {
                shenglv.text = 0 + "%";
            }
            else
            {
                // The percentage is truncated, not rounded: 2 wins in 3 games gives 66.67, shown
                // as 66%.
                shenglv.text = (int)((float)AccountInfo.wins / AccountInfo.totalScreen * 100) + "%";
            }
        }
        else
        {
            nickName.text = AccountInfo.enemyInfo["name"].ToString();
            duanwei.text = AccountInfo.enemyInfo["level"].ToString();
            changshu.text = AccountInfo.enemyInfo["totalScreen"].ToString();
            if ((int)AccountInfo.enemyInfo["totalScreen"] == 0)
            {
                shenglv.text = 0 + "%";
            }
            else
            {
                // The enemy values are turned into strings and parsed as floats so the division is
                // fractional.
                shenglv.text = (int)(float.Parse(AccountInfo.enemyInfo["wins"].ToString()) / float.Parse(AccountInfo.enemyInfo["totalScreen"].ToString()) * 100) + "%";
            }
        }
    }
}
