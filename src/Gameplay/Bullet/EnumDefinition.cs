using Obfuz;

namespace Gameplay.Bullet
{
/// <summary>
/// 弹药打击类型
/// </summary>
public enum EBulletHitType
{
    /// <summary>
    /// 正常打击
    /// </summary>
    Normal = 0,
    /// <summary>
    /// 未命中
    /// </summary>
    Miss,
    /// <summary>
    /// 暴击
    /// </summary>
    Critical,
    /// <summary>
    /// 完全未命中 
    /// </summary>
    Ignore,
    /// <summary>
    /// 扫射类型
    /// </summary>
    SwipeHit,
    /// <summary>
    /// 低档位
    /// </summary>
    LowPowerLevel,
}

/// <summary>
/// 弹药状态 
/// </summary>
public static class EBulletState
{
    /// <summary>
    /// Bullet states are int constants rather than an enum, so any int compares against them and
    /// new values must not reuse these numbers.
    /// </summary>
    public const int None = 0;
	/// <summary>
	/// 等待就绪
	/// </summary>
	public const int WaitReady = 1;
	/// <summary>
	/// 销毁
	/// </summary>
	public const int Destroy = 2;
	/// <summary>
	/// 锁定位置飞行
	/// </summary>
	public const int LockPosFly = 3;
	/// <summary>
	/// 锁定位置爆炸
	/// </summary>
	public const int PosBoom = 4;
	/// <summary>
	/// 锁定单位飞行
	/// </summary>
	public const int UnitLockFly = 5;
	/// <summary>
	/// 伤害单位
	/// </summary>
	public const int DamageUnit = 6;
}
}

namespace Gameplay.Buff
{
/// <summary>
/// Buff叠加类型
/// </summary>
public static class EBuffRepeatType
{
    /// <summary>
    /// 没得叠加
    /// </summary>
    public const int None = 0;
    /// <summary>
    /// 替换 
    /// </summary>
    public const int Replace = 1;
    /// <summary>
    /// 重置时长
    /// </summary>
    public const int RefreshTime = 2;
    /// <summary>
    /// 合并
    /// </summary>
    public const int Merge = 3;
}
}

/// <summary>
/// 游玩模式
/// </summary>
public enum TeamMode
{
	/// <summary>
	/// 普通
	/// </summary>
	Normal = 0,
	/// <summary>
	/// 军团战
	/// </summary>
	Legion = 1,
	/// <summary>
	/// 调度任务
	/// </summary>
	Dispatch = 2,
	/// <summary>
	/// pvp防守
	/// </summary>
	PVPDefend = 3,
	/// <summary>
	/// 队伍编辑使用的虚拟关卡
	/// </summary>
	Virtual = 4,
}

/// <summary>
/// 军团战动态识别类型
/// </summary>
public enum E_LegionBattleNotice
{
	/// <summary>
	/// Values after None are implicit and follow declaration order, so inserting a member shifts
	/// every later number.
	/// </summary>
	None = 0,
	Wait,
	Def,
	Atk,
	Back,
	BaseChange,
	ContinuousDef,
}

