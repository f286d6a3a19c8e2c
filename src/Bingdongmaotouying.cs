/*
 * Fires a frost projectile from the muzzle on each hit, handing it this hero, the enemy team,
 * damage, range and the freeze duration.
 */
using UnityEngine;

public class Bingdongmaotouying : HeroCommon
{
    public GameObject normal_puck;
    [Tooltip("冰冻效果持续时间")]
    public float continued;
    public Transform normal_muzzle;
    protected override void NormalFreed()
    {
        GameObject go = Instantiate(normal_puck, normal_muzzle.position, normal_muzzle.rotation);
        go.GetComponent<frost>().Initialize(this, enemyTeam, attack, attackRange, AttackEffect.Frost, continued);
        sourceEffect.AttackSourceEffect();
    }
}
