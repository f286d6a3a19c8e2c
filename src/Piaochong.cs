/*
 * A hero whose normal action plays restoreBloodEffect and applies Attack_Effect to an own-team
 * hero. Auto_Normal holds it at height 8 and picks the teammate with the lowest share of health.
 */
using DG.Tweening;
using UnityEngine;

public class Piaochong : HeroCommon
{
    public ParticleSystem restoreBloodEffect;

    protected override void NormalFreed()
    {
        restoreBloodEffect.Play();
        Attack_Effect(firstAttackTarget);
    }

    protected override void Auto_Normal()
    {
        // Height is pinned at 8 on every call; the distance check below flattens only this hero's
        // y to 0.
        transform.position = new Vector3(transform.position.x, 8, transform.position.z);
        HeroCommon target = null;
        for (int i = 0; i < GameManager.heroDic[selfTeam].Count; i++)
        {
            HeroCommon hero = GameManager.heroDic[selfTeam][i].GetComponent<HeroCommon>();
            // Keeps the lowest hp/hpTotal ratio, and the first one on ties. For 50/100 then
            // 30/200, the second is picked because 0.15 is below 0.5.
            if (target == null || (target != null && (float)hero.hp / hero.hpTotal < (float)target.hp / target.hpTotal))
            {
                target = hero;
            }
        }
        if (target != null)
        {
            // In range means closer than attackRange minus 2, and a target at full hp is left
            // alone.
            if (Vector3.Distance((new Vector3(transform.position.x, 0, transform.position.z)), target.transform.position) < attackRange - 2)
            {
                if (target.hp < target.hpTotal)
                {
                    firstAttackTarget = target.transform;
                    BeginNormalAttack();
                }
            }
            else
            {
                // Moves toward the target while keeping its own pinned height.
                targetPoint = new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z);
                AutoMovePosition();
            }
        }
        else
        {
            ByEffect(hp);
        }
    }
}
