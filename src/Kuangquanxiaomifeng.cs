/*
 * Each hit damages the locked target if it is in range, then plays an impact particle.
 */
using UnityEngine;

public class Kuangquanxiaomifeng : HeroCommon
{
    public ParticleSystem jizhong;
    protected override void NormalFreed()
    {
        Attack_Effect();
        jizhong.Play();
        sourceEffect.AttackSourceEffect();
    }
}
