// Stand-in for the game server: one battle at a time against a stand-in opponent. Matchmaking
// wait, hero-select countdown, then the lockstep relay of the player's actions.
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
    const double MatchDelay = 2.0;      // matchmaking wait
    const double SelectDelay = 1.0;     // scene load time before the countdown
    const int CountDownFrom = 20;
    const double FrameLength = 0.06;    // lockstep frame
    const double Epsilon = 1e-6;        // float sums of 1/30 s
    const int LegionSize = 5;

    // The session's battle: matching, then selecting, then relaying.
    class Battle
    {
        public bool Matched;
        public bool Relaying;
        public double Clock;            // game time in the current phase
        public int Ticks;               // countdown messages sent
        public int OpponentId;
        public int[] OpponentLegion;
        public List<int> Picks = new List<int>();
        public List<object> Actions = new List<object>();
    }

    Battle battle;
    int opponentCount;

    void ReqEnterRoom()
    {
        // Starts over: a pending match or a running relay is dropped
        battle = new Battle();
    }

    void ReqLeaveRoom()
    {
        if (battle != null && !battle.Matched)
            battle = null;
    }

    void StepBattle(float deltaTime)
    {
        battle.Clock += deltaTime;
        if (!battle.Matched)
        {
            if (battle.Clock >= MatchDelay - Epsilon)
                EnterRoom();
        }
        else if (!battle.Relaying)
        {
            // Tick k goes out SelectDelay + k seconds after onEnterRoom and shows 20 - k
            while (!battle.Relaying && battle.Clock >= SelectDelay + battle.Ticks - Epsilon)
                CountDownTick();
        }
        else
        {
            while (battle.Clock >= FrameLength - Epsilon)
            {
                battle.Clock -= FrameLength;
                SendFrame();
            }
        }
    }

    void EnterRoom()
    {
        battle.Matched = true;
        battle.Clock = 0;

        // The stand-in opponent: an id no account has, five different heroes
        opponentCount++;
        battle.OpponentId = 100000 + opponentCount;
        battle.OpponentLegion = Enumerable.Range(0, HeroNames.Length).OrderBy(i => random.Next()).Take(LegionSize).ToArray();
        int games = random.Next(0, 200);
        int wins = random.Next(0, games + 1);

        // Slot i is team i; the player alternates between the two
        List<object> ids = new List<object>();
        if (player.TotalScreen % 2 == 0)
        {
            ids.Add(player.EntityId);
            ids.Add(battle.OpponentId);
        }
        else
        {
            ids.Add(battle.OpponentId);
            ids.Add(player.EntityId);
        }

        Dictionary<string, object> enemy = new Dictionary<string, object>
        {
            { "name", "对手" + opponentCount },
            { "level", player.Level },
            { "totalScreen", games },
            { "wins", wins },
            { "legion", LegionInfo(battle.OpponentLegion) },
        };

        player.TotalScreen++;
        KBEngine.Event.fireOut("onEnterRoom", ids, enemy);
    }

    void CountDownTick()
    {
        int seconds = CountDownFrom - battle.Ticks;
        battle.Ticks++;
        KBEngine.Event.fireOut("countDown", seconds);

        // The opponent picks one hero a second, at 19..15
        int slot = CountDownFrom - 1 - seconds;
        if (slot >= 0 && slot < LegionSize)
            KBEngine.Event.fireOut("onHeroSelect", battle.OpponentId, slot, battle.OpponentLegion[slot]);

        if (seconds == 0)
            StartRelay();
    }

    void ReqHeroSelect(int heroId)
    {
        if (battle == null || !battle.Matched || battle.Relaying || battle.Picks.Count >= LegionSize)
            return;
        if (!player.Owned.Contains(heroId))
            return;
        KBEngine.Event.fireOut("onHeroSelect", player.EntityId, battle.Picks.Count, heroId);
        battle.Picks.Add(heroId);
    }

    void StartRelay()
    {
        // Empty slots get the owned heroes, in order, cycling
        for (int slot = battle.Picks.Count; slot < LegionSize; slot++)
        {
            int heroId = player.Owned[slot % player.Owned.Count];
            battle.Picks.Add(heroId);
            KBEngine.Event.fireOut("onHeroSelect", player.EntityId, slot, heroId);
        }
        // The picks become the account's legion
        player.Legion = battle.Picks.ToArray();

        battle.Relaying = true;
        battle.Clock = 0;
    }

    void RecieveAction(string action)
    {
        if (battle == null || !battle.Relaying)
            return;
        battle.Actions.Add(new Dictionary<string, object>
        {
            { "key", player.EntityId },
            { "value", action },
        });
    }

    void SendFrame()
    {
        // All actions since the last frame (often none)
        List<object> entries = battle.Actions;
        battle.Actions = new List<object>();
        KBEngine.Event.fireOut("onRecieveAction", entries);
    }

    void SendMark(int mark)
    {
        KBEngine.Event.fireOut("onSendMark", player.EntityId, mark);
    }
}
