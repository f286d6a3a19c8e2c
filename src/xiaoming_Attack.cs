/*
 * An Arms projectile that keeps the base nearest-target hit and also applies its effect once to
 * each enemy that comes within range.
 */
using System.Collections.Generic;
using UnityEngine;

public class xiaoming_Attack : Arms
{
    //存储已经检测到的敌人
    private List<Transform> enemyTrigger = new List<Transform>();

    protected override void TestCollision()
    {
        // When the base finds a target it damages it and calls Explode, but the loop below still
        // runs in the same call. That target is then also hit here with the effect.
        base.TestCollision();

        Vector3 nextGroundPosition = new Vector3(nextPosition.x, 0, nextPosition.z);

        for (int i = 0; i < GameManager.heroDic[enemyTeam].Count; i++)
        {
            // Enemies already in this list are skipped, so each one gets the effect hit at most
            // once.
            if (enemyTrigger.IndexOf(GameManager.heroDic[enemyTeam][i]) != -1)
            {

                continue;
            }
            if (Vector3.Distance(nextGroundPosition, GameManager.heroDic[enemyTeam][i].position) <= triggerSize)
            {
                enemyTrigger.Add(GameManager.heroDic[enemyTeam][i]);

                Attack_Effect(GameManager.heroDic[enemyTeam][i], effect, continued);
            }
        }
    }
}
