/*
 * Each hit spawns an attack object at a set point and passes it the hero, the enemy team and the
 * range.
 */
using UnityEngine;

public class Layintongzi : HeroCommon
{
    public Transform attack_Point;
    public GameObject attackEffect;
    protected override void NormalFreed()
    {
        GameObject go = Instantiate(attackEffect, attack_Point.position, attack_Point.rotation);
        // The damage handed on is attack scaled by the lockstep tick length and truncated to int.
        go.GetComponent<Tongzi_Attack>().Initialize(this, enemyTeam, (int)(attack * LockStepManager.deltaTime), attackRange);
    }


}
