/*
 * Each hit spawns a shell at the muzzle with the muzzle's rotation and hands it the hero, enemy
 * team, damage and range.
 */
using UnityEngine;

public class Leifengpaoshou : HeroCommon
{
    [Tooltip("炮口")]
    public Transform muzzle;
    public GameObject normal_AttackPrefab;

    protected override void NormalFreed()
    {
        GameObject go = Instantiate(normal_AttackPrefab, muzzle.position, muzzle.rotation);
        go.GetComponent<shells>().Initialize(this, enemyTeam, attack, attackRange);
        sourceEffect.AttackSourceEffect();
    }


}