/// <summary>
/// Lua动态识别通用类型
/// </summary>
public enum E_LocalizePrefix
{
    /// <summary>
    /// 阵营
    /// </summary>
    army,
    /// <summary>
    /// 党派
    /// </summary>
    faction,
    /// <summary>
    /// 技能名字
    /// </summary>
    PlayerSkill,
    /// <summary>
    /// 技能描述
    /// </summary>
    PlayerSkillDesc,
    /// <summary>
    /// 技能类型
    /// </summary>
    PlayerSkillType,
    /// <summary>
    /// 抽卡概率宣告
    /// </summary>
    Gacha_CharacterProbability,
    /// <summary>
    /// 抽卡规则
    /// </summary>
    Gacha_Rules,
    /// <summary>
    /// 教学指引文本
    /// </summary>
    Guide,
    /// <summary>
    /// 操作结果
    /// </summary>
    OpResult,
    /// <summary>
    /// 主动技能名称
    /// </summary>
    skill,
    /// <summary>
    /// 主动技能描述
    /// </summary>
    skill_desc,
    /// <summary>
    /// 被动技能名称 
    /// </summary>
    PassiveSkill,
    /// <summary>
    /// 被动技能描述
    /// </summary>
    PassiveSkillDesc,
    /// <summary>
    /// 剧情对话
    /// </summary>
    Dialogue,
    /// <summary>
    /// 武器名称
    /// </summary>
    weapon,
    /// <summary>
    /// 建造武器名称
    /// </summary>
    BuildWeapon,
    /// <summary>
    /// 建造名称
    /// </summary>
    FightBuild_Name,
    /// <summary>
    /// 英雄册名称
    /// </summary>
    AlbumName,
    /// <summary>
    /// 章名称
    /// </summary>
    ChapterName,
    /// <summary>
    /// 英文章名号
    /// </summary>
    EnChapterName,
    /// <summary>
    /// 章简介
    /// </summary>
    ChapterDesc,
    /// <summary>
    /// 章号
    /// </summary>
    ChapterNumber,
    /// <summary>
    /// 关卡名称
    /// </summary>
    LevelName,
    /// <summary>
    /// 关卡简介
    /// </summary>
    LevelDesc,
    /// <summary>
    /// 周名称
    /// </summary>
    WeeklyDesc,
    /// <summary>
    /// 关卡号
    /// </summary>
    LevelNumber,
    /// <summary>
    /// 指挥官
    /// </summary>
    npc_name,

    /// <summary>
    /// 车
    /// </summary>
    battery_name,
    /// <summary>
    /// 军团临时buff
    /// </summary>
    buff_name,
    /// <summary>
    /// Members without summaries still take the next implicit value; reordering this enum changes
    /// every later value.
    /// </summary>
    buff_desc,
    monster_name,
    /// <summary>
    /// 格子
    /// </summary>
    grid_name,
    grid_desc,
    /// <summary>
    /// 军团宣言
    /// </summary>
    Legion_Declaration,

    /// <summary>
    /// 军团标签
    /// </summary>
    Legion_Label,


    /// <summary>
    /// 角色昵称
    /// </summary>
    Chara_NickName,
    /// <summary>
    /// The member name itself is the prefix text, so renaming a member changes the localization key
    /// it builds.
    /// </summary>
    story_title,
    story_content,
    DisconnectReason,
    FunctionLockName,
    Attribute_Name,
    CrossTag,
    EncyclopediaTitle,
    /// <summary>
    /// PVP 赛季名称
    /// </summary>
    PVP_Season_Name,
    
    /// <summary>
    /// Lower case, unlike the PascalCase members around it; because the name is the key, keep the
    /// casing as is.
    /// </summary>
    encyclopedia_type,
}

namespace Gameplay.Bullet
{
/// <summary>
/// 弹药类型
/// </summary>
public static class EBulletType 
{
    /// <summary>
    /// 直接伤害
    /// </summary>
    public const int DIRECT_DAMAGE = 1;
    /// <summary>
    /// 单位锁定
    /// </summary>
    public const int UNIT_LOCK = 2;
    /// <summary>
    /// 位置锁定
    /// </summary>
    public const int POS_LOCK = 3;
    /// <summary>
    /// 单位锁定爆炸
    /// </summary>
    public const int UNIT_LOCK_BOOM = 4;
}

/// <summary>
/// 内置buffid
/// </summary>
public static class InnerBuffID 
{
	/// <summary>
	/// 常规伤害
	/// </summary>
    public const int NORMAL_DAMAGE = 1;
	/// <summary>
	/// 士气伤害
	/// </summary>
    public const int MORALE_DAMAGE = 2;
	/// <summary>
	/// 自动恢复士气
	/// </summary>
    public const int AUTO_RECOVER_MORALE = 3;
	/// <summary>
	/// 撤退
	/// </summary>
    public const int RETREAT_BUFF_ID = 6;
}
}

