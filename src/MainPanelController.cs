/*
 * Drives the main menu panel: it shows account stats, starts and cancels matchmaking, and reacts
 * to server events until a battle or training scene loads. Start registers the KBEngine callbacks
 * by method name and requests statistics, and the server answers through OnStatistics,
 * OnEnterRoom, OnPayCallback, OnDisconnected and OnNotice. JoinRoom and LeaveRoom switch the menu
 * buttons off and back on around the match request. OnEnterRoom and LoadTraining both fill
 * AccountInfo before loading their scene. MappingTable builds a static lookup from skin ids to
 * their sprites and textures, which SkinUI reads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainPanelController : MonoBehaviour
{
    public Text level;

    public Text nickName;

    public Text goldNumber;

    public Text purpleCoinNumber;

    public VictoryOrDefeat victorOrDefeat;

    public GameObject CountDown;

    public Button Match_Segment;//匹配倒计时开始时禁用匹配按钮

    public Button Match_Leisure;

    public Button shop;

    public GameObject notice;

    public GameObject cover;

    public GameObject onDisconnectedObject;

    public static MainPanelController instance;

    public GameObject prompt;

    float timer;

    private void Awake()
    {
        // A static reference to the latest panel, reachable from other scripts.
        instance = this;
        if (AccountInfo.guide)
        {
            this.gameObject.AddComponent<NoviceGuidance>();
        }
    }

    // Use this for initialization
    void Start()
    {
        OnEventHandler();

        // registerOut binds by method name, so renaming a callback below silently breaks its
        // event.
        KBEngine.Event.registerOut("onEnterRoom", this, "OnEnterRoom");

        KBEngine.Event.registerOut("onPayCallback", this, "OnPayCallback");

        KBEngine.Event.registerOut("onDisconnected", this, "OnDisconnected");

        KBEngine.Event.registerOut("onStatistics", this, "OnStatistics");

        KBEngine.Event.registerOut("onNotice", this, "OnNotice");

        KBEngine.Event.fireIn("reqStatistics");

        OnNotice();
    }

    /// <summary>
    /// 事件处理器
    /// </summary>
    public void OnEventHandler()
    {
        level.text = AccountInfo.level.ToString();

        nickName.text = AccountInfo.name.ToString();

        goldNumber.text = AccountInfo.coins.ToString();

        purpleCoinNumber.text = AccountInfo.gem.ToString();

        victorOrDefeat.UpdateStyle(AccountInfo.winningStreak);
    }

    public void OnStatistics(object statistics)
    {
        Dictionary<string, object> statistic = (Dictionary<string, object>)statistics;
        // Each value is turned into text and then parsed, so any numeric type the server sends is
        // accepted.
        AccountInfo.totalScreen = uint.Parse(statistic["totalScreen"].ToString());
        AccountInfo.wins = uint.Parse(statistic["wins"].ToString());
        AccountInfo.completeWins = uint.Parse(statistic["completeWins"].ToString());
        AccountInfo.highestWinningStreak = ushort.Parse(statistic["highestWinningStreak"].ToString());
    }

    /// <summary>
    /// 禁用通知提示cover层
    /// </summary>
    void PromptActive()
    {     
        prompt.SetActive(false);      
    }

    /// <summary>
    /// 进入匹配队列
    /// </summary>
    /// <param name="state">0 匹配 1 休闲</param>
    public void JoinRoom(int state)
    {
        shop.enabled = false;

        CountDown.SetActive(true);

        Match_Segment.enabled = false;

        Match_Leisure.enabled = false;

        // 0 selects Segment and any other value selects Leisure. The raw value is also sent to the
        // server as a byte.
        CombatData.roomType = (state == 0? RoomType.Segment : RoomType.Leisure);

        KBEngine.Event.fireIn("reqEnterRoom", (byte)state);

        AudioClipManager.Play(AudioClipManager.Instance.clickClip);
    }

    public void LeaveRoom()
    {
        shop.enabled = true;

        CountDown.SetActive(false);

        Match_Segment.enabled = true;

        Match_Leisure.enabled = true;

        KBEngine.Event.fireIn("reqLeaveRoom");

        AudioClipManager.Play(AudioClipManager.Instance.clickClip);
    }

    void Update()
    {
        timer += Time.deltaTime;

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Two Escape presses within 0.2 s quit the app. Every press resets the timer, so
            // presses 0.15 s apart quit, while presses 0.3 s apart only restart the count.
            if (timer <= 0.2f)
            {
                Application.Quit();
            }
            timer = 0;
        }

    }

    #region 回调函数

    /// <summary>
    /// 进入对方房间
    /// </summary>
    public void OnEnterRoom(List<object> ids,object enemyInfo)
    {
        AccountInfo.enemyInfo = (Dictionary<string, object>)enemyInfo;
        AccountInfo.ids = new int[ids.Count];
        for (int i = 0; i < ids.Count; i++)
        {
            // This unboxing cast needs each element to be a boxed int exactly.
            AccountInfo.ids[i] = (int)ids[i];
        }

        AccountInfo.enemyLegion = (Dictionary<string, object>)AccountInfo.enemyInfo["legion"];

        // All callbacks are deregistered before the scene changes, so none of them fire on this
        // panel during the load.
        KBEngine.Event.deregisterOut(this);

        SceneManager.LoadScene("BattleScenes");
    }

    public void OnPayCallback(int productId, uint gem)
    {
        AccountInfo.gem = gem;

        purpleCoinNumber.text = AccountInfo.gem.ToString();

        BuyGem.instance.ApplePayCallback();
    }

    public void Reconnected()
    {
        // The Launcher object is destroyed before StartScenes reloads.
        Destroy(GameObject.Find("Launcher"));
        SceneManager.LoadScene("StartScenes");
    }

    public void OnDisconnected()
    {
        onDisconnectedObject.SetActive(true);
    }

    public void OnNotice()
    {
        // A non-empty head is what makes the notice show, but the text displayed is body.
        if (AccountInfo.head != null && AccountInfo.head != string.Empty)
        {
            notice.SetActive(true);

            notice.GetComponentInChildren<Text>().text = AccountInfo.body;
        }

        if (AccountInfo.status == 1)
        {
            cover.SetActive(true);
        }

    }

    #endregion

    private void OnDestroy()
    {
        KBEngine.Event.deregisterOut(this);
    }

    /// <summary>
    /// 进入训练场
    /// </summary>
    public void LoadTraining()
    {

        // The training room uses the player's entity id plus -1 for the opponent slot.
        AccountInfo.ids = new int[]
        {
            KBEngine.KBEngineApp.app.player().id,
            -1
        };

        AccountInfo.enemyLegion = new Dictionary<string, object>();

        for (int i = 0; i < 5; i++)
        {
            // Random.Range with int bounds excludes the upper bound, so each value is a valid
            // index into heros. Five entries are added, keyed n0 to n4.
            int rd = Random.Range(0, HeroTotal.instance.heros.Length);

            AccountInfo.enemyLegion.Add("n" + i, rd);
        }

        CombatData.roomType = RoomType.Tutorial;

        SceneManager.LoadScene("TrainingCourse");
    }
}

/// <summary>
/// 皮肤映射表
/// </summary>
[System.Serializable]
public class SkinMapping
{
    public string ItemId;

    public Sprite sprite;

    public Texture texture;
}

public class MappingTable:MonoBehaviour
{
    public SkinMapping[] skinMappings;

    public void Start()
    {
        for (int i = 0; i < skinMappings.Length; i++)
        {
            // Assignment through the indexer means a duplicate ItemId overwrites the earlier
            // entry, so the last one wins. The dictionary is static and keeps its entries across
            // scene loads.
            skinIdMapping[skinMappings[i].ItemId] = skinMappings[i];
        }
    }

    /// <summary>
    /// 皮肤id映射Skin映射表
    /// </summary>
    public static Dictionary<string, SkinMapping> skinIdMapping = new Dictionary<string, SkinMapping>();
}
