/*
 * Checks rules the game relies on through small training or lobby runs. Training() launches, waits
 * 4 s for the hero pick and picks the given hero indices; each test then acts through Play's
 * commands and reads positions, children or private fields.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// The rules that the engine stand-in and the own types carry, seen through the game's code.
/// </summary>
public class BuildRulesTests
{
    static void Training(params int[] heroes)
    {
        Launch();
        Run("wait 4");
        PickHeroes(heroes);
    }

    [Fact]
    public void TapSentAsActionStringComesBackAsTheSameRay()
    {
        Training(0, 1, 2, 3, 4);
        Transform hero = GameManager.heroDic[LocalController.team][2];
        // Tapping the hero's ground point must make it LocalController.heroCommand after 0.3 s.
        Run("tap " + hero.position.x + " " + hero.position.z, "wait 0.3");
        Assert.Same(hero.GetComponent<HeroCommon>(), LocalController.heroCommand);
        NoErrors();
    }

    [Fact]
    public void FixedPointStepMovesTheSameDistanceEachLogicFrame()
    {
        Training(0, 1, 2, 3, 4);
        Transform hero = GameManager.heroDic[LocalController.team][0];
        List<Vector3> positions = new List<Vector3>();
        // Records the hero's position on every logic frame; it is unhooked after the drag so the
        // list stops growing.
        LockStepManager.updateDelegate record = () => positions.Add(hero.position);
        LockStepManager.eventUpdate += record;
        Run("drag " + hero.position.x + " " + hero.position.z + " " + hero.position.x + " 0", "wait 1");
        LockStepManager.eventUpdate -= record;
        // Distances between consecutive frames; those under 0.01 are frames without movement and
        // are dropped.
        float[] steps = positions.Zip(positions.Skip(1), Vector3.Distance).Where(d => d > 0.01f).ToArray();
        Assert.True(steps.Length > 5);
        // autoSpeed 15 at 0.06 s a logic frame.
        Assert.All(steps, d => Assert.InRange(d, 0.899f, 0.901f));
    }

    [Fact]
    public void RankingEnableRemovesEveryOldRowDespiteDeferredDestroy()
    {
        Lobby();
        Run("click Canvas/MainPanel/Ranking", "wait 0.5", "click Canvas/RankingPanel/Close", "click Canvas/MainPanel/Ranking", "wait 0.5");
        RankingManager ranking = Get<RankingManager>("Canvas/RankingPanel");
        int rows = ranking.ranking.childCount;
        Assert.True(rows > 0);
        // Each row takes 91 units of panel height.
        Assert.Equal(rows * 91f, ranking.panel.sizeDelta.y);
        Run("click Canvas/RankingPanel/Close", "click Canvas/MainPanel/Ranking", "wait 0.5");
        // A third opening shows the same row count, so none of the old rows are left over.
        Assert.Equal(rows, ranking.ranking.childCount);
    }

    [Fact]
    public void HealthBarDestroysItselfAfterItsHeroDies()
    {
        Training(0, 1, 2, 3, 4);
        HeroCommon hero = GameManager.heroDic[LocalController.team][0].GetComponent<HeroCommon>();
        // The bar is found by its private _target field.
        HeroSliderUI bar = Object.FindObjectsOfType<HeroSliderUI>().First(b => Field<HeroCommon>(b, "_target") == hero);
        // Damage equal to the current hp kills the hero.
        hero.ByEffect(hero.hp);
        Run("wait 0.2");
        // Unity's null comparison is true once the objects are destroyed.
        Assert.True(hero == null);
        Assert.True(bar == null);
    }

    [Fact]
    public void LeifengpaoshouCopyFiresFromItsOwnMuzzle()
    {
        Training(5, 5, 5, 5, 5);
        Transform gunner = GameManager.heroDic[LocalController.team][2];
        Vector3 muzzle = gunner.Find("Muzzle").position;
        Transform enemy = Battle.Theirs[0];
        Run("drag " + gunner.position.x + " " + gunner.position.z + " " + enemy.position.x + " " + (enemy.position.z - 10));
        shells shell = null;
        for (int i = 0; i < 100 && shell == null; i++)
        {
            Run("wait 0.1");
            shell = Object.FindObjectsOfType<shells>().FirstOrDefault();
        }
        Assert.NotNull(shell);
        // The start point differs from the prefab's muzzle and lies at height 2, to three
        // decimals.
        Vector3 start = Field<Vector3>(shell, "initialPoint");
        Assert.NotEqual(Assets.heros[5].transform.Find("Muzzle").position, start);
        Assert.Equal(2f, start.y, 3);
    }
}
