/*
 * Its normal attack applies Attack_Effect, then plays the jizhong particle system.
 */
using UnityEngine;
using DG.Tweening;

public class Shuangdao : HeroCommon
{
    public ParticleSystem jizhong;
    protected override void NormalFreed()
    {
        Attack_Effect();
        jizhong.Play();
    }
}
