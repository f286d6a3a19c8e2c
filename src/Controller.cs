/*
 * Turns the local player's touches into rays, sends them out as lockstep actions, and applies rays
 * received back to select and command this team's heroes. Update runs only on the local
 * controller: each new press (a rising edge of isButton) serializes origin and direction through
 * LockStepManager.AddAction. RecieveInput decodes such a string back into the same fields, and
 * RayDetection then either picks the nearest own hero or sends the selected hero to a ground
 * point. GenerateHero spawns heroes at the team's spawn children and runs InitPositon first to set
 * layers, teams and the shared heroDic list that RayDetection searches.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;


public class Controller : MonoBehaviour
{

    /// <summary>
    /// 英雄命令体
    /// </summary>
    [HideInInspector]
    public HeroCommon heroCommand;
    /// <summary>
    /// 队伍
    /// </summary>
    [HideInInspector]
    public Team team;
    /// <summary>
    /// 操作编号
    /// </summary>
    [HideInInspector]
    public int index;
    Camera _camera;
    string[] controlAmount;
    AudioSource _audio;

    /// <summary>
    /// 判断是否为本地玩家
    /// </summary>
    [HideInInspector]
    public bool isLocal;

    int layer;
    int enemyLayer;
    LayerMask planeLayer;
    Team enemyTeam;
    Transform legionPoint;


    /// <summary>
    /// World-space distance on the ground within which a click can select a hero; see the search in
    /// RayDetection.
    /// </summary>
    public float clickRadius = 0.5f;
    //点击操作用
    Vector3 origin, direction;
    /// <summary>
    /// isButton is true on frames that have a press to report, isMoving marks a drag in progress,
    /// and lastButtonDown holds the previous frame's isButton for edge detection.
    /// </summary>
    bool isButton, isMoving, lastButtonDown;

    void Awake()
    {
        // Stored as a bit mask rather than a layer index, because Physics.Raycast takes a mask.
        planeLayer = 1 << LayerMask.NameToLayer("Plane");
        _camera = Camera.main;
        _audio = GetComponent<AudioSource>();
        _audio.mute = AudioClipManager.Instance.soundSwitch;
    }

    //生成英雄
    public void GenerateHero(int number,int heroId)
    {
        AudioClipManager.Play(AudioClipManager.Instance.heroSelectClip);
        // The first spawn for this controller sets up its team data lazily, so team and isLocal
        // must already be assigned.
        if (legionPoint == null)
        {
            InitPositon();
        }

        HeroAssignment(number, heroId);
    }

    //英雄分配
    void HeroAssignment(int number,int heroId)
    {
        // number picks the spawn child of the team root, so it must be below that root's child
        // count; heroId indexes HeroTotal's prefab array.
        Transform tf = legionPoint.GetChild(number);
        GameObject obj = Instantiate(HeroTotal.instance.heros[heroId], tf.position, tf.rotation);
        obj.GetComponent<HeroCommon>().Initialization(this.transform, layer, isLocal, enemyLayer, team, enemyTeam,heroId);
    }

    //初始化
    public void InitPositon()
    {
        if (isLocal)
        {
            GameManager.Instance.localTeam = team;
        }
        else
        {
            GameManager.Instance.remoteTeam = team;
        }
        if (team == Team.RedTeam)
        {
            legionPoint = GameObject.Find("RedTeam").transform;
            layer = LayerMask.NameToLayer("RedTeam");
            enemyLayer = LayerMask.NameToLayer("BlueTeam");
            // The remaining-hero count starts at the number of spawn points, not at the number of
            // heroes spawned so far.
            CombatData.redRemiainingNumber = legionPoint.childCount;
        }
        else
        {
            legionPoint = GameObject.Find("BlueTeam").transform;
            layer = LayerMask.NameToLayer("BlueTeam");
            enemyLayer = LayerMask.NameToLayer("RedTeam");
            CombatData.blueRemiainingNumber = legionPoint.childCount;
        }

        // Dictionary.Add throws on a duplicate key, so this can run once per team until
        // GameManager.OnDestroy clears heroDic.
        GameManager.heroDic.Add(team, new List<Transform>());

        enemyTeam = team == Team.BlueTeam ? Team.RedTeam : Team.BlueTeam;
    }

    void Start()
    {
        if (isLocal)
        {
            GameManager.Instance.cameraPosition(team);
        }
    }


    //触控操作
    void TouchControl()
    {
        if (Input.touches.Length >= 1)
        {
            // Cleared on every touch frame, so only the Began frame and the end of a drag raise a
            // press.
            isButton = false;
            if (Input.touches[0].phase == TouchPhase.Began)
            {
                Ray ray = _camera.ScreenPointToRay(Input.touches[0].position);
                origin = ray.origin;
                direction = ray.direction;
                isButton = true;
            }
            else if (Input.touches[0].phase == TouchPhase.Moved)
            {
                isMoving = true;
                if (heroCommand != null)
                {
                    Ray ray = _camera.ScreenPointToRay(Input.touches[0].position);
                    RaycastHit raycastHit;
                    if (Physics.Raycast(ray, out raycastHit, 150, planeLayer))
                    {
                        origin = ray.origin;
                        direction = ray.direction;
                        Indicator.instance.gameObject.SetActive(true);
                        // The indicator runs from the selected hero to the flattened ground point,
                        // and its circle is sized by the hero's identifyRange.
                        Indicator.instance.LineLook(heroCommand.transform.position, new Vector3(raycastHit.point.x, 0, raycastHit.point.z), heroCommand.identifyRange);
                    }
                }
            }
            else if (Input.touches[0].phase == TouchPhase.Ended && isMoving)
            {
                // Trace of a drag: Began sends the start ray, which selects a hero; Moved frames
                // send nothing; Ended sends the end ray, which commands it. A tap with no movement
                // sends only the Began ray.
                isButton = true;
                Ray ray = _camera.ScreenPointToRay(Input.touches[0].position);
                // If the release point misses the plane, the ray from the last Moved frame is
                // kept.
                if (Physics.Raycast(ray, 150, planeLayer))
                {
                    origin = ray.origin;
                    direction = ray.direction;
                }
                isMoving = false;
                Indicator.instance.gameObject.SetActive(false);
            }
        }
    }

    //鼠标输入操作
    void MouseControl()
    {
        // Assignment inside the condition: isButton is true on every frame the button is held.
        if (isButton = Input.GetMouseButton(0))
        {
            Ray ray = _camera.ScreenPointToRay(Input.mousePosition);
            origin = ray.origin;
            direction = ray.direction;
        }
    }

    void Update()
    {
        if (!isLocal)
            return;
        //操作检测2
       
        isButton = false;    //每帧开始检测判断是否有点击

        #region 操作分配
        TouchControl();
        #endregion

        // Only the rising edge is sent, so a press held over several frames becomes one action.
        if (!lastButtonDown && isButton)
        {
            LockStepManager.Instance.AddAction(Tools.ToString(origin, direction));
        }

        lastButtonDown = isButton;
    }

    public void RecieveInput(string str)
    {
        // Index 0 is the origin and index 1 the direction, matching the argument order given to
        // Tools.ToString in Update.
        Vector3[] vector3s = Tools.ToVectors(str);
        origin = vector3s[0];
        direction = vector3s[1];
        RayDetection();
    }

    /// <summary>
    /// 射线检测
    /// </summary>
    void RayDetection()
    {
        RaycastHit raycastHit;
        //射线命中平面
        if (Physics.Raycast(origin, direction, out raycastHit, 150, planeLayer) && (raycastHit.transform.tag == "Plane"))
        {
            // The height is dropped so that distances to heroes are measured on the ground.
            Vector3 point = new Vector3(raycastHit.point.x, 0, raycastHit.point.z);

            //如果有英雄则给英雄发送命令
            if (heroCommand != null && heroCommand.gameObject != null)
            {
                heroCommand.ControlCommands(point);
                // Clearing the selection means the next click selects again instead of issuing a
                // second command.
                heroCommand = null;
                if (isLocal)
                {
                    ClickGroundEffect(point);
                }
            }
            else//没英雄就询问点击附近是否有英雄
            {
                Transform _hero = null;
                // The result is the nearest hero within clickRadius. Example with clickRadius 0.5:
                // heroes at 0.4 and 0.2 give the one at 0.2; a single hero at 0.8 gives none. A
                // later hero replaces the candidate only if it is closer, and so also within the
                // radius.
                for (int i = 0; i < GameManager.heroDic[team].Count; i++)
                {
                    if (_hero == null && Vector3.Distance(GameManager.heroDic[team][i].position, point) <= clickRadius)
                    {
                        _hero = GameManager.heroDic[team][i];
                    }
                    else if (_hero != null && Vector3.Distance(GameManager.heroDic[team][i].position, point) < Vector3.Distance(_hero.position, point))
                    {
                        _hero = GameManager.heroDic[team][i];
                    }
                }

                if (_hero == null)
                {
                    return;
                }

                //赋值
                heroCommand = _hero.GetComponent<HeroCommon>();
                // The selection itself is set on every controller that runs this input; only the
                // highlight and the sound are local.
                if (isLocal)
                {
                    heroCommand.SelectedState();
                    _audio.clip = AudioClipManager.Instance.downClip;
                    _audio.Play();
                }

            }
        }
    }

    /// <summary>
    /// A pool of ground-click markers: usingSprite holds markers still fading, idleSprite holds
    /// markers ready for reuse.
    /// </summary>
    List<GameObject> usingSprite = new List<GameObject>();
    List<GameObject> idleSprite = new List<GameObject>();
    public GameObject other_Click;
    private void ClickGroundEffect(Vector3 point)
    {
        if (idleSprite.Count == 0)
        {
            // The X rotation of 90 degrees lays the sprite flat on the ground.
            GameObject temp = Instantiate(other_Click, point, Quaternion.Euler(90, 0, 0));
            // DOTween fades the marker to transparent white over 3 seconds, then moves it back to
            // the idle list.
            temp.GetComponent<SpriteRenderer>().DOColor(new Color(1, 1, 1, 0), 3).OnComplete(delegate
            {
                idleSprite.Add(temp);
                usingSprite.Remove(temp);
            });
            usingSprite.Add(temp);
        }
        else
        {
            GameObject temp = idleSprite[0];
            idleSprite.Remove(temp);
            usingSprite.Add(temp);
            temp.transform.position = point;
            // A reused marker has faded to alpha 0, so it is made opaque again before the new fade
            // starts.
            temp.GetComponent<SpriteRenderer>().color = new Color(1,1,1,1);
            temp.GetComponent<SpriteRenderer>().DOColor(new Color(1, 1, 1, 0), 3).OnComplete(delegate
            {
                idleSprite.Add(temp);
                usingSprite.Remove(temp);
            });
        }
    }
}
