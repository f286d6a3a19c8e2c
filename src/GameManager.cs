/*
 * Scene-wide battle state: a static Instance, heroDic holding each team's live hero transforms,
 * and the controller list. Awake starts the background music and creates the line prefab. The
 * camera is placed per team, and win or loss is decided when a team's list empties.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using KBEngine; 

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so callers from Start onward can reach it.
    /// </summary>
    public static GameManager Instance;
    public Transform canvas;
    public GameObject line;
    /// <summary>
    /// 存储两队英雄
    /// </summary>
    public static Dictionary<Team, List<Transform>> heroDic = new Dictionary<Team, List<Transform>>();
    /// <summary>
    /// 控制器的储存
    /// </summary>
    public static List<Controller> controllers = new List<Controller>();

    /// <summary>
    /// 本地队伍
    /// </summary>
    [HideInInspector]
    public Team localTeam;
    /// <summary>
    /// 远程队伍
    /// </summary>
    [HideInInspector]
    public Team remoteTeam;
    AudioSource _audio ;
    void Awake()
    {
        Instance = this;
        _audio = GetComponent<AudioSource>();
        _audio.clip = AudioClipManager.Instance.gameBackGroundClip;
        // mute follows musicSwitch directly.
        _audio.mute = AudioClipManager.Instance.musicSwitch;
        _audio.Play();
        Instantiate(line);
    }

    public void cameraPosition(Team team)
    {
        // The two views mirror each other: blue sits at z = +54 turned 180 degrees, red at z = -54
        // facing forward, and both are 84 high and pitched 59 degrees.
        if (team == Team.BlueTeam)
        {
            Camera.main.transform.position = new Vector3(0f, 84, 54f);
            Camera.main.transform.localEulerAngles = new Vector3(59f, 180f, 0f);
        }
        else
        {
            Camera.main.transform.position = new Vector3(0f, 84, -54f);
            Camera.main.transform.localEulerAngles = new Vector3(59f, 0f, 0f);
        }
    }

    void OnDestroy()
    {
        // Clearing the static heroDic also allows InitPositon's Add to succeed again in the next
        // battle.
        heroDic.Clear();
        controllers.Clear();
    }

    public void WinningAndLosingJudge(Transform hero,Team t)
    {
        heroDic[t].Remove(hero);
        //播放结束动画
        if (heroDic[t].Count <= 0)
        {
            // Passes true when the team that ran out of heroes is not the local team.
            BattleCanvasController.instance.VictoryOrDefeat(t != localTeam);
        }
    }
}
