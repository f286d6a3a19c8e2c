/*
 * Its normal attack applies Attack_Effect, then plays jizhong and the attack sound.
 */
using UnityEngine;
using DG.Tweening;

public class Xiaohuanniujuren : HeroCommon
{
    public ParticleSystem jizhong;
    protected override void NormalFreed()
    {
        Attack_Effect();
        jizhong.Play();
        sourceEffect.AttackSourceEffect();
    }
}
