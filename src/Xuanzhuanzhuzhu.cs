/*
 * Hits every enemy around it on each normal attack, and moves at twice autoSpeed during active
 * moves.
 */
using UnityEngine;
using DG.Tweening;

public class Xuanzhuanzhuzhu : HeroCommon
{
    protected override void NormalFreed()
    {
        sourceEffect.AttackSourceEffect();
        for (int i = 0; i < GameManager.heroDic[enemyTeam].Count; i++)
        {
            // The range check is inclusive: an enemy exactly attackRange away is hit.
            if (Vector3.Distance(transform.position, GameManager.heroDic[enemyTeam][i].position) <= attackRange)
                Attack_Effect(GameManager.heroDic[enemyTeam][i]);
        }
    }

    protected override void ActiveMovePosition(int moveState, float velocity)
    {
        // The velocity passed in is ignored.
        base.ActiveMovePosition(moveState, autoSpeed * 2);
    }
}
