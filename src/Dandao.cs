/*
 * Each hit damages the locked target if it is in range and plays a particle.
 */
using UnityEngine;

public class Dandao : HeroCommon
{
    public ParticleSystem attackEffect;
    protected override void NormalFreed()
    {
        Attack_Effect();
        attackEffect.Play();

    }
}
