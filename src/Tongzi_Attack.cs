/*
 * An Arms projectile that damages every enemy within range on each lock-step frame it checks,
 * without exploding on contact.
 */
using UnityEngine;

public class Tongzi_Attack : Arms
{
    protected override void TestCollision()
    {
        for (int i = 0; i < GameManager.heroDic[enemyTeam].Count; i++)
        {
            // It uses the current transform position with its height, not nextPosition, and a
            // strict less-than. An enemy that stays in range is hit again on each frame until the
            // projectile leaves its attack distance.
            if (Vector3.Distance(this.transform.position, GameManager.heroDic[enemyTeam][i].position) < triggerSize)
            {
                Attack_Effect(GameManager.heroDic[enemyTeam][i]);
            }
        }
    }
}
