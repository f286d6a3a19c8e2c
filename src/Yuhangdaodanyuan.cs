/*
 * Launches a missile from muzzle on each normal attack, aimed at targetPoint on the ground,
 * carrying the configured damage range.
 */
using UnityEngine;
using DG.Tweening;

public class Yuhangdaodanyuan : HeroCommon
{
    [Tooltip("导弹")] public GameObject missile;
    [Tooltip("发射位置")] public Transform muzzle;
    [Tooltip("伤害范围")] public float damageRange;
    protected override void NormalFreed()
    {
        GameObject go = Instantiate(missile, muzzle.position, muzzle.rotation);
        yuhangdaodanyuan_daodan daodan = go.GetComponent<yuhangdaodanyuan_daodan>();
        daodan.damageRange = damageRange;
        // The aim point is flattened to y = 0, and damageRange and point are set before Initialize
        // is called.
        daodan.point = new Vector3(targetPoint.x, 0, targetPoint.z);
        daodan.Initialize(this, enemyTeam, attack, attackRange);
        sourceEffect.AttackSourceEffect();
    }
}
