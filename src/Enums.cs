/// <summary>
/// 队伍 slot i of AccountInfo.ids is team i.
/// </summary>
public enum Team
{
    RedTeam,
    BlueTeam
}

/// <summary>
/// 英雄状态 only None and Controlled can be targeted.
/// </summary>
public enum HeroStatus
{
    None,
    Controlled,
    NoIdentify,
    Destroy
}

/// <summary>
/// 攻击效果
/// </summary>
public enum AttackEffect
{
    None,
    Frost,
    Dizziness,
    UnableAction,
    Repel
}

/// <summary>
/// 操控方式 heroes start on their own AI.
/// </summary>
public enum Control
{
    Auto,
    Move
}

/// <summary>
/// 新手引导步骤 kept in PlayerPrefs as int.
/// </summary>
public enum Guide
{
    None,
    TrainingCourse,
    Hero,
    Glod,
    Store
}

/// <summary>
/// 移动阶段
/// </summary>
public enum MovingStage
{
    MoveStart,
    Moving,
    MoveOver
}

/// <summary>
/// 主动移动方式
/// </summary>
public enum MoveWay
{
    Mobile,
    Jump,
    Teleport
}

/// <summary>
/// 英雄类型 the healer is not fought.
/// </summary>
public enum HeroType
{
    FightingHero,
    AuxiliaryHero
}

/// <summary>
/// 房间类型
/// </summary>
public enum RoomType
{
    Tutorial,
    Segment,
    Leisure
}

/// <summary>
/// 拖拽的类型
/// </summary>
public enum DragType
{
    None
}