namespace Gameplay.Building.Impl.Common
{
/// <summary>
/// 建筑状态常量
/// </summary>
public static class EBuildState
{
	/// <summary>
	/// 无状态
	/// </summary>
	public const int None = 0;
	/// <summary>
	/// 静止
	/// </summary>
	public const int Idle = 1;
	/// <summary>
	/// 炸毁
	/// </summary>
	public const int Destroy = 2;
	/// <summary>
	/// 等待移除
	/// </summary>
	public const int WaitRemove = 3;  
	/// <summary>
	/// 淡出
	/// </summary>
	public const int FadeOut = 4;
}
}

namespace Gameplay.Building.Weapon.State
{
/// <summary>
/// 建筑上的武器状态常量
/// </summary>
public static class EBuildWeaponState
{
	/// <summary>
	/// 无状态
	/// </summary>
	public const int None = 0;
	/// <summary>
	/// 静止
	/// </summary>
	public const int Idle = 1;
	/// <summary>
	/// 已锁定 瞄准中
	/// </summary>
	public const int Attack = 2;
	/// <summary>
	/// 开炮结束
	/// </summary>
	public const int AttackEnd = 3;
	/// <summary>
	/// 重装
	/// </summary>
	public const int Reload = 4;
	/// <summary>
	/// 解掩
	/// </summary>
	public const int RaiseWeapon = 5;
}
}

namespace Gameplay.Building.Weapon
{
/// <summary>
/// 动画状态名字
/// </summary>
public static class EBuildWeaponAnimDefine 
{
	/// <summary>
	/// 静止
	/// </summary>
    public const string Idle = "idle";

	/// <summary>
	/// 已锁定 瞄准中
	/// </summary>
	public const string Attack = "attack";

	/// <summary>
	/// 开炮结束
	/// </summary>
	public const string AttackEnd = "idle";

	/// <summary>
	/// 重装
	/// </summary>
	public const string Reload = "reload";
}  
}

namespace Gameplay.Character
{
/// <summary>
/// Animator state names; these strings must match the animator's state names exactly or the state
/// will not be found.
/// </summary>
public static class EAnimDownState
{
	public const string EMPTY = "empty";
	public const string S_MOVE_FORWARD = "move_forward";
	public const string S_MOVE_BACK = "move_back";
	public const string S_MOVE_LEFT = "move_left";
	public const string S_MOVE_RIGHT = "move_right";
}
}


/// <summary>
/// Wardrobe is 0, so a default-initialized field means wardrobe mode.
/// </summary>
public enum SkinDisplayMode   //皮肤显示模式枚举
{
	Wardrobe = 0,      //衣橱模式
	Preview = 1        //预览皮肤模式
}

public enum EOpenModeWithTeam    //调配界面打开模式
{
    /// <summary>
    /// 普通
    /// </summary>
	Normal = 0,
    /// <summary>
    /// PVE
    /// </summary>
	TeamEditPve = 1,
    /// <summary>
    /// 军团
    /// </summary>
	TeamEditLegion = 2,
    /// <summary>
    /// 调度
    /// </summary>
	TeamEditDispatch = 3,
    /// <summary>
    ///  靶场
    /// </summary>
    TeamEditFiringRange = 4,
}

/// <summary>
/// 指挥力子技能ID 客户端使用 
/// </summary>
public enum CommanderSkillID
{
    /// <summary>
    ///  常规移动
    /// </summary>
    NormalMove = 911,
    /// <summary>
    /// 攻击移动
    /// </summary>
    AttackMove = 912,
    /// <summary>
    /// 分散
    /// </summary>
    Scatter = 913,
    /// <summary>
    /// 主动攻击
    /// </summary>
    ActiveAttack = 914,
    /// <summary>
    /// 上车
    /// </summary>
    UpVehicle = 915,
    /// <summary>
    /// 多点移动
    /// </summary>
    MultiPointMove = 916,
    /// <summary>
    /// 进入建筑
    /// </summary>
    MoveInBuilding = 917,
    /// <summary>
    /// 单目标装弹
    /// </summary>
    SingleReloadSkill = 918,
    /// <summary>
    /// 统一装弹
    /// </summary>
    CollectiveReload = 919,
}

