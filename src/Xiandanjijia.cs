/*
 * Fires a bullet from one of two muzzles on each normal attack, passing attack and range to its
 * buttle component.
 */
using UnityEngine;
using DG.Tweening;

public class Xiandanjijia : HeroCommon
{
    [Tooltip("子弹")] public GameObject bullet;
    public Transform[] normal_muzzles;
    protected override void NormalFreed()
    {
        // freedNumber 0 to 2 uses the first muzzle, and 3 or more uses the second, so
        // normal_muzzles needs two entries.
        GameObject go = Instantiate(bullet, normal_muzzles[freedNumber < 3 ? 0 : 1].position, normal_muzzles[freedNumber < 3 ? 0 : 1].rotation);
        go.GetComponent<buttle>().Initialize(this, enemyTeam, attack, attackRange);
        sourceEffect.AttackSourceEffect();
    }
}
