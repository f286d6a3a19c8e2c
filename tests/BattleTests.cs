/*
 * Plays matchmaking, a network battle, emotes and the training course through Play's commands and
 * checks scenes, labels, hero counts and hero state. Matched() brings a test into BattleScenes
 * through a leisure match, while Launch() with a 4 s wait brings it to the training hero pick.
 * Hero lists come from the controllers in GameManager and from Battle.Mine and Battle.Theirs;
 * private state is read with Field. Polling loops of short waits stand in for events, each bounded
 * so that a missing result fails the assert after it instead of hanging.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>Jobs 11 to 14: matchmaking, the network battle, emotes and the training course.</summary>
public class BattleTests
{
    /// <summary>
    /// The main panel's controller, read to see which lobby buttons are enabled while matching.
    /// </summary>
    static MainPanelController Main => Get<MainPanelController>("Canvas/MainPanel");

    /// <summary>
    /// Takes the first controller whose isLocal matches and gathers the HeroCommon components below
    /// it: true gives the player's heroes, false the opponent's.
    /// </summary>
    static HeroCommon[] Heroes(bool local) => GameManager.controllers.First(c => c.isLocal == local).GetComponentsInChildren<HeroCommon>();

    /// <summary>
    /// A 2.2 s wait is long enough for the leisure match to load BattleScenes, as the assert
    /// checks.
    /// </summary>
    static void Matched()
    {
        Lobby();
        Run("click Canvas/MainPanel/Match_Leisure", "wait 2.2");
        Assert.Equal("BattleScenes", Engine.activeScene);
    }

    [Fact]
    public void MatchCountsUpCancelRestoresAndAMatchLoadsTheBattle()
    {
        Lobby();
        Run("click Canvas/MainPanel/Match_Segment", "wait 1.5");
        Assert.Equal(RoomType.Segment, CombatData.roomType);
        // After 1.5 s the count-up shows whole seconds only, so "00:01".
        Assert.Equal("00:01", Text("Canvas/MainPanel/CountDown"));
        // All three lobby buttons are disabled while a match is pending and come back after
        // Cancel.
        Assert.False(Main.Match_Segment.enabled || Main.Match_Leisure.enabled || Main.shop.enabled);
        Run("click Canvas/MainPanel/CountDown/Cancel", "wait 3");
        Assert.Equal("MainScenes", Engine.activeScene);
        Assert.False(Active("Canvas/MainPanel/CountDown"));
        Assert.True(Main.Match_Segment.enabled && Main.Match_Leisure.enabled && Main.shop.enabled);
        Run("click Canvas/MainPanel/Match_Segment", "wait 2.2");
        Assert.Equal("BattleScenes", Engine.activeScene);
        // The matched opponent's name comes from AccountInfo.enemyInfo and starts with "对手".
        Assert.Equal(AccountInfo.enemyInfo["name"], Text("Canvas/RightInfo/NickName"));
        Assert.StartsWith("对手", Text("Canvas/RightInfo/NickName"));
        NoErrors();
    }

    [Fact]
    public void NetworkBattleFillsThePicksStartsOnTheRelayAndIsWon()
    {
        Matched();
        Run("wait 1.5");
        // Hero picking starts with a twenty-second countdown.
        Assert.Equal("00:20", Text("Canvas/CountDown"));
        Run("click Canvas/HeroSelect/HeroImage(Clone)#1", "click Canvas/HeroSelect/HeroImage(Clone)#3", "wait 1");
        Assert.Equal("00:19", Text("Canvas/CountDown"));
        // Two clicked images give two picked heroes, and the lockstep relay has not started during
        // the pick.
        Assert.Equal(2, Battle.Mine.Count);
        Assert.False(LockStepManager.Instance.initialized);
        // Waiting out the rest of the countdown fills both sides to five heroes and starts the
        // relay.
        Run("wait 19.5");
        Assert.Equal(5, Heroes(true).Length);
        Assert.Equal(5, Heroes(false).Length);
        Assert.True(LockStepManager.Instance.initialized);
        Assert.False(HeroSelect.instance.prompt.activeInHierarchy);
        Assert.True(Battle.Fight());
        Run("click Canvas/Victory/Back", "wait 0.5");
        Assert.Equal("MainScenes", Engine.activeScene);
        // Going back after the victory counts one battle in totalScreen.
        Assert.Equal(1u, AccountInfo.totalScreen);
        NoErrors();
    }

    [Fact]
    public void EmoteMarkPlaysTheCheer()
    {
        Matched();
        Run("wait 0.1", "click Canvas/Inter/Dropdown");
        Assert.True(Active("Canvas/Inter/Dropdown/Marks"));
        // Mark0 is the first emote; the clip it plays is Inter's laudClip.
        Run("click Canvas/Inter/Dropdown/Marks/Mark0", "wait 0.1");
        Assert.Same(Get<Inter>("Canvas/Inter").laudClip, AudioClipManager._audio.clip);
    }

    [Fact]
    public void TrainingOffersAllHeroesAndSpawnsTheRandomEnemyLegion()
    {
        Launch();
        Run("wait 4");
        // The training pick shows 14 hero images, counted among the direct children of HeroSelect.
        Assert.Equal(14, Find("Canvas/HeroSelect").transform.Cast<Transform>().Count(t => t.name == "HeroImage(Clone)"));
        PickHeroes(0, 1, 2, 3, 4);
        // Each enemy slot n0 to n4 holds an index into Assets.heros, so the spawned enemies carry
        // those prefab names with "(Clone)", in slot order.
        string[] legion = Enumerable.Range(0, 5).Select(i => Assets.heros[(int)AccountInfo.enemyLegion["n" + i]].name + "(Clone)").ToArray();
        Assert.Equal(legion, Heroes(false).Select(h => h.name));
        // A hero pushed far out on the ground can still be picked and sent.
        Transform hero = Battle.Mine[0];
        hero.position = new Vector3(-70, 0, -25);
        // The first tap picks the hero at (-70, -25) and the second sends it ten units along +x.
        Run("tap -70 -25", "wait 0.2", "tap -60 -25", "wait 0.2");
        // Where it stops it faces the way it went, until it turns to an enemy by itself.
        for (int i = 0; i < 60 && Field<Control>(hero.GetComponent<HeroCommon>(), "control") == Control.Move; i++) Run("wait 0.03");
        Assert.True(hero.position.x > -69 && hero.forward.x > 0.9f, "hero at " + hero.position + " faces " + hero.forward);
        // A freeze that wears off leaves the hero's own materials on its renderer.
        SkinnedMeshRenderer body = hero.GetComponentInChildren<SkinnedMeshRenderer>();
        Material[] own = body.sharedMaterials;
        // For the frost effect FrostMaterial is appended as the last shared material, and after
        // 0.5 s the original array comes back.
        hero.GetComponent<HeroCommon>().ByEffect(0, AttackEffect.Frost, 0.1f);
        Assert.Equal("FrostMaterial", body.sharedMaterials.Last().name);
        Run("wait 0.5");
        Assert.Equal(own, body.sharedMaterials);
        NoErrors();
    }

    [Fact]
    public void ProjectilesHitAnEnemyOffTheGunnersAxisAndOneUnderThePistols()
    {
        Launch();
        Run("wait 4");
        // A legion of gunners, so that no charging or knocking-back hero keeps the gunner from firing.
        for (int i = 0; i < 5; i++) AccountInfo.enemyLegion["n" + i] = 5;
        PickHeroes(5, 5, 5, 5, 6);
        Transform gunner = Battle.Mine[2];
        // The flank enemy, approached diagonally from outside: no other enemy is nearer.
        HeroCommon enemy = Battle.Theirs.OrderBy(t => t.position.x).First().GetComponent<HeroCommon>();
        int hp = enemy.hp;
        Vector3 e = enemy.transform.position;
        // The gunner's ground point on screen, where the drag begins.
        Vector2 touchBegan = Camera.main.WorldToScreenPoint(new Vector3(gunner.position.x, 0, gunner.position.z));
        // Drags from the gunner to a point 8 units short of the enemy on both x and z, so the shot
        // runs diagonally.
        Run("drag " + gunner.position.x + " " + gunner.position.z + " " + (e.x - 8) + " " + (e.z - 8), "wait 0.05");
        // The first touch drives the mouse: the Line stands where the touch began.
        Assert.True(Vector2.Distance(touchBegan, Find("Line(Clone)").transform.position) < 0.01f, "line at " + Find("Line(Clone)").transform.position);
        shells shell = null;
        // Polls for the first shell for up to 100 × 0.1 s, that is 10 s.
        for (int i = 0; i < 100 && shell == null; i++)
        {
            Run("wait 0.1");
            shell = Object.FindObjectsOfType<shells>().FirstOrDefault();
        }
        Assert.True(shell != null, string.Join(",", Battle.Theirs.Select(t => t.name + t.position)) + " gunner " + (gunner == null ? "dead" : gunner.position.ToString()));
        // Its direction is read while the shell is still in flight.
        Vector3 forward = shell.transform.forward;
        // The explosion sound plays on after the shell hits.
        for (int i = 0; i < 50 && !Field<bool>(shell, "isDestroy"); i++) Run("wait 0.1");
        Assert.True(shell.GetComponent<AudioSource>().isPlaying && shell.GetComponent<AudioSource>().clip == shell.explodeClip);
        // Both x and z above 0.3 means the shot was diagonal and not along an axis.
        Assert.True(System.Math.Abs(forward.x) > 0.3f && System.Math.Abs(forward.z) > 0.3f, "diagonal shot " + forward);
        Run("wait 2");
        Assert.True(enemy.hp < hp, "enemy hp " + enemy.hp + " of " + hp);
        // 双枪 teleports onto the enemy at x = 30 and shoots it from its own spot.
        HeroCommon under = Battle.Theirs.OrderBy(t => t.position.x).Last().GetComponent<HeroCommon>();
        Run("drag 30 -25 30 25", "wait 4");
        Assert.True(under.hp < under.hpTotal, "enemy under 双枪 hp " + under.hp);
    }
}
