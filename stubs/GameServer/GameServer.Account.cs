// Stand-in for the game server: account records and the account requests (avatar, rename,
// phone binding and switching, ranking, statistics).
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
    const int MaxRanking = 20;

    // One account as the server keeps it.
    class AccountRecord
    {
        public string User;
        public string Password;
        public int EntityId;
        public string Name;
        public string Phone = string.Empty;
        public uint Level = 1;
        public byte WinningStreak = 0;
        public uint Coins = 1500;
        public uint Gem = 50;
        public int Renames = 1;
        // Owned hero ids, kept sorted
        public List<int> Owned = new List<int> { 0, 1, 2, 5, 9 };
        // Legion n0..n4: the starting heroes, later the last battle's picks
        public int[] Legion;
        public uint TotalScreen;
        // No battle result reaches the server, so these stay 0
        public uint Wins = 0;
        public uint CompleteWins = 0;
        public ushort HighestWinningStreak = 0;

        public AccountRecord(string user, string password, int entityId)
        {
            User = user;
            Password = password;
            EntityId = entityId;
            // A guest name that no other account can take (renames may not start with 游客)
            Name = "游客" + (10000 + entityId);
            Legion = Owned.Take(5).ToArray();
        }
    }

    static Dictionary<string, object> LegionInfo(int[] heroes)
    {
        Dictionary<string, object> legion = new Dictionary<string, object>();
        for (int i = 0; i < heroes.Length; i++)
            legion.Add("n" + i, heroes[i]);
        return legion;
    }

    void ReqAvatar()
    {
        Dictionary<string, object> info = new Dictionary<string, object>
        {
            { "name", player.Name },
            { "level", player.Level },
            { "winningStreak", player.WinningStreak },
            { "coins", player.Coins },
            { "gem", player.Gem },
        };
        KBEngine.Event.fireOut("onAvatarInfo", player.User, info, LegionInfo(player.Legion), player.Phone);
    }

    void ChangeName(string name)
    {
        byte state;
        if (player.Renames <= 0)
            state = 1;
        else if (name.StartsWith("游客", StringComparison.Ordinal))
            state = 3;
        else if (accounts.Values.Any(a => a != player && a.Name == name))
            state = 2;
        else
        {
            player.Name = name;
            player.Renames--;
            state = 0;
        }
        KBEngine.Event.fireOut("onChangeName", state, player.Name);
    }

    void SendCode(string phone)
    {
        if (phone == string.Empty)
            return;
        codePhone = phone;
        code = random.Next(100000, 1000000).ToString();
        Console.WriteLine($"[SMS {phone}] 验证码 {code}");
    }

    void BindPhoneNumber(string sentCode)
    {
        byte state;
        if (code == null)
            state = 3;
        else if (sentCode != code)
            state = 1;
        else if (FindByPhone(codePhone) != null)
            state = 2;
        else
        {
            player.Phone = codePhone;
            code = null;
            state = 0;
        }
        KBEngine.Event.fireOut("onBindPhoneNumber", state);
    }

    void SwitchAccount(string sentCode)
    {
        byte state;
        if (code == null || sentCode != code)
            state = 1;
        else if (FindByPhone(codePhone) == null)
            state = 2;
        else
        {
            // The client now logs in again with the phone and an empty password
            code = null;
            state = 0;
        }
        KBEngine.Event.fireOut("onSwitchAccount", state);
    }

    void ReqRankingInfo()
    {
        // Best first: level, then winning streak (ties keep creation order)
        List<object> list = accounts.Values
            .OrderByDescending(a => a.Level)
            .ThenByDescending(a => a.WinningStreak)
            .Take(MaxRanking)
            .Select(a => (object)new Dictionary<string, object>
            {
                { "name", a.Name },
                { "level", a.Level },
                { "winningStreak", a.WinningStreak },
            })
            .ToList();
        KBEngine.Event.fireOut("onRankingInfo", list);
    }

    void ReqStatistics()
    {
        Dictionary<string, object> statistics = new Dictionary<string, object>
        {
            { "totalScreen", player.TotalScreen },
            { "wins", player.Wins },
            { "completeWins", player.CompleteWins },
            { "highestWinningStreak", player.HighestWinningStreak },
        };
        KBEngine.Event.fireOut("onStatistics", statistics);
    }
}
