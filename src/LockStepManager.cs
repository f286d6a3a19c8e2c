/*
 * Runs the lockstep loop that applies every player's inputs in the same logic frames. Awake
 * creates one Controller per entry in AccountInfo.ids and keeps the component disabled. In network
 * mode the first onRecieveAction message starts the game; later messages are cached frames that
 * Update drains, running each frame's actions through the controllers and then the eventUpdate
 * subscribers. Offline, Update steps on its own timer every deltaTime seconds and feeds queued
 * local actions to the local controller. lockStep counts the logic frames processed.
 */
using System.Collections.Generic;
using UnityEngine;

public class LockStepManager : MonoBehaviour
{
    public static LockStepManager Instance;

    /// <summary>
    /// 玩家Id和控制器
    /// </summary>
    private Dictionary<int, Controller> controllerDic = new Dictionary<int, Controller>();
    [HideInInspector]
    public int numberOfPlayers = 2;
    public bool isNetwork = true;
    private Queue<string> actionsToSend;
    public GameObject spawnObject;
    /// <summary>
    /// Length in seconds of one offline logic step; Update compares its timer against this value.
    /// </summary>
    public static float deltaTime = 0.06f;

    private List<object> playerAction = new List<object>();
    private Queue<List<object>> cache = new Queue<List<object>>();

    private int id;
    [HideInInspector]
    public bool initialized = false;
    /// <summary>
    /// 逻辑帧定位用户操作用的依据
    /// </summary>
    public static int lockStep;
    /// <summary>
    /// 更新帧被锁定在逻辑帧容许时间的非负余数
    /// </summary>
    private float AccumilatedTime = 0;

    /// <summary>
    /// 是否要进行渐变的刷新
    /// </summary>
    public static bool Interpolation = false;
    public delegate void interpolationUpdate(float time);
    /// <summary>
    /// 插值刷新逻辑
    /// </summary>
    public static interpolationUpdate InterpolationUpdate;
    public delegate void updateDelegate();
    /// <summary>
    /// 逻辑刷新依赖事件
    /// </summary>
    public static updateDelegate eventUpdate;
    private bool start;

    private bool recieve;
    private float timer;

