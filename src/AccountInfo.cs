using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Static session state shared across scenes. id stays null until OnAvatarInfo, and heros stays
/// null until onHeros arrives. The order of ids matches the Team of each spawned controller: slot 0
/// is team 0.
/// </summary>
public class AccountInfo
{
    /// <summary>
    /// 用玩家账户
    /// </summary>
    public static string id = null;
    /// <summary>
    /// 用户名
    /// </summary>
    public static string name;
    /// <summary>
    /// 用户等级
    /// </summary>
    public static uint level;
    /// <summary>
    /// 用户当前连胜
    /// </summary>
    public static byte winningStreak;
    /// <summary>
    /// 用户当前金币
    /// </summary>
    public static uint coins;
    /// <summary>
    /// 用户当前宝石
    /// </summary>
    public static uint gem;
    /// <summary>
    /// 胜利场数
    /// </summary>
    public static uint wins;
    /// <summary>
    /// 完成局数
    /// </summary>
    public static uint completeWins;
    /// <summary>
    /// 最高连胜
    /// </summary>
    public static ushort highestWinningStreak;
    /// <summary>
    /// 当前连胜
    /// </summary>
    public static ushort currentWinningStreak;
    /// <summary>
    /// 屏数
    /// </summary>
    public static uint totalScreen;
    /// <summary>
    /// 军团
    /// </summary>
    public static Dictionary<string, object> legion;
    /// <summary>
    /// 英雄列表
    /// </summary>
    public static List<object> heros;
    /// <summary>
    /// 手机号
    /// </summary>
    public static string phoneNumber;
    /// <summary>
    /// 是否是新手
    /// </summary>
    public static bool guide;
    /// <summary>
    /// 玩家战斗中的ids
    /// </summary>
    public static int[] ids;
    /// <summary>
    /// 敌方玩家信息
    /// </summary>
    public static Dictionary<string, object> enemyInfo;
    /// <summary>
    /// 敌方玩家军团
    /// </summary>
    public static Dictionary<string, object> enemyLegion;
    /// <summary>
    /// 战斗的状态  0关闭 1开启
    /// </summary>
    public static int status;
    /// <summary>
    /// 身体
    /// </summary>
    public static string body;
    /// <summary>
    /// 头部
    /// </summary>
    public static string head;
}
