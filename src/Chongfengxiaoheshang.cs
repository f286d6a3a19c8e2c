/*
 * Each hit stuns the locked target with zero damage if it is in range, then pushes it forward for
 * 0.2 s with full attack damage.
 */
using UnityEngine;

public class Chongfengxiaoheshang : HeroCommon
{
    [Tooltip("眩晕时长")]
    public float continued = 1f;

    protected override void NormalFreed()
    {
        Attack_Effect(0, AttackEffect.Dizziness, continued);
        Attack_Effect(AttackEffect.Repel, 0.2f, this.transform.forward);
        sourceEffect.AttackSourceEffect();
    }
}