    private float FrameLength = 0.06f;
    private void Awake()
    {
        Instance = this;
        actionsToSend = new Queue<string>();
        // The local id must be read before SpawnGameObject, which compares it with each entry of
        // AccountInfo.ids to mark the local controller.
        id = KBEngine.KBEngineApp.app.player().id;
        SpawnGameObject();
        // Update stays off until GameStart, so no logic frames run before then.
        enabled = false;
        if (isNetwork)
        {
            KBEngine.Event.registerOut("onRecieveAction", this, "OnRecieveAction");
            KBEngine.Event.registerOut("onHeroSelect", this, "OnHeroSelect");
        }
    }
    /// <summary>
    /// 生成相应数量的控制器
    /// </summary>
    public void SpawnGameObject()
    {
        // AccountInfo.ids needs at least numberOfPlayers entries. Index i sets the team, cast from
        // i, and the controller's index. Duplicate ids make Dictionary.Add throw.
        for (int i = 0; i < numberOfPlayers; i++)
        {
            GameObject game = Instantiate(spawnObject);
            Controller con = game.GetComponent<Controller>();
            con.team = (Team)i;
            con.isLocal = (id == AccountInfo.ids[i]);
            // 玩家id和控制器的集中
            controllerDic.Add(AccountInfo.ids[i], con);
            GameManager.controllers.Add(con);
            con.index = i;
        }
    }
    /// <summary>
    /// 游戏开始
    /// </summary>
    public void GameStart()
    {
        // 关闭在游戏开始前屏蔽点击事件的物体

        HeroSelect.instance.Close();

        // Offline there is no opponent to pick: its legion from AccountInfo takes slots 0 to 4.
        if (!isNetwork)
        {
            for (int i = 0; i < 5; i++)
            {
                // Each enemyLegion value must be a boxed int, such as the random picks
                // NoviceGuidance.LoadTraining stores, or the cast throws.
                OnHeroSelect(AccountInfo.ids[1], i, (int)AccountInfo.enemyLegion["n" + i]);
            }
        }

        // Both flags are set last: enabled starts Update, and initialized lets AddAction queue
        // input.
        enabled = true;
        initialized = true;
    }
    /// <summary>
    /// 添加用户操作数据
    /// </summary>
    /// <param name="action"></param>
    public void AddAction(string action)
    {
        if (!initialized)
        {
            Debug.LogError("Game has not started, action will be ignored.");
            return;
        }
        actionsToSend.Enqueue(action);
    }
    /// <summary>
    /// 将操作发送到服务器
    /// </summary>
    void SendPendingAction()
    {
        // Dequeue throws on an empty queue, so the caller checks Count first.
        string action = actionsToSend.Dequeue();
        KBEngine.Event.fireIn("recieveAction", action);
    }
    /// <summary>
    /// 第一次接收信息时游戏开始 之后将接收的操作放入缓存
    /// </summary>
    /// <param name="playerAction"></param>
    public void OnRecieveAction(List<object> playerAction)
    {
        // The first message only starts the game; its contents are discarded, not cached.
        if (!start)
        {
            GameStart();
            start = true;
            return;
        }
        cache.Enqueue(playerAction);
        // recieve stays true from here on, so sending starts only after the first cached frame has
        // arrived.
        recieve = true;
    }
    /// <summary>
    /// 加速 直到缓存帧为0
    /// </summary>
    bool Accelerated()
    {
        if (cache.Count == 0) return false;

        InterpolationUpdate(1);
        playerAction = cache.Dequeue();
        lockStep++;
        ProcessActions();
        eventUpdate();
        // Each cached frame runs as a full logic step, and this call repeats until the cache is
        // empty. Three frames cached since the last Update therefore advance lockStep by three in
        // one call, with a recursion depth equal to the cache size.
        Accelerated();
        return true;
    }
    /// <summary>
    /// 执行用户操作
    /// </summary>
    private void ProcessActions()
    {
        if (playerAction == null) return;
        for (int i = 0; i < playerAction.Count; i++)
        {
            // Each entry must be a dictionary whose "key" is a player id present in controllerDic
            // and whose "value" is the input. An id that is not there throws KeyNotFoundException.
            Dictionary<string, object> user = (Dictionary<string, object>)playerAction[i];
            controllerDic[(int)user["key"]].RecieveInput(user["value"].ToString());
        }
    }
    /// <summary>
    /// 发送选择英雄请求
    /// </summary>
    /// <param name="number"></param>
    /// <param name="heroId"></param>
    public void ReqHeroSelect(int number, int heroId)
    {
        if (isNetwork)
        {
            // Only heroId is sent; the slot number is not part of the request.
            KBEngine.Event.fireIn("reqHeroSelect", heroId);
        }
        else
        {
            // Offline, the choice goes straight to the local player's controller.
            OnHeroSelect(KBEngine.KBEngineApp.app.player().id, number, heroId);
        }
    }
    /// <summary>
    /// 接受选择英雄响应
    /// </summary>
    /// <param name="playerId"></param>
    /// <param name="heroId"></param>
    public void OnHeroSelect(int playerId, int number, int heroId)
    {
        // playerId must be one of the ids spawned in SpawnGameObject.
        controllerDic[playerId].GenerateHero(number, heroId);
    }
    /// <summary>
    /// 逻辑帧和帧刷新
    /// </summary>
    private void Update()
    {
        // Called with 0.5 on every rendered frame and with 1 on every logic step. This delegate
        // and eventUpdate are invoked without a null check, so both need subscribers before the
        // component is enabled.
        InterpolationUpdate(0.5f);
        if (isNetwork)
        {
            // At most one pending action is sent per Update.
            if (recieve && actionsToSend.Count > 0)
            {
                SendPendingAction();
            }
            Accelerated();
        }
        else
        {
            timer += Time.deltaTime;
            // At most one step runs per Update, and the remainder carries over. With deltaTime
            // 0.06 and 0.1s frames, timer goes from 0.1 to 0.04, then from 0.14 to 0.08, and that
            // value steps again on the next frame.
            if (timer >= deltaTime)
            {
                timer -= deltaTime;
                InterpolationUpdate(1);
                lockStep++;
                if (actionsToSend.Count > 0)
                {
                    // Only one queued action is applied per step; any others wait for later steps.
                    controllerDic[id].RecieveInput(actionsToSend.Dequeue());
                }
                eventUpdate();
            }
        }
    }

    private void OnDestroy()
    {
        KBEngine.Event.deregisterOut(this);
    }
}
