/*
 * Each hit damages the locked target if it is in range, then plays a hit particle.
 */
using UnityEngine;

public class Lanfaxiaoming : HeroCommon
{
    public ParticleSystem normalHit;
    protected override void NormalFreed()
    {
        Attack_Effect();
        normalHit.Play();
        sourceEffect.AttackSourceEffect();
    }
}
