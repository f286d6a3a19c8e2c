/*
 * Moves a projectile along its forward axis in fixed lock-step frames, checks it against the enemy
 * team's heroes and applies damage or an effect when it hits. Initialize subscribes the projectile
 * to LockStepManager's frame and interpolation events. Each frame event runs EventUpdate, then
 * MoveTrigger, then MoveLerp and TestCollision, and may end in Explode. MoveLerp computes the next
 * position but leaves the transform where it was, so InterpolationUpdate can glide it between the
 * two positions during rendering. Subclasses override TestCollision or Explode to change how
 * targets are hit and how the projectile dies.
 */
using UnityEngine;
using SWS;

public class Arms : MonoBehaviour
{

    [HideInInspector]
    public HeroCommon heroCommon;

    //移动速度
    public float speed;
    //攻击值
    protected int attack;
    //碰撞触发大小
    public float triggerSize = 1.6f;
    //攻击距离
    protected float attackDistance;
    //是否爆
    protected bool isDestroy;
    //影响效果
    protected AttackEffect effect;
    //持续时间
    protected float continued;
    //出生点
    protected Vector3 initialPoint;
    //敌人
    protected Team enemyTeam;
    /// <summary>
    /// 下一帧的位置
    /// </summary>
    protected Vector3 nextPosition;
    /// <summary>
    /// 上一帧的位置
    /// </summary>
    protected Vector3 currentPosition;
    /// <summary>
    /// 是否插值
    /// </summary>
    protected bool interpolation;

    /// <summary>
    /// 初始化不带效果
    /// </summary>
    /// <param name="at">攻击值</param>
    /// <param name="atDistance">可飞行攻击距离</param>
    public virtual void Initialize(HeroCommon heroCommon,Team enemyTeam, int at, float atDistance)
    {
        // Both handlers stay subscribed until OnDestroy removes them. Calling Initialize a second
        // time subscribes them again, so each frame event would then run twice.
        LockStepManager.eventUpdate += EventUpdate;
        LockStepManager.InterpolationUpdate += InterpolationUpdate;
       
        this.heroCommon = heroCommon;

        attack = at;

        attackDistance = atDistance;

        // The radius grows by 1.6 on every call, not just the first. With the default of 1.6, one
        // call gives 3.2 and a second call gives 4.8.
        triggerSize = triggerSize + 1.6f;

        // The spawn point is captured here so MoveTrigger can measure how far the projectile has
        // flown.
        initialPoint = transform.position;

        this.enemyTeam = enemyTeam;
    }

    /// <summary>
    /// 初始化带效果
    /// </summary>
    /// <param name="effect">影响效果</param>
    /// <param name="continued">持续时间</param>
    public virtual void Initialize(HeroCommon heroCommon,Team enemyTeam, int at, float atDistance, AttackEffect effect, float continued)
    {
        // The basic overload runs first, so the event subscriptions and core fields are set before
        // the effect data is stored.
        Initialize(heroCommon,enemyTeam, at, atDistance);

        this.effect = effect;

        this.continued = continued;
    }

    /// <summary>
    /// 指令帧
    /// </summary>
    protected virtual void EventUpdate()
    {
        // Explode may hide the object and delay its destruction, so frames that still arrive after
        // the hit are ignored.
        if (isDestroy == true)
        {
            return;
        }
        interpolation = false;
        MoveTrigger();
    }

    protected virtual void MoveTrigger()
    {
        // The step is forward × speed × the lock-step frame time, computed with the FDVector
        // helpers and then converted back to a Vector3.
        FDVector3 forward = Tools.Multiply(Tools.Multiply(Tools.ToFDVector(transform.forward), speed), LockStepManager.deltaTime);

        MoveLerp(Tools.ToVector(forward));

        // Range is measured from the position the projectile is about to reach. When that position
        // is out of range, the projectile explodes without a collision test for that frame.
        if (Vector3.Distance(nextPosition, initialPoint) > attackDistance)
        {
            Explode();
            return;
        }
        TestCollision();
    }

    protected virtual void TestCollision()
    {
        Transform enemy = null;

        // The projectile's height is dropped to 0, but each hero's position is used as it is,
        // including its y.
        Vector3 nextGroundPosition = new Vector3(nextPosition.x, 0, nextPosition.z);

        for (int i = 0; i < GameManager.heroDic[enemyTeam].Count; i++)
        {
            // This keeps the nearest enemy within triggerSize. The second clause only asks for
            // "closer than the current pick", and since the current pick is already in range,
            // anything closer is in range too. Example: with radius 3.2, enemies at 3.0 and 1.5
            // give the one at 1.5.
            if (enemy== null && Vector3.Distance(nextGroundPosition, GameManager.heroDic[enemyTeam][i].position) <= triggerSize||
                enemy!=null && Vector3.Distance(nextGroundPosition,GameManager.heroDic[enemyTeam][i].position) < Vector3.Distance(enemy.position, nextGroundPosition))
            {
                enemy = GameManager.heroDic[enemyTeam][i];
            }
        }

        if (enemy != null)
        {
            // Only the plain damage overload is used here. frost calls the effect overload
            // instead.
            Attack_Effect(enemy);
            Explode();
        }
    }

    protected virtual  void OnDestroy()
    {
        // The events are static, so without these removals they would keep calling into a
        // destroyed object.
        LockStepManager.eventUpdate -= EventUpdate;

        LockStepManager.InterpolationUpdate -= InterpolationUpdate;
    }

    protected virtual void InterpolationUpdate(float time)
    {
        if (interpolation == true)
        {
            // time is the blend factor from the previous position to the next one. Vector3.Lerp
            // clamps it to the range 0–1.
            transform.position = Vector3.Lerp(currentPosition, nextPosition, time);
        }
    }

    protected virtual void MoveLerp(Vector3 forward)
    {
        // Move, record the target, then restore: the transform stays at the last frame's position,
        // and InterpolationUpdate moves it toward nextPosition. The step is already in world space.
        currentPosition = this.transform.position;

        transform.Translate(forward, Space.World);

        // Each coordinate is rounded to 3 decimals through a string round-trip, for example
        // 1.23456 becomes 1.235.
        nextPosition = new Vector3(float.Parse(transform.position.x.ToString("f3")), float.Parse(transform.position.y.ToString("f3")), float.Parse(transform.position.z.ToString("f3")));

        interpolation = true;

        transform.position = currentPosition;
    }
    /// <summary>
    /// 攻击特效（无特效）
    /// </summary>
    /// <param name="tran"></param>
    protected void Attack_Effect(Transform tran)
    {
        if (tran != null)
        {
            // The target must carry a HeroCommon component.
            tran.GetComponent<HeroCommon>().ByEffect(attack);
        }
    }

    /// <summary>
    /// 攻击特效（带特效）
    /// </summary>
    /// <param name="tran"></param>
    protected void Attack_Effect(Transform tran, AttackEffect effect, float continued)
    {
        // With AttackEffect.None this falls back to plain damage with no duration.
        if (effect == AttackEffect.None)
        {
            Attack_Effect(tran);
            return;
        }
        if (tran != null)
        {
            tran.GetComponent<HeroCommon>().ByEffect(attack, effect, continued);
        }
    }


    /// <summary>
    /// 自我销毁
    /// </summary>
    protected virtual void Explode()
    {
        // Destroy takes effect at the end of the frame. The flag stops EventUpdate from doing more
        // work on this object before then.
        isDestroy = true;

        Destroy(this.gameObject);
    }
}
