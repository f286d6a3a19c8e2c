/*
 * On each normal attack, stuns every enemy within damageRange of point, then plays zhendi and the
 * attack sound.
 */
using UnityEngine;
using DG.Tweening;

public class Zhendiduyangou : HeroCommon
{
    public Transform point;
    public ParticleSystem zhendi;

    public float dizzinessTime = 3f;
    public float damageRange = 5f;

    protected override void NormalFreed()
    {
        RangeAttack(point.position);
        zhendi.Play();
        sourceEffect.AttackSourceEffect();
    }
    void RangeAttack(Vector3 point)
    {
        for (int i = 0; i < GameManager.heroDic[enemyTeam].Count; i++)
        {
            // The range is inclusive and measured from point, not from the hero. Each enemy hit
            // gets Dizziness for dizzinessTime, 3 by default.
            if (Vector3.Distance(point, GameManager.heroDic[enemyTeam][i].position) <= damageRange)
            {
                Attack_Effect(GameManager.heroDic[enemyTeam][i], AttackEffect.Dizziness, dizzinessTime);
            }
        }
    }
}
