/*
 * An Arms projectile that picks its target like the base class but applies the stored effect and
 * duration.
 */
using UnityEngine;
using FixMath.NET;

public class frost : Arms
{
    protected override void TestCollision()
    {
        Normal_Trigger();
    }

    void Normal_Trigger()
    {
        Transform enemy = null;
        Vector3 nextGroundPosition = new Vector3(nextPosition.x, 0, nextPosition.z);

        for (int i = 0; i < GameManager.heroDic[enemyTeam].Count; i++)
        {
            // This keeps the nearest enemy within triggerSize, measured on the ground plane of the
            // projectile's next position. Any later enemy that is closer than the current pick
            // replaces it.
            if (enemy == null && Vector3.Distance(nextGroundPosition, GameManager.heroDic[enemyTeam][i].position) <= triggerSize ||
                enemy != null && Vector3.Distance(nextGroundPosition, GameManager.heroDic[enemyTeam][i].position) < Vector3.Distance(enemy.position, nextGroundPosition))
            {
                enemy = GameManager.heroDic[enemyTeam][i];
            }
        }

        if (enemy != null)
        {
            // If effect is AttackEffect.None, Attack_Effect falls back to plain damage. After the
            // hit the projectile explodes, so it reaches at most one target.
            Attack_Effect(enemy, effect, continued);
            Explode();
        }
    }

}
