/*
 * Missile that flies a quadratic Bézier arc from its spawn point to point, raised by g at the
 * midpoint. When it gets low enough it damages enemy heroes near point. Initialize plans the arc,
 * each MoveTrigger call advances it, and RangeAttack carries out the explosion.
 */
using UnityEngine;

public class yuhangdaodanyuan_daodan : Arms {

    Vector3 p0;         //起点
    Vector3 p1;  //拐点
    Vector3 p2;        //目标点

    float time;
    [Tooltip("爆炸")]
    public ParticleSystem particle;

    /// <summary>
    /// Target point; it must be set before Initialize, which builds the arc from it.
    /// </summary>
    [HideInInspector]
    public Vector3 point;     //爆炸点

    [HideInInspector]
    public float damageRange;    //伤害范围

    [Tooltip("爆炸音")]
    public AudioClip exploseClip;       //爆炸音效

    public GameObject yanwei;
    AudioSource _audio;
    int stateNumber;
    public float g = 20f;
    public float totalTime = 1f;

    /// <summary>
    /// 航海投弹手抛出的导弹
    /// </summary>
    /// <param name="heroCommon"></param>
    /// <param name="enemyTeam"></param>
    /// <param name="at"></param>
    /// <param name="atDistance"></param>
    public override void Initialize(HeroCommon heroCommon, Team enemyTeam, int at, float atDistance)
    {
        base.Initialize(heroCommon, enemyTeam, at, atDistance);
        _audio = GetComponent<AudioSource>();
        // Mute follows soundSwitch directly.
        _audio.mute = AudioClipManager.Instance.soundSwitch;

        stateNumber = 0;

        //初始化
        p0 = transform.position;
        // Control point at the midpoint raised by g: from (0,0,0) to (20,0,0) with g 20 it is
        // (10,20,0), and the arc peaks at height 10.
        p1 = (Vector3.Distance(transform.position, point) / 2 * (point - transform.position).normalized) + transform.position + new Vector3(0, g, 0);
        p2 = point;
        transform.LookAt(point);
    }

    protected override void MoveTrigger()
    {
        // At or below height 2 the missile explodes instead of advancing.
        if (transform.position.y <= 2)
        {
            RangeAttack();
            particle.Play();
        }
        else {
            time += LockStepManager.deltaTime;

            float t = time / totalTime;
            t = Mathf.Clamp(t, 0.0f, 1.0f);
            float t0 = (1 - t) * (1 - t);
            float t1 = 2 * t * (1 - t);
            float t2 = t * t;

            // Computes the next curve point, faces along it, and rolls the transform back so
            // interpolation shows the move.
            currentPosition = transform.position;
            Vector3 temp = p0 * t0 + p1 * t1 + p2 * t2;
            transform.LookAt(temp);
            transform.position = temp;
            nextPosition = transform.position;
            interpolation = true;
            transform.position = currentPosition;
        }

    }

    void RangeAttack()
    {
        Destroy(yanwei);
        _audio.clip = exploseClip;
        _audio.Play();
        for (int i = 0; i < GameManager.heroDic[enemyTeam].Count; i++)
        {
            // Distance is measured from point, not from the missile's actual position, and a hero
            // exactly at damageRange is still hit.
            if (Vector3.Distance(point, GameManager.heroDic[enemyTeam][i].position) <= damageRange)
            {
                Attack_Effect(GameManager.heroDic[enemyTeam][i]);
            }
        }
        // Hides the missile and keeps the object two more seconds while the explosion sound and
        // particle play.
        gameObject.GetComponent<Renderer>().enabled = false;
        isDestroy = true;
        Destroy(gameObject, 2f);
    }
}
