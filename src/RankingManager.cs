/*
 * Builds the leaderboard list from server data. Each time the panel is enabled it clears the old
 * rows and sends reqRankingInfo, and OnRankingInfo adds one RankingInfo row per entry. The scroll
 * panel grows by 91 units per row added and shrinks by the same amount per row removed, so its
 * height follows the row count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RankingManager : MonoBehaviour
{
    int maxResultCount = 20;

    int startPosition = 0;

    public RectTransform panel;

    public RectTransform ranking;

    public GameObject rankingInfoPrefab;

    private void Awake()
    {
        // The callback is registered in Awake and removed only in OnDestroy, so it is still
        // registered while the panel is disabled.
        KBEngine.Event.registerOut("onRankingInfo", this, "OnRankingInfo");
    }

    private void OnEnable()
    {
        startPosition = 0;

        panel.anchoredPosition = new Vector2(0f, 0f);

        // Destroy is deferred until the end of the frame, so childCount stays the same while this
        // loop runs and every row is reached.
        for (int i = 0; i < ranking.childCount; i++)
        {
            Destroy(ranking.GetChild(i).gameObject);

            panel.sizeDelta -= new Vector2(0, 91f);
        }

        KBEngine.Event.fireIn("reqRankingInfo");
    }

    /// <summary>
    /// 获取排行榜信息
    /// </summary>
    /// <param name="infoList"></param>
    public void OnRankingInfo(object infoList)
    {
        List<object> list = (List<object>)infoList;

        for (int i = 0; i < list.Count; i++)
        {
            Dictionary<string, object> temp = (Dictionary<string, object>)list[i];
            // These unboxing casts need the level to arrive as a boxed uint and the streak as a
            // boxed byte. The list index becomes the rank position.
            AddRankingInfo(i, temp["name"].ToString(), (uint)temp["level"], (byte)temp["winningStreak"]);
        }
    }

    /// <summary>
    /// 刷新排行榜
    /// </summary>
    /// <param name="position"></param>
    /// <param name="displayName"></param>
    /// <param name="level"></param>
    /// <param name="winningStreak"></param>
    private void AddRankingInfo(int position, string displayName, uint level, byte winningStreak)
    {
        GameObject rankingInfo = Instantiate(rankingInfoPrefab);
        // The parent is set with world position kept, so the scale is reset to one right after.
        rankingInfo.transform.parent = ranking;
        rankingInfo.transform.localScale = Vector3.one;
        rankingInfo.GetComponent<RankingInfo>().UpdateInfo(position, level, displayName, winningStreak);
        panel.sizeDelta += new Vector2(0, 91f);
    }

    /// <summary>
    /// 获取低排名信息
    /// </summary>
    void GetLeaderBoard()
    {
    }

    private void OnDestroy()
    {
        KBEngine.Event.deregisterOut(this);
    }
}
