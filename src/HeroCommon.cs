/*
 * Shared base for heroes: it subscribes to the lockstep manager in Awake, runs its per-tick logic
 * in EventUpdate, and only blends position and rotation in InterpolationUpdate between ticks. Each
 * tick first ages control effects. Then, unless the hero is controlled, it regenerates health,
 * runs either the automatic seek-and-attack AI or a player-ordered move, and polls the timed hits
 * of a running attack. Subclasses supply NormalFreed, which delivers one hit through the
 * Attack_Effect helpers, and targets take damage and effects through ByEffect. Movement code plans
 * a destination, rolls the transform back, and leaves InterpolationUpdate to show the move.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// One control effect on this hero: its kind, seconds elapsed, duration in seconds and, for repel,
/// the push direction replayed each tick until it expires.
/// </summary>
[System.Serializable]
public class StatusSkill
{
    public AttackEffect effectName;
    public float timer;
    public float continued;
    public Vector3 repelDirection;

}
[System.Serializable]
public class Skill
{
    public MovingStage skillOpportunity;         //技能时机
    [HideInInspector]
    public MovingStage currentStage;             //当前状态
    public bool whetherDetect = true;               //是否探测敌人

}
[RequireComponent(typeof(AudioSource))]
public abstract class HeroCommon : MonoBehaviour {

    /// <summary>
    /// When true, a move order calls AttackBreak and clears isBegin on a running attack; when false
    /// the attack keeps polling and hitting during the move.
    /// </summary>
    [Tooltip("移动是否打断攻击")]
    [ConditionalHideAttribute("heroType", true, HeroType.FightingHero)]
    public bool interruptAttack = true;
    [Tooltip("英雄类型")]
    public HeroType heroType;
    [Tooltip("总生命值")]
    public int hpTotal;
    [Tooltip("识别范围")]
    [ConditionalHideAttribute("heroType", true, HeroType.FightingHero)]
    public float identifyRange;
    [Tooltip("普通攻击力")]
    public int attack;
    [Tooltip("普通攻击间隔")]
    public float interval = 1f;
    [Tooltip("普通攻击距离")]
    public float attackRange = 6f;
    [Tooltip("自动移速")]
    public float autoSpeed = 15f;
    [Tooltip("主动移动方式")]
    [ConditionalHideAttribute("heroType", true, HeroType.FightingHero)]
    public MoveWay activeMoveWay;
    [Tooltip("移动距离")]
    [ConditionalHideAttribute("heroType", true, HeroType.FightingHero)]
    public float activeMovingDistance = 15f;
    [ConditionalHideAttribute("activeMoveWay", "heroType", true, MoveWay.Mobile, HeroType.FightingHero)]
    [Tooltip("主动移速")]
    public float activeSpeed = 30f;
    /// <summary>
    /// Seconds after attack start at which each hit of one attack fires, one NormalFreed call per
    /// entry; values must ascend, and an empty array ends the attack on its first poll.
    /// </summary>
    [Tooltip("普通攻击时间次数")]
    public float[] attackTimeCount;
    /// <summary>
    /// Regeneration rate, applied per tick once a second has passed since the last positive damage.
    /// </summary>
    [Tooltip("每秒恢复血量")]
    [ConditionalHideAttribute("heroType", true, HeroType.FightingHero)]
    public int backToVolumeEverySecond;
    /// <summary>
    /// Step of a player-ordered move, from MoveStart through Moving to MoveOver, advanced by
    /// Active_Move.
    /// </summary>
    MovingStage movingStage = MovingStage.Moving;     //移动阶段

    protected Team selfTeam;
    protected Team enemyTeam;
    int enemyLayer;
    bool isLocal;
    [HideInInspector]
    public int hp;     //当前生命值
    /// <summary>
    /// None or Controlled makes this hero a valid target for enemy AI; Controlled also halts its
    /// own logic, NoIdentify hides it during a jump, and Destroy stops all updates.
    /// </summary>
    protected HeroStatus status;
    int heroId;

    AttackEffect effect;

    protected CharacterController cController;
    protected Animator anim;

    protected Control control;


    protected abstract void NormalFreed();


    Material frostMaterial;
    GameObject selectEffect;
    GameObject dizzinessEffect;
    protected HeroSliderUI redSliderUI;
    protected HeroSourceEffect sourceEffect;
    /// <summary>
    /// Copy of the skinned mesh materials with one extra trailing slot that holds the frost
    /// material while frozen and is null otherwise.
    /// </summary>
    Material[] materials;
    bool restore;      //恢复状态启动

    #region 硬直控制计时器
    /// <summary>
    /// Active control effects; several can stack, and StatusJudgment times each one on its own.
    /// </summary>
    List<StatusSkill> statusSkills;
    #endregion
    /// <summary>
    /// Seconds since the attack cooldown restarted; it starts at interval so the first attack is
    /// not delayed.
    /// </summary>
    [HideInInspector]
    public float normal_Interval_Timer;         //普通攻击间隔计时器

    #region 插值相关
    float effect_Timer;
    int effectNumber;
    float interpolationTime;
    #endregion
    /// <summary>
    /// Current destination: the ordered point during a move, or the enemy position flattened to y =
    /// 0 in auto mode.
    /// </summary>
    protected Vector3 targetPoint;

    /// <summary>
    /// Set by movement code when nextPosition holds a fresh step this tick; cleared at the start of
    /// each tick.
    /// </summary>
    protected bool vector_interpolation;
    protected int freedNumber;           //第几次攻击
    protected bool attackEnemy;      //是否攻击过敌人
    protected bool isBegin;     //攻击开始？
    protected float attack_Timer;     //攻击计时器
    /// <summary>
    /// Locked target in auto mode, and the target of the Attack_Effect overloads that take no
    /// Transform; cleared when the hero gets stuck.
    /// </summary>
    protected Transform firstAttackTarget;   //攻击的目标

    /// <summary>
    /// Last position at which the hero had moved at least 0.1 units, used by StopJudgement to
    /// detect being blocked.
    /// </summary>
    Vector3 oldVect3;
    Vector3 newVect3;
    float stop_timer;
    /// <summary>
    /// Seconds since the last positive damage; regeneration waits until this passes one second.
    /// </summary>
    float restoreTiming;

    /// <summary>
    /// Sets full health, subscribes to the lockstep tick and interpolation events (released in
    /// OnDestroy) and sizes the materials array. Needs a SkinnedMeshRenderer on a child.
    /// </summary>
    protected void Awake()
    {
        hp = hpTotal;
        cController = GetComponent<CharacterController>();
        anim = GetComponent<Animator>();
        LockStepManager.eventUpdate += EventUpdate;
        LockStepManager.InterpolationUpdate += InterpolationUpdate;
        normal_Interval_Timer = interval;
        statusSkills = new List<StatusSkill>();
        Material[] baseMaterials = GetComponentInChildren<SkinnedMeshRenderer>().materials;
        // One slot longer than the original: two base materials give three slots, and the last
        // stays null until frost fills it.
        materials = new Material[baseMaterials.Length + 1];
        for (int i = 0; i < baseMaterials.Length; i++)
        {
            materials[i] = baseMaterials[i];
        }
        sourceEffect = GetComponent<HeroSourceEffect>();
    }
    /// <summary>
    /// Loads per-hero visuals; only fighting heroes get a health bar, coloured by whether the hero
    /// is local.
    /// </summary>
    void LoadResources()
    {
        if (heroType == HeroType.FightingHero)
        {
            redSliderUI = Instantiate(Resources.Load("Hero/RedSliderUI") as GameObject).GetComponent<HeroSliderUI>();
            redSliderUI.InitColor(isLocal);
            redSliderUI.SetTarget(this);
        }
        frostMaterial = Resources.Load("Hero/FrostMaterial") as Material;
        selectEffect = Instantiate(Resources.Load("Hero/SelectEffect") as GameObject, transform);
        selectEffect.transform.localPosition = Vector3.zero;
        // Divides out the hero's own x scale: a localScale.x of 2 gives factor 10, so 2 × 10 = 20
        // as for any other scale.
        float factor = (20f / transform.localScale.x);
        selectEffect.transform.localScale = new Vector3(factor, factor, factor);
        dizzinessEffect = Instantiate(Resources.Load("Hero/DizzinessEffect") as GameObject, transform);
        dizzinessEffect.transform.localScale = new Vector3(0.03f, 0.03f, 0.03f);
        // The stun marker stays hidden until a Dizziness effect turns it on.
        dizzinessEffect.SetActive(false);
    }
    protected void Start()
    {
        LoadResources();
    }


    /// <summary>
    /// Must run after spawning: sets parent, layer, teams and id. Fighting heroes join
    /// GameManager.heroDic for their team, which is the list enemy AI scans for targets.
    /// </summary>
    public void Initialization(Transform parent,LayerMask layer,bool islocal, LayerMask enemyLayer, Team selfTeam,Team enemyTeam, int heroId)
    {
        this.transform.parent = parent;
        this.gameObject.layer = layer;
        this.enemyLayer = enemyLayer;
        isLocal = islocal;
        this.enemyTeam = enemyTeam;
        this.selfTeam = selfTeam;
        this.heroId = heroId;
        if (this.heroType == HeroType.FightingHero)
        {
            GameManager.heroDic[selfTeam].Add(transform);
        }
    }
    /// <summary>
    /// 更新回调
    /// </summary>
    protected void EventUpdate()
    {
        // One lockstep tick. A hero marked Destroy does nothing, because Unity runs Destroy later
        // and the object can still get ticks.
        if (status == HeroStatus.Destroy)
        {
            return;
        }
        // Keeps only yaw, undoing any tilt left by LookAt toward points at another height.
        transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
        normal_Interval_Timer += LockStepManager.deltaTime;
        // Cleared each tick so InterpolationUpdate only blends motion that this tick's code
        // planned again.
        vector_interpolation = false;
        quaternion_interpolation = false;
        StatusJudgment();
        // Controlled heroes skip regeneration, movement and attack polling; effects were already
        // aged above, so they can still expire.
        if (status == HeroStatus.Controlled)
        {
            return;
        }
        RestoreBloodVolume();
        // Auto runs the seek-and-attack AI; Move follows a player order until MoveOver or
        // StopJudgement hands control back to Auto.
        if (control == Control.Auto)
        {
            Auto_Normal();
        }     //自动 //小兵多半使用的AI
        else if (control == Control.Move)          //移动
        {
            Active_Move();
        }
        NormalAttack_Polling();
    }
    /// <summary>
    /// Called between ticks with a blend factor; moves and turns the hero only from the saved
    /// current pose toward the planned next one.
    /// </summary>
    public void InterpolationUpdate(float time)
    {
        if (vector_interpolation)
        {
            this.transform.position = Vector3.Lerp(currentPosition, nextPosition, time);
        }
        if (quaternion_interpolation)
        {
            this.transform.rotation = Quaternion.Lerp(currentQuaternion, nextQuaternion, time);
        }
    }

    /// <summary>
    /// 被选中状态
    /// </summary>
    public void SelectedState()
    {
        selectEffect.SetActive(true);
    }

    /// <summary>
    /// 玩家的操控
    /// </summary>
    /// <param name="targetPoint"></param>
    public virtual void ControlCommands(Vector3 targetPoint)
    {
        // A new order hides the selection marker and restarts the move state machine toward the
        // point.
        selectEffect.SetActive(false);
        control = Control.Move;
        movingStage = MovingStage.MoveStart;
        this.targetPoint = targetPoint;
        // A running attack is broken and cancelled only when interruptAttack is set; otherwise
        // isBegin is left as it was.
        if (isBegin && interruptAttack)
        {
            AttackBreak();
        }
        isBegin = interruptAttack ? false : isBegin;
    }
    /// <summary>
    /// 找到敌人移动
    /// </summary>
    protected void AutoMovePosition()
    {
        anim.SetInteger("Move", 1);
        transform.LookAt(targetPoint);
        // Steps autoSpeed × deltaTime along the facing using the Tools vector math: 15 × 0.1 = 1.5
        // units a tick if deltaTime were 0.1.
        FDVector3 movingVector = Tools.Multiply(Tools.Multiply(Tools.ToFDVector(transform.forward), autoSpeed), LockStepManager.deltaTime);
        MoveLerp(Tools.ToVector(movingVector));
        vector_interpolation = true;
    }

    /// <summary>
    /// True from JumpStart until JumpUpdate lands the hero; while it is set, the move order only
    /// advances the jump.
    /// </summary>
    bool isJump;     //跳跃开始了？

    void ActiveMovePosition()
    {
       
        // Mid-jump, the arc waits until 0.12 s of jump time have passed, then advances once per
        // tick, and StopJudgement is skipped.
        if (isJump)
        {
            jumpTimer += LockStepManager.deltaTime;
            if (jumpTimer >= 0.12f)
            {
                JumpUpdate();
            }
            return;
        }
        StopJudgement();
        // The special move way is used only within activeMovingDistance of the target and while no
        // attack runs; otherwise the hero runs normally at autoSpeed.
        if (!isBegin && Vector3.Distance(transform.position, targetPoint) < activeMovingDistance)
        {
            sourceEffect.RunSourceEffect();
            if (activeMoveWay == MoveWay.Mobile)
            {
                // Move state 2 at the faster activeSpeed.
                ActiveMovePosition(2, activeSpeed);
            }
            else if (activeMoveWay == MoveWay.Jump)
            {
                if (!isJump)
                {
                     JumpStart();
                    // NoIdentify stops enemy AI from choosing this hero until the landing resets
                    // it to None.
                    status = HeroStatus.NoIdentify;
                }
            }
            else if (activeMoveWay == MoveWay.Teleport)
            {
                float distance = Vector3.Distance(transform.position, targetPoint);
                // Speed distance / deltaTime makes one step equal to the whole distance, so 12
                // units are covered in one tick, though the CharacterController can still stop it
                // at obstacles.
                ActiveMovePosition(2, distance / (LockStepManager.deltaTime));
            }
        }
        else
        {
            ActiveMovePosition(1, autoSpeed);
        }
    }
    /// <summary>
    /// Faces the target, sets the Move animation state, and plans one step of velocity × deltaTime
    /// for interpolation.
    /// </summary>
    protected virtual void ActiveMovePosition(int moveState, float velocity)
    {
        anim.SetInteger("Move", moveState);
        transform.LookAt(targetPoint);
        FDVector3 movingVector = Tools.Multiply(Tools.Multiply(Tools.ToFDVector(transform.forward), velocity), LockStepManager.deltaTime);
        MoveLerp(Tools.ToVector(movingVector));
        vector_interpolation = true;
    }

    /// <summary>
    /// 开始攻击
    /// </summary>
    protected virtual void BeginNormalAttack()
    {
        // While an attack runs or the cooldown is short of interval, the hero only faces the
        // target and halts its run animation.
        if (isBegin || normal_Interval_Timer < interval)
        {
            transform.LookAt(targetPoint);
            MoveAnimStop();
            return;
        }
        transform.LookAt(targetPoint);
        // Starts a new attack by resetting the hit index and timer and triggering the animation;
        // the hits themselves come from NormalAttack_Polling.
        freedNumber = 0;
        isBegin = true;
        MoveAnimStop();
        anim.SetTrigger("Attack");
        attack_Timer = 0;
    }
    protected virtual void NormalAttack_Polling()
    {
        if (isBegin)
        {
            // An empty hit schedule cancels the attack.
            if (attackTimeCount.Length == 0)
            {
                isBegin = false;
                return;
            }
            attack_Timer += LockStepManager.deltaTime;
            // At most one hit fires per tick, once the elapsed time reaches the next scheduled
            // entry.
            if (attack_Timer >= attackTimeCount[freedNumber])
            {
                if (freedNumber == 0)
                {
                    // Restarts the cooldown as if it began at attack start: with times {0.3, 0.6}
                    // and interval 1, the first hit sets the timer to 0.3, so the next attack may
                    // begin 0.7 s later, one second after this one began.
                    normal_Interval_Timer = attackTimeCount[freedNumber];
                }
                freedNumber++;
                NormalFreed();
                // After the last scheduled hit the attack ends, and BeginNormalAttack may start
                // another once the cooldown allows.
                if (freedNumber >= attackTimeCount.Length)
                {
                    isBegin = false;
                    return;
                }
            }
        }
    }
    /// <summary>
    /// 攻击中断 有需要的话可以判断
    /// </summary>
    protected virtual void AttackBreak()
    {
    }
    /// <summary>
    /// 自动寻路方式
    /// </summary>
    protected virtual void Auto_Normal()
    {
        // Auto mode does nothing while the attack cooldown runs, so a cooling hero neither moves
        // nor retargets.
        if (normal_Interval_Timer < interval)
        {
            //普攻CD中
            return;
        }

        // Keeps a locked target while it exists and is inside identifyRange; a destroyed target
        // compares equal to null and falls through to the search below.
        if (firstAttackTarget != null && Vector3.Distance(firstAttackTarget.position, transform.position) < identifyRange) //距离攻击目标小于识别距离
        {
            targetPoint = new Vector3(firstAttackTarget.position.x, 0, firstAttackTarget.position.z);
            if (IsAttackRange(firstAttackTarget.position)) //是否在攻击范围内
            {
                BeginNormalAttack();
            }
            else
            {
                AutoMovePosition();
            }
        }
        else
        {
            // Takes the nearest enemy in the team list whose status passes IdentityHeroStatus; a
            // candidate is checked only if it is closer than the current pick.
            Transform target = null;
            for (int i = 0; i < GameManager.heroDic[enemyTeam].Count; i++)
            {
                if (target == null || (target != null && (Vector3.Distance(transform.position, GameManager.heroDic[enemyTeam][i].position) < Vector3.Distance(target.position, transform.position))))
                {
                    //判断攻击者类型
                    if (IdentityHeroStatus(GameManager.heroDic[enemyTeam][i].GetComponent<HeroCommon>()))
                    {
                        target = GameManager.heroDic[enemyTeam][i];
                    }
                }
            }
            if (target != null)
            {
                // A target inside identifyRange is locked and acted on next tick; a farther one is
                // only turned toward while the hero stands still.
                if (Vector3.Distance(transform.position, target.position) < identifyRange)
                {
                    firstAttackTarget = target;
                }
                else
                {
                    targetPoint = new Vector3(target.position.x, 0, target.position.z);
                    MoveAnimStop();
                }
            }
        }
    }
    /// <summary>
    /// 玩家命令的自动寻路方式
    /// </summary>
    protected virtual void Active_Move()
    {
        // MoveStart becomes Moving in the same call, so the first step is taken on the same tick.
        if (movingStage == MovingStage.MoveStart)
        {
            MoveStartToMoving();
        }
        if (movingStage == MovingStage.Moving)
        {
            // Arrival means being within 2 units; a jump is never ended by this check, only by its
            // own landing.
            if (!isJump &&Vector3.Distance(targetPoint, transform.position) < 2f)
            {
                // Turns toward the destination before it is set to the hero's own spot.
                MoveAnimStop();
                targetPoint = transform.position;
                movingStage = MovingStage.MoveOver;
                return;
            }
            else
            {
                ActiveMovePosition();
            }

        }
        // MoveOver is reached only on a later tick, because the arrival branch returns.
        if (movingStage == MovingStage.MoveOver)
        {
            MoveOver();
        }
    }

    /// <summary>
    /// 移动方式开始
    /// </summary>
    protected virtual void MoveStartToMoving()
    {
        movingStage = MovingStage.Moving;
    }
    /// <summary>
    /// 施法结束
    /// </summary>
    protected virtual void MoveOver()
    {
        // Control returns to the AI only once any running attack has finished; until then each
        // tick re-enters this check.
        if (!isBegin)
        {

            control = Control.Auto;
        }

    }
    /// <summary>
    /// 终点判定
    /// </summary>
    protected void StopJudgement()
    {
        // Counts the time the hero stays within 0.1 units of the last recorded spot; after more
        // than one second stuck, the order is dropped and the AI resumes with no locked target.
        newVect3 = transform.position;
        if (Vector3.Distance(newVect3, oldVect3) < 0.1f)
        {
            stop_timer += LockStepManager.deltaTime;
            if (stop_timer > 1)
            {
                stop_timer = 0;
                MoveAnimStop();
                firstAttackTarget = null;
                control = Control.Auto;
            }
        }
        else
        {
            oldVect3 = newVect3;
            stop_timer = 0;
        }
    }

    #region 攻击效果

    /// <summary>
    /// 无参数的攻击效果
    /// </summary>
    protected void Attack_Effect()
    {
        // Overloads without a Transform hit firstAttackTarget only if it is still within
        // attackRange when the hit fires.
        if (firstAttackTarget == null || !IsAttackRange(firstAttackTarget.position))
        { return; }
        firstAttackTarget.GetComponent<HeroCommon>().ByEffect(attack);
    }
    /// <summary>
    /// 带一个攻击效果的枚举方式
    /// </summary>
    /// <param name="effect"></param>
    protected void Attack_Effect(AttackEffect effect, float continued)
    {
        if (firstAttackTarget == null || !IsAttackRange(firstAttackTarget.position))
        { return; }
        firstAttackTarget.GetComponent<HeroCommon>().ByEffect(attack, effect, continued);
    }
    /// <summary>
    /// 指定阵营的无参数攻击效果
    /// </summary>
    /// <param name="enemy"></param>
    protected void Attack_Effect(Transform enemy)
    {
        // Overloads taking a Transform skip the range check and only ignore a null target.
        if (enemy == null)
        {
            return;
        }
        enemy.GetComponent<HeroCommon>().ByEffect(attack);
    }
    /// <summary>
    /// 指定阵营的有参数攻击效果
    /// </summary>
    /// <param name="enemy">指定阵营的英雄</param>
    /// <param name="effect">传入的参数</param>
    protected void Attack_Effect(Transform enemy, AttackEffect effect, float continued)
    {
        if (enemy == null)
        {
            return;
        }
        enemy.GetComponent<HeroCommon>().ByEffect(attack, effect, continued);
    }
    /// <summary>
    /// 带位移伤害
    /// </summary>
    /// <param name="effect">需要添加的特效</param>
    /// <param name="continued">持续时间</param>
    /// <param name="repelDirection">位移向量</param>
    protected void Attack_Effect(AttackEffect effect, float continued, Vector3 repelDirection)
    {
        // Uses the locked target but goes through the Transform overload, so no range check
        // applies.
        Attack_Effect(firstAttackTarget, effect, continued, repelDirection);
    }
    protected void Attack_Effect(Transform enemy, AttackEffect effect, float continued, Vector3 repelDirection)
    {
        if (enemy == null)
        {
            return;
        }
        enemy.GetComponent<HeroCommon>().ByEffect(attack, effect, continued, repelDirection);
    }
    
    /// <summary>
    /// 加攻击数值的攻击方式
    /// </summary>
    /// <param name="at"></param>
    /// <param name="effect"></param>
    protected void Attack_Effect(int at, AttackEffect effect, float continued)
    {
        // Like the effect overload above but with a given damage value instead of attack; zero
        // gives the effect with no damage.
        if (firstAttackTarget == null || !IsAttackRange(firstAttackTarget.position))
        { return; }
        firstAttackTarget.GetComponent<HeroCommon>().ByEffect(at, effect, continued);
    }

    /// <summary>
    /// 收到的无参数攻击
    /// </summary>
    /// <param name="at"></param>
    public void ByEffect(int at)
    {
        // Dead heroes ignore further hits.
        if (hp <= 0)
        {
            return;
        }

        //波动量
        if (at > 0)
        {
            // Only positive damage resets the regeneration delay and flashes the health bar.
            restoreTiming = 0;
            if (redSliderUI != null)
            {
                redSliderUI.HpFlashing();
            }
        }

        hp -= at;
        // On death the hero spawns the death effect, reports to GameManager for the win or loss
        // check, marks itself Destroy so later ticks and hits are skipped, and destroys its
        // object.
        if (hp <= 0)
        {
            DeathEffect();

            //判断胜负
            GameManager.Instance.WinningAndLosingJudge(transform, selfTeam);
            status = HeroStatus.Destroy;
            Destroy(this.gameObject);
        }
    }
    /// <summary>
    /// 收到的带效果的攻击
    /// </summary>
    /// <param name="at"></param>
    /// <param name="effect"></param>
    public void ByEffect(int at, AttackEffect effect, float continued)
    {
        // Damage is applied before the effect is added.
        ByEffect(at);
        AdditionalStatus(effect, continued);

    }
    /// <summary>
    /// 死亡特效
    /// </summary>
    void DeathEffect()
    {
        GameObject deathEffect = Instantiate(Resources.Load("Hero/DeathEffect") as GameObject);
        // Placed at the hero's ground position raised to y = 2.5, and removed after 2 seconds.
        deathEffect.transform.position = new Vector3(transform.position.x, 2.5f, transform.position.z);
        Destroy(deathEffect, 2f);
    }
    /// <summary>
    /// 收到带位移的Effect
    /// </summary>
    /// <param name="at"></param>
    /// <param name="effect"></param>
    /// <param name="repelDirection"></param>
    public void ByEffect(int at, AttackEffect effect, float continued, Vector3 repelDirection)
    {
        ByEffect(at);
        AdditionalStatus(effect, continued, repelDirection);
    }
    /// <summary>
    /// 位移显示
    /// </summary>
    /// <param name="repelDirection"></param>
    public void Repel_Show(Vector3 repelDirection)
    {
        // Pushes directly through the CharacterController rather than through interpolation: a
        // unit direction with deltaTime 0.1 moves 5 units per call. It runs once on the hit and
        // again each tick while the repel lasts.
        cController.Move(repelDirection * 50 * LockStepManager.deltaTime);
    }

    #endregion
    /// <summary>
    /// 1秒恢复机制
    /// </summary>
    void RestoreBloodVolume()
    {
        // Once a second has passed without positive damage, each tick adds backToVolumeEverySecond
        // × deltaTime truncated to int, capped at hpTotal: 100 × 0.1 adds 10.
        restoreTiming += LockStepManager.deltaTime;
        if (restoreTiming > 1)
        {
            hp += (int)(backToVolumeEverySecond * LockStepManager.deltaTime);
            hp = Mathf.Min(hp, hpTotal);
        }
    }
    /// <summary>
    /// 添加状态机
    /// </summary>
    /// <param name="effect"></param>
    /// <param name="continued"></param>
    void AdditionalStatus(AttackEffect effect, float continued)
    {
        // Any effect other than None cancels the running attack, marks the hero Controlled and
        // records a timed entry; the kind of effect decides the visual.
        if (effect != AttackEffect.None)
        {
            isBegin = false;
            status = HeroStatus.Controlled;

            if (effect == AttackEffect.Frost)
            {
                anim.speed = 0;
                effectNumber = 1;
                // Frost fills the reserved last material slot and assigns the whole array back to
                // the renderer so the extra material shows.
                materials[materials.Length - 1] = frostMaterial;
                GetComponentInChildren<SkinnedMeshRenderer>().materials = materials;
            }
            else if (effect == AttackEffect.Dizziness)
            {
                anim.Play("Idle");
                anim.speed = 0;
                dizzinessEffect.SetActive(true);
            }
            else if (effect == AttackEffect.UnableAction)
            {
                anim.speed = 0;
            }
            
            AttackBreak();
            statusSkills.Add(new StatusSkill { effectName = effect, continued = continued });
        }
    }
    /// <summary>
    /// 添加位移，硬直的code
    /// </summary>
    /// <param name="effect"></param>
    /// <param name="continued"></param>
    /// <param name="repelDirection"></param>
    void AdditionalStatus(AttackEffect effect, float continued, Vector3 repelDirection)
    {
        // Only Repel is handled here: it breaks the attack, pushes once at once and records an
        // entry that keeps pushing each tick; it does not set Controlled.
        if (effect == AttackEffect.Repel)
        {
            AttackBreak();
            Repel_Show(repelDirection);
            statusSkills.Add(new StatusSkill { effectName = effect, continued = continued, repelDirection = repelDirection });
        }
    }
    /// <summary>
    /// 状态机的判断
    /// </summary>
    void StatusJudgment()
    {
        // Ages every effect by one tick; expired ones undo their visuals and are removed, and i--
        // keeps the next entry from being skipped.
        if (statusSkills.Count == 0)
        {
            return;
        }
        bool allExpired = true;
        for (int i = 0; i < statusSkills.Count; i++)
        {
            statusSkills[i].timer += LockStepManager.deltaTime;
            if (statusSkills[i].timer >= statusSkills[i].continued)
            {
                //一态完成
                if (statusSkills[i].effectName == AttackEffect.Frost)
                {
                    anim.Play("Idle");
                    anim.speed = 1;
                    // The frost slot is cleared only if it still holds the frost material, but
                    // expiring one of two stacked freezes still clears the shared slot and resets
                    // animation speed. The renderer gets the materials without the empty slot.
                    if (materials[materials.Length - 1] == frostMaterial)
                    {
                        materials[materials.Length - 1] = null;
                    }
                    GetComponentInChildren<SkinnedMeshRenderer>().materials = System.Array.FindAll(materials, m => m != null);
                }
                else if (statusSkills[i].effectName == AttackEffect.Dizziness)
                {
                    anim.speed = 1;
                    dizzinessEffect.SetActive(false);
                }
                else if(statusSkills[i].effectName == AttackEffect.UnableAction)
                {
                    anim.Play("Idle");
                    anim.speed = 1;
                }
                statusSkills.RemoveAt(i);
                i--;
            }
            else
            {
                // Live effects reapply their state each tick, so when one of two stacked effects
                // expires first, the other freezes the animation again on this pass or the next.
                if (statusSkills[i].effectName == AttackEffect.Repel)
                {
                    Repel_Show(statusSkills[i].repelDirection);
                }
                else if (statusSkills[i].effectName == AttackEffect.Frost || statusSkills[i].effectName == AttackEffect.UnableAction)
                {
                    anim.speed = 0;
                }
                else if (statusSkills[i].effectName == AttackEffect.Dizziness)
                {
                    anim.speed = 0;
                    dizzinessEffect.SetActive(true);
                }
                allExpired = false;
            }
        }
        // Status returns to None only when every entry has expired in this pass.
        if (allExpired)
        {
            status = HeroStatus.None;
        }
    }

    protected virtual void MoveAnimStop()
    {
        // Turns toward targetPoint gradually through the private LookAt and sets the Move
        // animation state to idle.
        LookAt(targetPoint);
        anim.SetInteger("Move", 0);
    }

    #region 重载方法的实现们

    /// <summary>
    /// 战斗怪物脚本
    /// </summary>
    public virtual void Notice() { }

    #endregion
    #region 脚本生周期代码

    /// <summary>
    /// Unsubscribes from the lockstep events subscribed in Awake, so a destroyed hero gets no more
    /// calls.
    /// </summary>
    void OnDestroy()
    {
        LockStepManager.eventUpdate -= EventUpdate;
        LockStepManager.InterpolationUpdate -= InterpolationUpdate;
    }

    /// <summary>
    /// 插值的位置量
    /// </summary>
    protected Vector3 nextPosition;
    protected Vector3 currentPosition;
    /// <summary>
    /// Plans a step without showing it: the CharacterController move applies collisions, the
    /// resulting position is rounded into nextPosition, and the transform goes back to
    /// currentPosition for InterpolationUpdate to blend.
    /// </summary>
    protected virtual void MoveLerp(Vector3 forward)
    {
        currentPosition = transform.position;
        cController.Move(forward);
        // Rounds each axis to three decimals through the f3 format, so 1.23456 becomes 1.235.
        nextPosition = new Vector3(float.Parse(transform.position.x.ToString("f3")), float.Parse(transform.position.y.ToString("f3")), float.Parse(transform.position.z.ToString("f3")));
        vector_interpolation = true;
        transform.position = currentPosition;
    }
    protected bool IsAttackRange(Vector3 targetPoint)
    {
        return (Vector3.Distance(transform.position, targetPoint) < attackRange);
    }
    /// <summary>
    /// 判断敌人类别，符合条件的攻击
    /// </summary>
    /// <param name="h"></param>
    protected bool IdentityHeroStatus(HeroCommon h)
    {
        // Only None and Controlled heroes are valid targets; any other status, such as NoIdentify
        // during a jump, is skipped.
        if (h.status == HeroStatus.None || h.status == HeroStatus.Controlled)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 单位朝目标
    /// </summary>
    /// <param name="point">目标</param>
    /// <returns>target rotation</returns>
    Quaternion currentQuaternion;
    Quaternion nextQuaternion;
    bool quaternion_interpolation;
    /// <summary>
    /// Returns true when the euler angles are already within about one unit of the target rotation.
    /// Otherwise it stores a turn of deltaTime × 10 of the remaining rotation as nextQuaternion, so
    /// a deltaTime of 0.05 covers half the remaining angle per tick.
    /// </summary>
    private bool LookAt(Vector3 point)
    {
        Quaternion temp = Quaternion.LookRotation(point - transform.position);
        if (Vector3.Distance(transform.eulerAngles, temp.eulerAngles) < 1f)
        {
            return true;
        }
        else
        {
            currentQuaternion = transform.rotation;
            transform.rotation = Quaternion.Lerp(transform.rotation, temp, LockStepManager.deltaTime * 10);
            nextQuaternion = transform.rotation;
            transform.rotation = currentQuaternion;  //此处为了插值显示，回滚数据
            quaternion_interpolation = true;
            return false;
        }
    }
    #endregion

    /// <summary>
    /// Time since JumpStart; the arc begins once it reaches 0.12 s.
    /// </summary>
    float jumpTimer;   //跳跃计时器
    /// <summary>
    /// Height added to the arc's control point; the arc's peak reaches half of it.
    /// </summary>
    [ConditionalHideAttribute("activeMoveWay", true, MoveWay.Jump)]
    public float jumpG;

    int jumpState;         //跳跃状态

    //二阶贝塞尔参数
    Vector3 p0;
    Vector3 p1;
    Vector3 p2;
    float jumpTime;
    /// <summary>
    /// Seconds the arc takes from start to the landing point.
    /// </summary>
    [ConditionalHideAttribute("activeMoveWay", true, MoveWay.Jump)]
    public float jumpTotalTime = 1f;
    /// <summary>
    /// Previous tick's position; seeing it again means the jump was blocked.
    /// </summary>
    Vector3 lastPoint;
    /// <summary>
    /// 开始跳跃
    /// </summary>
    void JumpStart()
    {
        // Starts a quadratic Bézier jump from here to targetPoint, with the control point at the
        // midpoint raised by jumpG.
        jumpTimer = 0;

        anim.SetInteger("Move", 2);
        isJump = true;
        jumpTime = 0;
        p0 = transform.position;
        // From (0,0,0) to (10,0,0) with jumpG 8, p1 is (5,8,0), and at t = 0.5 the weights 0.25,
        // 0.5 and 0.25 give (5,4,0).
        p1 = (Vector3.Distance(transform.position, targetPoint)/2 * (targetPoint - transform.position).normalized )    + transform.position + new Vector3(0, jumpG, 0);
        p2 = targetPoint;
        transform.LookAt(targetPoint);
        // A position the hero never reaches, so the first JumpUpdate does not treat it as blocked.
        lastPoint = new Vector3(-1, -1, -1);
    }

    void JumpUpdate()
    {
        // If the hero has not moved since the last tick, a new arc at half height is planned from
        // here to a ground point 5 units ahead, and its time restarts.
        if (lastPoint == transform.position)
        {
            p0 = transform.position;
            p2 = new Vector3 (transform.position.x,0,transform.position.z) + transform.forward * 5;
            p1 = (Vector3.Distance(p0, p2) / 2 * (p2 - p0).normalized) + p0 + new Vector3(0, jumpG/2, 0);
            jumpTime = 0;
        }

        lastPoint = transform.position;

        jumpTime += LockStepManager.deltaTime;

        // t is clamped, so after jumpTotalTime the curve stays at p2.
        float t = jumpTime / jumpTotalTime;
        t = Mathf.Clamp(t, 0.0f, 1.0f);
        float t0 = (1 - t) * (1 - t);
        float t1 = 2 * t * (1 - t);
        float t2 = t * t;

        // The displacement from the current spot to the curve point goes to MoveLerp, so
        // collisions can cut it short.
        Vector3 temp = p0 * t0 + p1 * t1 + p2 * t2 - transform.position;
        MoveLerp(temp);
        // Landing is when the planned position reaches y ≤ 0: it is snapped to the ground and made
        // the move target so Active_Move sees arrival, and status and animation are reset.
        if (nextPosition.y <= 0)
        {
            status = HeroStatus.None;
            nextPosition = new Vector3(nextPosition.x, 0, nextPosition.z);
            targetPoint = nextPosition;
            anim.SetInteger("Move" , 3);
            isJump = false;
            return;
        }
    }
}