/// <summary>
/// 伤害者类型
/// </summary>
public enum DamagerType
{
    /// <summary>
    /// Values are explicit, so they can be stored or sent as numbers; keep them fixed.
    /// </summary>
    eBuilding = 0,
    eNoManJoinUnit = 1,
    eManJoinUnit = 2,
    eCharator = 3,
}

/// <summary>
/// 奖励类型
/// </summary>
public enum ERewardType
{
    /// <summary>
    /// None is 0 so an unset reward type reads as no reward.
    /// </summary>
    None = 0,
    LevelFirstPassReward = 1,
    LevelNormalPassReward = 2,
    LevelProbablyPassReward = 3,
    LevelFirstDispatch = 4,
}

/// <summary>
/// 提示类型
/// </summary>
public enum EShowTipType
{
    Correct = 0,
    Error = 1,
}

/// <summary>
/// 营地一级入口
/// </summary>
public enum E_CampFirstEntry
{
    /// <summary>
    /// Values line up with the hundreds of the second-level entries, e.g. BattleMap 2 pairs with
    /// Test20 200 and Test21 201.
    /// </summary>
    None = 0,
    LegionCommunicate = 1,
    BattleMap = 2,
    AssetGet = 3,
    Tent = 4,
    TrainingGround = 5,
    DispatchTask = 6,
}

/// <summary>
/// 营地二级入口
/// </summary>
public enum E_CampSecondEntry
{
    /// <summary>
    /// First-level entry times 100 plus a running index: TrainingGround 5 gives 500 and FiringRange
    /// 501.
    /// </summary>
    LegionHall = 100,
    CampInfo = 101,
    Test20 = 200,
    Test21 = 201,
    Test30 = 300,
    Test31 = 301,
    Medal = 400,
    Illustrated = 401,
    CommanderSkill = 402,
    MoraleMedal = 403,
    TrainingGround = 500,
    FiringRange = 501,
}

/// <summary>
/// 公告类型
/// </summary>
public enum E_NoticeType
{
    None = 0,
    System = 1,
    Activity = 2,
}

/// <summary>
/// 抽卡次数
/// </summary>
public enum E_RaffleCount
{
    /// <summary>
    /// The value equals the number of draws, so it can be used directly as a count.
    /// </summary>
    One = 1,
    Ten = 10,
}

/// <summary>
/// 界面打开来源
/// </summary>
public enum E_UIOriginator
{
    None = 0,
    PVP = 1,
    FiringRangeLevel = 2,
    LevelSettle = 3,
}

/// <summary>
/// 六边形方向
/// </summary>
public enum HexDir
{
    /// <summary>
    /// None is 0; directions 1 to 8 are fixed numbers and must not be renumbered.
    /// </summary>
    None = 0,
    RightUp = 1,
    RightDown = 2,
    LeftUp = 3,
    LeftDown = 4,
    Right = 5,
    Left = 6,
    UpRL = 7,
    DownRL = 8,
}

/// <summary>
/// 技能音效类型
/// </summary>
public enum SkillAudioType
{
    None = 0,
    Move = 1,
    Attack = 2,
    Defend = 3,
}

/// <summary>
/// 树节点状态
/// </summary>
public enum TreeNodeState
{
    /// <summary>
    /// None is 0, so a default node state is neither locked nor upgradable.
    /// </summary>
    None = 0,
    Upgradable = 1,
    Upgraded = 2,
    Locked = 3,
}
