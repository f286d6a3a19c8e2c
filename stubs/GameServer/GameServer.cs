// Stand-in for the game server: the core. Keeps the accounts (by user name), the login session
// and the stored notice in memory, and routes the client's requests to their handlers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

public partial class GameServer
{
    // Codes for onLoginFailed / onCreateAccountResult
    const ushort ErrWrongPassword = 4;
    const ushort ErrCreateFailed = 7;     // user name empty or already taken
    const ushort ErrNoAccount = 23;

    public static GameServer Instance { get; private set; }

    // All accounts, keyed by user name
    readonly Dictionary<string, AccountRecord> accounts = new Dictionary<string, AccountRecord>();

    // Fixed seed, so runs repeat
    readonly Random random = new Random(1234);

    int nextEntityId = 1;
    ulong loginCount;

    // Session: the logged-in player (null when there is none)
    AccountRecord player;
    KBEngine.Account playerEntity;

    // Session: last verification code and the apple receipt being received
    string codePhone;
    string code;
    readonly StringBuilder receipt = new StringBuilder();

    // The stored notice
    bool hasNotice;
    string noticeHead;
    string noticeBody;
    int noticeStatus;

    GameServer()
    {
    }

    // Creates the server once per process; later calls return the same one.
    public static GameServer Start()
    {
        if (Instance == null)
            Instance = new GameServer();
        return Instance;
    }

    // Client -> server event (KBEngine.Event.fireIn).
    public void OnFireIn(string name, object[] args)
    {
        if (args == null)
            args = new object[0];

        if (name == "login")
        {
            Login(Str(args, 0), Str(args, 1));
            return;
        }
        if (name == "createAccount")
        {
            CreateAccount(Str(args, 0), Str(args, 1));
            return;
        }

        // Everything else needs a session
        if (player == null)
            return;

        switch (name)
        {
            case "reqHeros": ReqHeros(); break;
            case "reqHeroInfo": ReqHeroInfo(Int(args, 0)); break;
            case "reqBuyHero": ReqBuyHero(Int(args, 0), Int(args, 1)); break;
            case "changeName": ChangeName(Str(args, 0)); break;
            case "sendCode": SendCode(Str(args, 0)); break;
            case "bindPhoneNumber": BindPhoneNumber(Str(args, 0)); break;
            case "switchAccount": SwitchAccount(Str(args, 0)); break;
            case "reqRankingInfo": ReqRankingInfo(); break;
            case "reqStatistics": ReqStatistics(); break;
            case "reqEnterRoom": ReqEnterRoom(); break;
            case "reqLeaveRoom": ReqLeaveRoom(); break;
            case "reqHeroSelect": ReqHeroSelect(Int(args, 0)); break;
            case "recieveAction": RecieveAction(Str(args, 0)); break;
            case "sendMark": SendMark(Int(args, 0)); break;
            case "reqOrderInfo": ReqOrderInfo(Int(args, 0), Int(args, 1)); break;
            case "appleOrderVerify": AppleOrderVerify(Str(args, 0)); break;
            default: Console.WriteLine("[GameServer] unknown request " + name); break;
        }
    }

    // Client -> server entity method call (Entity.baseCall).
    public void OnBaseCall(KBEngine.Entity entity, string method, object[] args)
    {
        if (player == null || entity == null || entity.id != player.EntityId)
            return;

        if (method == "reqAvatar")
            ReqAvatar();
        else
            Console.WriteLine("[GameServer] unknown base call " + method);
    }

    // One frame of game time; drives matchmaking, the countdown and the lockstep relay.
    public void Update(float deltaTime)
    {
        if (player != null && battle != null)
            StepBattle(deltaTime);
    }

    // The connection drops: the session ends.
    public void Disconnect()
    {
        KBEngine.Event.fireOut("onDisconnected");
        EndSession();
    }

    // Stores the notice and posts it to the logged-in player, if any.
    public void PostNotice(string head, string body, int status)
    {
        hasNotice = true;
        noticeHead = head;
        noticeBody = body;
        noticeStatus = status;
        if (playerEntity != null)
            playerEntity.onNotice(head, body, status);
    }

    void Login(string user, string password)
    {
        // A new login replaces whatever session there was
        EndSession();

        AccountRecord account;
        if (accounts.TryGetValue(user, out account))
        {
            if (account.Password != password)
            {
                KBEngine.Event.fireOut("onLoginFailed", ErrWrongPassword);
                return;
            }
        }
        else
        {
            // A bound phone number logs in with an empty password
            account = password == string.Empty ? FindByPhone(user) : null;
            if (account == null)
            {
                KBEngine.Event.fireOut("onLoginFailed", ErrNoAccount);
                return;
            }
        }

        player = account;
        playerEntity = new KBEngine.Account();
        playerEntity.id = account.EntityId;
        playerEntity.className = "Account";

        KBEngine.KBEngineApp app = KBEngine.KBEngineApp.app;
        if (app != null)
        {
            // Only one player entity at a time
            List<int> old = app.entities.Where(e => e.Value is KBEngine.Account).Select(e => e.Key).ToList();
            foreach (int id in old)
                app.entities.Remove(id);
            app.entities[account.EntityId] = playerEntity;
            app.entity_id = account.EntityId;
        }

        loginCount++;
        KBEngine.Event.fireOut("onLoginSuccessfully", loginCount, account.EntityId, playerEntity);

        if (hasNotice)
            playerEntity.onNotice(noticeHead, noticeBody, noticeStatus);
    }

    void CreateAccount(string user, string password)
    {
        if (user == string.Empty || accounts.ContainsKey(user))
        {
            KBEngine.Event.fireOut("onCreateAccountResult", ErrCreateFailed, new byte[0]);
            return;
        }

        AccountRecord account = new AccountRecord(user, password, nextEntityId++);
        accounts.Add(user, account);
        KBEngine.Event.fireOut("onCreateAccountResult", (ushort)0, new byte[0]);
    }

    void EndSession()
    {
        player = null;
        playerEntity = null;
        battle = null;
        codePhone = null;
        code = null;
        receipt.Clear();
    }

    AccountRecord FindByPhone(string phone)
    {
        if (string.IsNullOrEmpty(phone))
            return null;
        return accounts.Values.FirstOrDefault(a => a.Phone == phone);
    }

    // Argument helpers: a missing argument reads as "" or -1
    static string Str(object[] args, int i)
    {
        return i < args.Length && args[i] != null ? args[i].ToString() : string.Empty;
    }

    static int Int(object[] args, int i)
    {
        return i < args.Length && args[i] != null ? Convert.ToInt32(args[i]) : -1;
    }
}
