/*
 * Defines the shared set of numeric result codes for operations, with Ok as zero and every other
 * member a distinct positive value. The values fall into bands by name prefix: Item near 10000,
 * Character and Vehicle near 20000, Team from 20113, Unlock at 21000, Level at 22000, Dispatch at
 * 22050, and so on up to the identity codes above 600000. Each member carries a Google.Protobuf
 * OriginalName attribute, so protobuf reflection and JSON formatting use the underscore spelling
 * while C# code uses the PascalCase identifier. The enum holds no state or behaviour: callers
 * compare against these members, and the protobuf runtime maps them to and from integers on the
 * wire.
 */
namespace NORSANIX
{
  /// <summary>
  /// The enum is backed by int, which matches the protobuf int32 enum range. As a plain C# enum it
  /// accepts any int by cast or parse, so a received code that is not listed here still arrives as
  /// an OpResult with no name. For example, 100002 lies between GiftCodeParamError and
  /// GiftCodeCodeError; for it, Enum.IsDefined returns false and ToString prints the digits, so a
  /// switch over this type needs a default branch. In proto3, zero is the default, so a result
  /// field left unset reads as Ok and is not written to the wire at all.
  /// </summary>
  public enum OpResult {
    /// <summary>
    /// 通用结果码
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Ok")] Ok = 0,
    /// <summary>
    /// Value 1 is a generic code separate from PvpTooFast (32006) and GiftCodeTooFast (100011). A
    /// test written as result == OpResult.TooFast matches only this value, so handling all three
    /// needs each one listed. On the wire it takes one varint byte, as does every code below 128.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("TooFast")] TooFast = 1,
    /// <summary>
    /// 字符串有非法字符
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("TxtHasInvalidChar")] TxtHasInvalidChar = 2,
    /// <summary>
    /// Value 3 sits between TxtHasInvalidChar (2) and ActorDataNotExist (4). The generic codes run
    /// from 0 to 5 with no gaps, and the next defined value is ItemCfgError at 10000, so any value
    /// from 6 to 9999 is not a member and would print as bare digits.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Retry")] Retry = 3,
    /// <summary>
    /// 数据不存在
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("ActorDataNotExist")] ActorDataNotExist = 4,
    /// <summary>
    /// 路径找不到
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("PathNotExist")] PathNotExist = 5,
    /// <summary>
    /// Item
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Item_CfgError")] ItemCfgError = 10000,
    /// <summary>
    /// 道具配置类型错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Item_CfgTypeError")] ItemCfgTypeError = 10001,
    /// <summary>
    /// 道具配置系统未激活
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Item_CfgSystemError")] ItemCfgSystemError = 10002,
    /// <summary>
    /// 道具无法使用
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Item_CannotUse")] ItemCannotUse = 10003,
    /// <summary>
    /// 道具不足
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Item_NotEnough")] ItemNotEnough = 10004,
    /// <summary>
    /// 道具选项不存在
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Item_SelectedNotExist")] ItemSelectedNotExist = 10005,
    /// <summary>
    /// 道具配置不存在
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Item_CfgNotExist")] ItemCfgNotExist = 10006,
    /// <summary>
    /// 请求参数错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Item_ExchangeParamError")] ItemExchangeParamError = 10007,
    /// <summary>
    /// 相册不存在
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Item_AlbumNotExist")] ItemAlbumNotExist = 10008,
    /// <summary>
    /// 相册已解锁
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Item_AlbumIsUnlocked")] ItemAlbumIsUnlocked = 10009,
    /// <summary>
    /// 购买体力的次数已达上限
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("ExchangeItem_StaminaCountLimit")] ExchangeItemStaminaCountLimit = 10010,
    /// <summary>
    /// 等级不足
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Actor_Level_NotEnough")] ActorLevelNotEnough = 10011,
    /// <summary>
    /// 签到配置错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Sign_SchemaError")] SignSchemaError = 10012,
    /// <summary>
    /// 今日已签到
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Sign_Done")] SignDone = 10013,
    /// <summary>
    /// 使用数量错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Item_UseCountError")] ItemUseCountError = 10014,
    /// <summary>
    /// 使用参数错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Item_UseParamError")] ItemUseParamError = 10015,
    /// <summary>
    /// 找不到角色的System
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Character_NotExist")] CharacterNotExist = 20000,
    /// <summary>
    /// 角色等级满了
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Character_LevelFull")] CharacterLevelFull = 20001,
    /// <summary>
    /// 角色突破配置错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Character_BreakCfgError")] CharacterBreakCfgError = 20002,
    /// <summary>
    /// 请求参数错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Character_UpgradeLevelParamError")] CharacterUpgradeLevelParamError = 20003,
    /// <summary>
    /// 角色经验不足
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Character_UpgradeLevelExpNotEnough")] CharacterUpgradeLevelExpNotEnough = 20004,
    /// <summary>
    /// This belongs to the Character block, which starts at 20000, is interleaved with the Vehicle
    /// codes 20008 to 20013, and resumes at 20014. VehicleUpgradeTypeError (20009) is a separate
    /// value with a parallel name. Values in this block take three varint bytes, because 20000
    /// exceeds 16383, the largest value that two 7-bit groups can hold, whereas the Item codes from
    /// 10000 to 10015 fit in two.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Character_UpgradeTypeError")] CharacterUpgradeTypeError = 20005,
    /// <summary>
    /// 角色突破配置数量错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Character_BreakCfgCountError")] CharacterBreakCfgCountError = 20006,
    /// <summary>
    /// 角色升级道具不足
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Character_UpgradeLevelItemNotEnough")] CharacterUpgradeLevelItemNotEnough = 20007,
    /// <summary>
    /// 找不到载具的System
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Vehicle_NotExist")] VehicleNotExist = 20008,
    /// <summary>
    /// 载具强化类型错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Vehicle_UpgradeTypeError")] VehicleUpgradeTypeError = 20009,
    /// <summary>
    /// 强化配置错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Vehicle_UpgradeCfgError")] VehicleUpgradeCfgError = 20010,
    /// <summary>
    /// 载具已强化到满级
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Vehicle_UpgradeFull")] VehicleUpgradeFull = 20011,
    /// <summary>
    /// 载具升级道具不足
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Vehicle_UpgradeCostNotEnough")] VehicleUpgradeCostNotEnough = 20012,
    /// <summary>
    /// 强化参数错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Vehicle_UpgradeParamError")] VehicleUpgradeParamError = 20013,
    /// <summary>
    /// 角色升级道具不足
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Character_UpgradeItemNotEnough")] CharacterUpgradeItemNotEnough = 20014,
    /// <summary>
    /// 角色等级无效
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Character_LevelInvalid")] CharacterLevelInvalid = 20015,
    /// <summary>
    /// 角色突破等级无效
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Character_BreakLevelInvalid")] CharacterBreakLevelInvalid = 20016,
    /// <summary>
    /// 角色觉醒等级无效
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Character_AwakeLevelInvalid")] CharacterAwakeLevelInvalid = 20017,
    /// <summary>
    /// 角色等级不可高于角色
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Character_LevelCannotHigherThenActor")] CharacterLevelCannotHigherThenActor = 20018,
    /// <summary>
    /// 领取角色奖励参数错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Character_CollectRewardParamError")] CharacterCollectRewardParamError = 20019,
    /// <summary>
    /// 领取角色奖励已被领取过
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Character_CollectRewardAlreadyClaimed")] CharacterCollectRewardAlreadyClaimed = 20020,
    /// <summary>
    /// 领取角色奖励配置错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Character_CollectRewardConfigError")] CharacterCollectRewardConfigError = 20021,
    /// <summary>
    /// 队伍名字过长
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Team_NameIsTooLong")] TeamNameIsTooLong = 20113,
    /// <summary>
    /// 队伍角色ID错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Team_CharacterIDError")] TeamCharacterIderror = 20114,
    /// <summary>
    /// 队伍角色不存在
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Team_CharacterNotExist")] TeamCharacterNotExist = 20115,
    /// <summary>
    /// 队伍载具不存在
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Team_VehicleNotExist")] TeamVehicleNotExist = 20116,
    /// <summary>
    /// 队伍创建索引错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Team_CreateIndexError")] TeamCreateIndexError = 20117,
    /// <summary>
    /// 队伍不存在
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Team_NotExist")] TeamNotExist = 20118,
    /// <summary>
    /// 队伍为空
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Team_MemberEmpty")] TeamMemberEmpty = 20119,
    /// <summary>
    /// player技能错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Team_PlayerSkillIDError")] TeamPlayerSkillIderror = 20120,
    /// <summary>
    /// player技能错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Team_PlayerSkillInvalid")] TeamPlayerSkillInvalid = 20121,
    /// <summary>
    /// 角色不是指挥官
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Team_CharacterNotCommander")] TeamCharacterNotCommander = 20122,
    /// <summary>
    /// actor level 配置错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Team_ActorLevelCfgError")] TeamActorLevelCfgError = 20123,
    /// <summary>
    /// 统率力消耗超过了最大值
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Team_LeadershipCostTooMuch")] TeamLeadershipCostTooMuch = 20124,
    /// <summary>
    /// 战力标记不存在
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Team_MarkNotExist")] TeamMarkNotExist = 20125,
    /// <summary>
    /// 角色职业错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Team_CharacterJobError")] TeamCharacterJobError = 20126,
    /// <summary>
    /// 同面联队伍数量不匹配
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Team_CountError")] TeamCountError = 20127,
    /// <summary>
    /// 队伍角色数量不匹配
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Team_CharacterCountError")] TeamCharacterCountError = 20128,
    /// <summary>
    /// 队伍职业出现重复
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Team_JobCountError")] TeamJobCountError = 20129,
    /// <summary>
    /// 队伍阵营出现重复
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Team_FactionCountError")] TeamFactionCountError = 20130,
    /// <summary>
    /// 队伍载具出现重复
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Team_VehicleCountError")] TeamVehicleCountError = 20131,
    /// <summary>
    /// By name this relates to LevelTrainingError (22021) and the other Level training codes. By
    /// number it falls inside the Team block, which runs from 20113 to 20133, so any classification
    /// by numeric range places it with the Team results rather than the Level ones.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Team_TrainingLevelError")] TeamTrainingLevelError = 20132,
    /// <summary>
    /// This is the highest Team value. The C# identifier spells the suffix Ids, while the
    /// OriginalName keeps Team_CharacterIDsError. TeamCharacterIderror (20114) is a separate code
    /// with the singular form. Lookups by text, such as protobuf JSON parsing, must use the
    /// OriginalName spelling rather than the identifier.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Team_CharacterIDsError")] TeamCharacterIdsError = 20133,
    /// <summary>
    /// Unlock
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Unlock_SchemaNotfound")] UnlockSchemaNotfound = 21000,
    /// <summary>
    /// 请求的解锁类型错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Unlock_TypeError")] UnlockTypeError = 21001,
    /// <summary>
    /// 系统没有完成任何的解锁内容判断
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Unlock_CheckNotHandler")] UnlockCheckNotHandler = 21002,
    /// <summary>
    /// 发送的参数表id不存在
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Unlock_CharacterNotExist")] UnlockCharacterNotExist = 21003,
    /// <summary>
    /// 关卡系统
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Level_IsRunning")] LevelIsRunning = 22000,
    /// <summary>
    /// 关卡schema不存在
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Level_SchemaNotExist")] LevelSchemaNotExist = 22001,
    /// <summary>
    /// 关卡退出不符合条件
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Level_ExitInvalid")] LevelExitInvalid = 22002,
    /// <summary>
    /// 星级评分参数无效
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Level_StarInvalid")] LevelStarInvalid = 22003,
    /// <summary>
    /// 进入关卡的道具不足
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Level_ItemNotEnough")] LevelItemNotEnough = 22004,
    /// <summary>
    /// 星级太大
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Level_StarIsTooLarge")] LevelStarIsTooLarge = 22005,
    /// <summary>
    /// This follows LevelStarIsTooLarge (22005) and opens the chapter-related Level codes, which
    /// run from 22006 to 22009. The chapter reward codes 22007, 22008 and 22009 are distinct
    /// values, so a handler that treats all chapter failures alike must list each one.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Level_ChapterNotExist")] LevelChapterNotExist = 22006,
    /// <summary>
    /// 章节奖励索引错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Level_ChapterRewardIndexError")] LevelChapterRewardIndexError = 22007,
    /// <summary>
    /// 章节奖励索引不合法
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Level_ChapterRewardIndexInvalid")] LevelChapterRewardIndexInvalid = 22008,
    /// <summary>
    /// 章节奖励星级不足
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Level_ChapterRewardStarNotEnough")] LevelChapterRewardStarNotEnough = 22009,
    /// <summary>
    /// 关卡还未通关
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Level_NotPassed")] LevelNotPassed = 22010,
    /// <summary>
    /// 扫荡需要的星星不足
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Level_SweepStarNotEnough")] LevelSweepStarNotEnough = 22011,
    /// <summary>
    /// 扫荡关卡还未开启
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Level_SweepNotOpen")] LevelSweepNotOpen = 22012,
    /// <summary>
    /// 扫荡次数错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Level_SweepCountError")] LevelSweepCountError = 22013,
    /// <summary>
    /// 没有扫荡奖励
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Level_NoRewards")] LevelNoRewards = 22014,
    /// <summary>
    /// 关卡没有开启
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Level_NotOpen")] LevelNotOpen = 22015,
    /// <summary>
    /// 章节不匹配
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Level_ChapterCountError")] LevelChapterCountError = 22016,
    /// <summary>
    /// 每周挑战章节没有开启
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Level_WeeklyChapterNotOpen")] LevelWeeklyChapterNotOpen = 22017,
    /// <summary>
    /// 每周挑战章节次数错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Level_WeeklyCountError")] LevelWeeklyCountError = 22018,
    /// <summary>
    /// 关卡配置错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Level_UnitsDataError")] LevelUnitsDataError = 22019,
    /// <summary>
    /// 任务数据错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Level_TaskDataError")] LevelTaskDataError = 22020,
    /// <summary>
    /// 训练关错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Level_TrainingError")] LevelTrainingError = 22021,
    /// <summary>
    /// 训练配置错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Level_TrainingSchemaNotExist")] LevelTrainingSchemaNotExist = 22022,
    /// <summary>
    /// 训练关技能错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Level_TrainingPlayerSkillIDError")] LevelTrainingPlayerSkillIderror = 22023,
    /// <summary>
    /// 关卡配置重复
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Level_UnitRepeat")] LevelUnitRepeat = 22024,
    /// <summary>
    /// Level count checks have their own values here, separate from TeamCharacterCountError
    /// (20128), TeamVehicleCountError (20131) and PvpCharacterCountError (32016). Shared words in
    /// the names do not make the codes equal when compared, so each feature's count failure is
    /// tested against its own member.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Level_CharacterCountError")] LevelCharacterCountError = 22025,
    /// <summary>
    /// This pairs with LevelCharacterCountError, one value lower. The Level block ends at 22028;
    /// the values from 22029 to 22049 are not defined before the Dispatch block starts at 22050.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Level_VehicleCountError")] LevelVehicleCountError = 22026,
    /// <summary>
    /// This is the third of the four Level codes, 22025 to 22028, that follow LevelUnitRepeat
    /// (22024), none of which carries a summary. The block keeps its numbers contiguous, so the
    /// next unused Level value is 22029.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Level_OpCountError")] LevelOpCountError = 22027,
    /// <summary>
    /// This is the last Level value. It is distinct from CharacterNotExist (20000),
    /// TeamCharacterNotExist (20115), UnlockCharacterNotExist (21003) and PvpCharacterNotExist
    /// (32000), all of which also report a missing character under a different prefix and number.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Level_UpCharacterNotExist")] LevelUpCharacterNotExist = 22028,
    /// <summary>
    /// 派遣
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Dispatch_NotFinish")] DispatchNotFinish = 22050,
    /// <summary>
    /// 关卡派遣配置错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Dispatch_SchemaNotExist")] DispatchSchemaNotExist = 22051,
    /// <summary>
    /// 派遣不存在
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Dispatch_NotExist")] DispatchNotExist = 22052,
    /// <summary>
    /// 派遣状态（未派遣又或者已完成）
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Dispatch_StatusError")] DispatchStatusError = 22053,
    /// <summary>
    /// 派遣队伍完成或者上限
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Dispatch_TeamsLimit")] DispatchTeamsLimit = 22054,
    /// <summary>
    /// 派遣配置错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Dispatch_SchemaError")] DispatchSchemaError = 22055,
    /// <summary>
    /// 队伍限制错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Dispatch_TeamRestrictionError")] DispatchTeamRestrictionError = 22056,
    /// <summary>
    /// 正在执行派遣
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Dispatch_UnitRuning")] DispatchUnitRuning = 22057,
    /// <summary>
    /// 没有一个队伍
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Dispatch_NoTeams")] DispatchNoTeams = 22058,
    /// <summary>
    /// 派遣地图不存在
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Dispatch_MapNotExist")] DispatchMapNotExist = 22059,
    /// <summary>
    /// 派遣加速方法错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Dispatch_AccelerationSchemaNotExist")] DispatchAccelerationSchemaNotExist = 22060,
    /// <summary>
    /// 派遣加速方法错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Dispatch_AccelerationSchemaError")] DispatchAccelerationSchemaError = 22061,
    /// <summary>
    /// This sits between the two acceleration codes (22060, 22061) and the team parameter code
    /// (22063). Similar shortage codes elsewhere are VehicleUpgradeCostNotEnough (20012),
    /// RaffleCostNotEnough (23003), PlayerSkillCostNotEnough (25004) and PvpCostNotEnough (32010).
    /// Each has its own value, so none of them covers the others.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Dispatch_CostNotEnough")] DispatchCostNotEnough = 22062,
    /// <summary>
    /// 派遣队伍参数错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Dispatch_TeamParamError")] DispatchTeamParamError = 22063,
    /// <summary>
    /// 派遣未完成
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Dispatch_NotFinished")] DispatchNotFinished = 22064,
    /// <summary>
    /// Raffle
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Raffle_GachaNotExist")] RaffleGachaNotExist = 23000,
    /// <summary>
    /// 池子不存在
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Raffle_PoolNotExist")] RafflePoolNotExist = 23001,
    /// <summary>
    /// 池子未解锁
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Raffle_PoolNotUnlock")] RafflePoolNotUnlock = 23002,
    /// <summary>
    /// 消耗不足
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Raffle_CostNotEnough")] RaffleCostNotEnough = 23003,
    /// <summary>
    /// 配置错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Raffle_SchemaError")] RaffleSchemaError = 23004,
    /// <summary>
    /// 抽奖类型错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Raffle_DrawTypeError")] RaffleDrawTypeError = 23005,
    /// <summary>
    /// 免费抽卡无效
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Raffle_FreeDrawInvalid")] RaffleFreeDrawInvalid = 23006,
    /// <summary>
    /// 没有更多免费次数了
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Raffle_NoMoreFreeCount")] RaffleNoMoreFreeCount = 23007,
    /// <summary>
    /// 超出总次数
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Raffle_NoMoreCount")] RaffleNoMoreCount = 23008,
    /// <summary>
    /// 抽卡券不足
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Raffle_TicketNotEnough")] RaffleTicketNotEnough = 23009,
    /// <summary>
    /// 参数错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Raffle_ParamError")] RaffleParamError = 23010,
    /// <summary>
    /// 没有置换物品
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Raffle_NoPatioExchange")] RaffleNoPatioExchange = 23011,
    /// <summary>
    /// 置换物品下标错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Raffle_PatioIndexError")] RafflePatioIndexError = 23012,
    /// <summary>
    /// 抽奖币不足
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Raffle_NotEnoughPatioCoin")] RaffleNotEnoughPatioCoin = 23013,
    /// <summary>
    /// 请求数量错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Raffle_CountError")] RaffleCountError = 23014,
    /// <summary>
    /// 没有折扣可用
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Raffle_NoDiscount")] RaffleNoDiscount = 23015,
    /// <summary>
    /// 折扣还未开启
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Raffle_DiscountNotOpen")] RaffleDiscountNotOpen = 23016,
    /// <summary>
    /// 配置不存在
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Raffle_DiscountCfgNotExist")] RaffleDiscountCfgNotExist = 23017,
    /// <summary>
    /// Mail
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Mail_WaittingData")] MailWaittingData = 24000,
    /// <summary>
    /// 邮件不存在
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Mail_NotExist")] MailNotExist = 24001,
    /// <summary>
    /// 邮件没有附件物品
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Mail_NoItems")] MailNoItems = 24002,
    /// <summary>
    /// Value 24003 lies between MailNoItems (24002) and MailCantDeleteNoClaimed (24004). The Mail
    /// block holds only 24000 to 24004; 24005 up to the PlayerSkill block at 25000 is undefined.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Mail_Cliamed")] MailCliamed = 24003,
    /// <summary>
    /// 邮件还没有可领取
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Mail_CantDeleteNoClaimed")] MailCantDeleteNoClaimed = 24004,
    /// <summary>
    /// This opens the PlayerSkill block, which runs from 25000 to 25005. TeamPlayerSkillIderror
    /// (20120), TeamPlayerSkillInvalid (20121) and LevelTrainingPlayerSkillIderror (22023) are
    /// other skill-related codes in other blocks. None of them shares a value with this block.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("PlayerSkill_NotExist")] PlayerSkillNotExist = 25000,
    /// <summary>
    /// 技能已满级
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("PlayerSkill_IsFull")] PlayerSkillIsFull = 25001,
    /// <summary>
    /// 层级还没开启
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("PlayerSkill_LayerNotOpen")] PlayerSkillLayerNotOpen = 25002,
    /// <summary>
    /// 层级配置错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("PlayerSkill_LayerCfgError")] PlayerSkillLayerCfgError = 25003,
    /// <summary>
    /// PlayerSkill_CostNotEnough
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("PlayerSkill_CostNotEnough")] PlayerSkillCostNotEnough = 25004,
    /// <summary>
    /// 参数错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("PlayerSkill_ParamError")] PlayerSkillParamError = 25005,
    /// <summary>
    /// Neither the identifier nor the OriginalName has a feature prefix, yet the value sits
    /// directly before the Task codes that start at 30001. Grouping results by numeric range would
    /// put it with the Task codes, while grouping by name prefix would not.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("NicknameExist")] NicknameExist = 30000,
    /// <summary>
    /// 任务schema不存在
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Task_SchemaNotExist")] TaskSchemaNotExist = 30001,
    /// <summary>
    /// 任务已经领取了
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Task_AlreadyClaimed")] TaskAlreadyClaimed = 30002,
    /// <summary>
    /// 任务还没包完成
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Task_NotDone")] TaskNotDone = 30003,
    /// <summary>
    /// This is part of the Task block, 30001 to 30006. The two codes after it,
    /// TaskAcvitivyNotRunning (30005) and TaskAcvitivyDayInvalid (30006), are Task values. They do
    /// not overlap ActivityNotRunning (520004) or any other code in the Activity block that begins
    /// at 520000.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Task_CheckTypeNotExist")] TaskCheckTypeNotExist = 30004,
    /// <summary>
    /// 活动任务当前天数还未开启
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Task_AcvitivyNotRunning")] TaskAcvitivyNotRunning = 30005,
    /// <summary>
    /// 活动任务当前天数还未开启
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Task_AcvitivyDayInvalid")] TaskAcvitivyDayInvalid = 30006,
    /// <summary>
    /// 通用商店
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Shop_SchemaNotExist")] ShopSchemaNotExist = 31000,
    /// <summary>
    /// This is the second Shop code, after ShopSchemaNotExist (31000) and before ShopNotExist
    /// (31002). The Shop block runs without gaps up to ShopCheckNotUnlock (31014). The same words,
    /// SchemaNotExist, appear in LevelSchemaNotExist, DispatchSchemaNotExist and
    /// TaskSchemaNotExist, each with its own value.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Shop_GoodSchemaNotExist")] ShopGoodSchemaNotExist = 31001,
    /// <summary>
    /// 商店不存在
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Shop_NotExist")] ShopNotExist = 31002,
    /// <summary>
    /// 请求参数错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Shop_ParamError")] ShopParamError = 31003,
    /// <summary>
    /// 达到售卖上限
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Shop_PurchaseCountNotEnough")] ShopPurchaseCountNotEnough = 31004,
    /// <summary>
    /// 道具不足
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Shop_ItemNotEnough")] ShopItemNotEnough = 31005,
    /// <summary>
    /// 无法支付
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Shop_CannotPay")] ShopCannotPay = 31006,
    /// <summary>
    /// 商品池不存在
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Shop_GoodPoolNotExist")] ShopGoodPoolNotExist = 31007,
    /// <summary>
    /// 商店变化类型不存在
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Shop_ShopChangeTypeNotExist")] ShopShopChangeTypeNotExist = 31008,
    /// <summary>
    /// 无法手动刷新
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Shop_CannotHandRefresh")] ShopCannotHandRefresh = 31009,
    /// <summary>
    /// 手动刷新次数已达上限
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Shop_RefreshCountLimit")] ShopRefreshCountLimit = 31010,
    /// <summary>
    /// 请求刷新参数错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Shop_RefreshParamError")] ShopRefreshParamError = 31011,
    /// <summary>
    /// 购买条件不足错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Shop_PurchaseConditionNotEnough")] ShopPurchaseConditionNotEnough = 31012,
    /// <summary>
    /// 商品刷新错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Shop_RefreshError")] ShopRefreshError = 31013,
    /// <summary>
    /// 没有解锁检测handler
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Shop_CheckNotUnlock")] ShopCheckNotUnlock = 31014,
    /// <summary>
    /// Pvp
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Pvp_CharacterNotExist")] PvpCharacterNotExist = 32000,
    /// <summary>
    /// 载具不存在
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Pvp_VehicleNotExist")] PvpVehicleNotExist = 32001,
    /// <summary>
    /// 请求pvp时候既不是角色也不是载具
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Pvp_NeedCharacterOrVehicle")] PvpNeedCharacterOrVehicle = 32002,
    /// <summary>
    /// Pvp系统错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Pvp_SystemError")] PvpSystemError = 32003,
    /// <summary>
    /// 数据不存在
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Pvp_ActorDataNotExist")] PvpActorDataNotExist = 32004,
    /// <summary>
    /// 队伍数据不存在
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Pvp_TeamDataNotExist")] PvpTeamDataNotExist = 32005,
    /// <summary>
    /// 操作太快
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Pvp_TooFast")] PvpTooFast = 32006,
    /// <summary>
    /// 没有对手数据
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Pvp_NoRivalsData")] PvpNoRivalsData = 32007,
    /// <summary>
    /// 对手已被选择
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Pvp_RivalSelected")] PvpRivalSelected = 32008,
    /// <summary>
    /// 对手不存在了
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Pvp_RivalNotExist")] PvpRivalNotExist = 32009,
    /// <summary>
    /// 刷新对手的消耗不足
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Pvp_CostNotEnough")] PvpCostNotEnough = 32010,
    /// <summary>
    /// pvp结算的状态不对
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Pvp_ResultStatusError")] PvpResultStatusError = 32011,
    /// <summary>
    /// This follows PvpResultStatusError (32011). The two result codes are distinct, so a check
    /// against one does not cover the other. The Pvp block continues without gaps up to PvpCheat at
    /// 32024.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Pvp_ResultKeyError")] PvpResultKeyError = 32012,
    /// <summary>
    /// 角色防守时候重复的角色
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Pvp_CharacterDuplicate")] PvpCharacterDuplicate = 32013,
    /// <summary>
    /// Pvp呢当前关闭中
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Pvp_Closed")] PvpClosed = 32014,
    /// <summary>
    /// 角色防守时候重复的载具
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Pvp_VehicleDuplicate")] PvpVehicleDuplicate = 32015,
    /// <summary>
    /// The three count codes at 32016, 32017 and 32018 come right after PvpVehicleDuplicate (32015)
    /// and have no summary of their own. PvpCountError (32022) is a fourth Pvp count code with a
    /// separate value, so a handler for Pvp count failures must test all four.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Pvp_CharacterCountError")] PvpCharacterCountError = 32016,
    /// <summary>
    /// This is the vehicle counterpart of the character count code one value lower. It is distinct
    /// from PvpVehicleDuplicate (32015) and from LevelVehicleCountError (22026), which reports the
    /// same kind of check for levels under another number.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Pvp_VehicleCountError")] PvpVehicleCountError = 32017,
    /// <summary>
    /// PvpBuildingNotExist (32019) directly follows this building count code. The two are separate
    /// values, so a handler for building problems in Pvp must test both.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Pvp_BuildingCountError")] PvpBuildingCountError = 32018,
    /// <summary>
    /// 节点信息已被刷新
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Pvp_BuildingNotExist")] PvpBuildingNotExist = 32019,
    /// <summary>
    /// 节点信息已变更
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Pvp_NewNode")] PvpNewNode = 32020,
    /// <summary>
    /// 控制占领的等级不匹配
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Pvp_LevelError")] PvpLevelError = 32021,
    /// <summary>
    /// 占领的阵营数量要么等于0要么小于等于4
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Pvp_CountError")] PvpCountError = 32022,
    /// <summary>
    /// 没有找到节点防守数据
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Pvp_DefenceDataNotExist")] PvpDefenceDataNotExist = 32023,
    /// <summary>
    /// 作弊
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Pvp_Cheat")] PvpCheat = 32024,
    /// <summary>
    /// Payment
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Purchase_IOS_SignedStringError")] PurchaseIosSignedStringError = 40001,
    /// <summary>
    /// http报错
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Purchase_HttpError")] PurchaseHttpError = 40002,
    /// <summary>
    /// 购买问题发生了
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Purchase_Failed")] PurchaseFailed = 40003,
    /// <summary>
    /// json 报错
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Purchase_IOS_JsonError")] PurchaseIosJsonError = 40004,
    /// <summary>
    /// 角色不在线
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Purchase_ActorOffline")] PurchaseActorOffline = 40005,
    /// <summary>
    /// 产品ID错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Purchase_ProductIDError")] PurchaseProductIderror = 40006,
    /// <summary>
    /// 不合法交易
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Purchase_TransactionDuplicate")] PurchaseTransactionDuplicate = 40007,
    /// <summary>
    /// 平台无效
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Purchase_PlatformInvalid")] PurchasePlatformInvalid = 40008,
    /// <summary>
    /// AppAccountToken错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Purchase_AppAccountTokenError")] PurchaseAppAccountTokenError = 40009,
    /// <summary>
    /// 调试运行
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Purchase_DebugRun")] PurchaseDebugRun = 40010,
    /// <summary>
    /// 年龄不合适
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Purchase_PlayerUnderEighteen")] PurchasePlayerUnderEighteen = 40011,
    /// <summary>
    /// 购买达到上限
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Purchase_MaxCountLimit")] PurchaseMaxCountLimit = 40012,
    /// <summary>
    /// 在购买中
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Purchase_Locked")] PurchaseLocked = 40013,
    /// <summary>
    /// GiftCode
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("GiftCode_ParamError")] GiftCodeParamError = 100001,
    /// <summary>
    /// 礼品码错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("GiftCode_CodeError")] GiftCodeCodeError = 100004,
    /// <summary>
    /// This is a second parameter code beside GiftCodeParamError (100001). The GiftCode block is
    /// not contiguous: 100002, 100003 and 100007 are not members, so a value such as 100007 read
    /// from the wire becomes an unnamed OpResult.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("GiftCode_ParamError2")] GiftCodeParamError2 = 100005,
    /// <summary>
    /// 领取次数达到上限                    
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("GiftCode_CountLimit")] GiftCodeCountLimit = 100006,
    /// <summary>
    /// 礼品码在限制可使用期限之外        
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("GiftCode_OutOfDate")] GiftCodeOutOfDate = 100008,
    /// <summary>
    /// 还没开始  
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("GiftCode_NotOpen")] GiftCodeNotOpen = 100009,
    /// <summary>
    /// 不支持此服 
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("GiftCode_OutOfServer")] GiftCodeOutOfServer = 100010,
    /// <summary>
    /// 频率过高          
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("GiftCode_TooFast")] GiftCodeTooFast = 100011,
    /// <summary>
    /// 剩余值不足        
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("GiftCode_NotEnough")] GiftCodeNotEnough = 100012,
    /// <summary>
    /// 单一码上限无效    
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("GiftCode_AuthError")] GiftCodeAuthError = 100013,
    /// <summary>
    /// 系统繁忙        
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("GiftCode_Busy")] GiftCodeBusy = 100014,
    /// <summary>
    /// 发放道具失败      
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("GiftCode_SendItemError")] GiftCodeSendItemError = 100015,
    /// <summary>
    /// 礼品码不存在    
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("GiftCode_CodeInvalid")] GiftCodeCodeInvalid = 100016,
    /// <summary>
    /// This is a second count-limit code beside GiftCodeCountLimit (100006). The two values differ,
    /// so a comparison against either one alone misses the other.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("GiftCode_CountLimit2")] GiftCodeCountLimit2 = 100017,
    /// <summary>
    /// This is the first of four server-error codes that do not follow one sequence: 100018 and
    /// 100022 here, and two more at 500001 and 500002. The values 100019 to 100021 are not members.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("GiftCode_ServerError")] GiftCodeServerError = 100018,
    /// <summary>
    /// Value 100022 is four above GiftCodeServerError. Even treating GiftCode results as the range
    /// 100001 to 100022 would miss the next two server-error members, which sit above 500000.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("GiftCode_ServerError2")] GiftCodeServerError2 = 100022,
    /// <summary>
    /// Although it carries the GiftCode prefix, this value lies in the 500000 band that
    /// VehicleDevelopment (from 500003) and Legion (from 500013) continue. A numeric range check
    /// from 500000 upward therefore takes in this gift code as well.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("GiftCode_ServerError3")] GiftCodeServerError3 = 500001,
    /// <summary>
    /// This is the last GiftCode member. The next value, 500003, starts VehicleDevelopment, so
    /// there is no gap between the two prefixes. In varint form, values from 16384 to 2097151 need
    /// three bytes, so this code and every other code from 20000 up cost the same on the wire.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("GiftCode_ServerError4")] GiftCodeServerError4 = 500002,
    /// <summary>
    /// vehicle upgrade
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("VehicleDevelopment_ParamError")] VehicleDevelopmentParamError = 500003,
    /// <summary>
    /// 没有解锁检测handler
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("VehicleDevelopment_CheckNotUnlock")] VehicleDevelopmentCheckNotUnlock = 500004,
    /// <summary>
    /// 配置不存在
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("VehicleDevelopment_SchemaNotExist")] VehicleDevelopmentSchemaNotExist = 500005,
    /// <summary>
    /// 组件不存在
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("VehicleDevelopment_ComponentNotExist")] VehicleDevelopmentComponentNotExist = 500006,
    /// <summary>
    /// 配置不存在
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("VehiclePaint_SchemaNotExist")] VehiclePaintSchemaNotExist = 500007,
    /// <summary>
    /// 参数错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("VehiclePaint_ParamError")] VehiclePaintParamError = 500008,
    /// <summary>
    /// 载具不存在
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("VehiclePaint_VehicleNotExist")] VehiclePaintVehicleNotExist = 500009,
    /// <summary>
    /// 没有任何涂装
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("VehiclePaint_NotPaint")] VehiclePaintNotPaint = 500010,
    /// <summary>
    /// 解锁类型错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("VehiclePaint_UnlockTypeError")] VehiclePaintUnlockTypeError = 500011,
    /// <summary>
    /// 解锁道具不足
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("VehiclePaint_Item_NotEnough")] VehiclePaintItemNotEnough = 500012,
    /// <summary>
    /// Legion
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_NoJoined")] LegionNoJoined = 500013,
    /// <summary>
    /// 成员职位不符合要求
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_PositionMismatch")] LegionPositionMismatch = 500014,
    /// <summary>
    /// 战团不存在
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_NotExist")] LegionNotExist = 500015,
    /// <summary>
    /// 玩家等级不满足要求
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_JoinLevelLimitError")] LegionJoinLevelLimitError = 500016,
    /// <summary>
    /// 申请中
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_HaveApplied")] LegionHaveApplied = 500017,
    /// <summary>
    /// 已在战团中
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_AlreadyIn")] LegionAlreadyIn = 500018,
    /// <summary>
    /// 获取申请列表错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_GetApplyListError")] LegionGetApplyListError = 500019,
    /// <summary>
    /// 玩家没有申请
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_NotInApplyList")] LegionNotInApplyList = 500020,
    /// <summary>
    /// 审核状态错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_ExamineStatusError")] LegionExamineStatusError = 500021,
    /// <summary>
    /// 没有转让权限
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_NoHandOverAuthority")] LegionNoHandOverAuthority = 500022,
    /// <summary>
    /// 修改职位错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_UpdatePositionError")] LegionUpdatePositionError = 500023,
    /// <summary>
    /// 不是战团成员
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_MemberNotFound")] LegionMemberNotFound = 500024,
    /// <summary>
    /// 指挥转让错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_TransferRegimentalCommanderError")] LegionTransferRegimentalCommanderError = 500025,
    /// <summary>
    /// 已经加入过战团
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_AlreadyJoined")] LegionAlreadyJoined = 500026,
    /// <summary>
    /// 退出战团失败
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_QuitError")] LegionQuitError = 500027,
    /// <summary>
    /// 加入战团失败
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_JoinError")] LegionJoinError = 500028,
    /// <summary>
    /// 解散自己的战团失败
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_DismissSelfError")] LegionDismissSelfError = 500029,
    /// <summary>
    /// 范围类型参数错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_PartTypeError")] LegionPartTypeError = 500030,
    /// <summary>
    /// 自身战团成员已满，需要解散才能申请
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_MemberFull")] LegionMemberFull = 500031,
    /// <summary>
    /// 战团名已存在
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_NameExist")] LegionNameExist = 500032,
    /// <summary>
    /// 战团成员不足
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_MemberNotEnough")] LegionMemberNotEnough = 500033,
    /// <summary>
    /// 战团签到
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_BattleSigned")] LegionBattleSigned = 500034,
    /// <summary>
    /// 战团成员数量不足，不可报到
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_BattleCanNotSignUp")] LegionBattleCanNotSignUp = 500035,
    /// <summary>
    /// 战团战斗系统错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_BattleSysError")] LegionBattleSysError = 500036,
    /// <summary>
    /// 战团战斗中不能做该操作
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_CannotDoInBattle")] LegionCannotDoInBattle = 500037,
    /// <summary>
    /// 每种职位上限2人
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_PositionCountLimit")] LegionPositionCountLimit = 500038,
    /// <summary>
    /// 战团战斗中不能设置队伍
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_BattleCanNotSetTeam")] LegionBattleCanNotSetTeam = 500039,
    /// <summary>
    /// 战团战团中添加成员参数错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_BattleNotSignUp")] LegionBattleNotSignUp = 500040,
    /// <summary>
    /// 战团战团中添加成员不存在
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_BattleMemberNotExist")] LegionBattleMemberNotExist = 500041,
    /// <summary>
    /// 战团战团中没有开启
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_BattleNotStart")] LegionBattleNotStart = 500042,
    /// <summary>
    /// 战团战目标位置错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_BattleTargetPosInvalid")] LegionBattleTargetPosInvalid = 500043,
    /// <summary>
    /// 战团战目标位置不可以移动
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_BattleTargetPosCannotMove")] LegionBattleTargetPosCannotMove = 500044,
    /// <summary>
    /// 战团战目标指令类型错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_BattleCommandInvalid")] LegionBattleCommandInvalid = 500046,
    /// <summary>
    /// 战团战目标参战战团成员错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_BattleTargetActorInvalid")] LegionBattleTargetActorInvalid = 500047,
    /// <summary>
    /// This follows LegionBattleTargetActorInvalid (500047). Because 500045 is not defined, the
    /// Legion battle codes skip one value between LegionBattleTargetPosCannotMove (500044) and
    /// LegionBattleCommandInvalid (500046). LegionCannotDoInBattle (500037) is a separate value
    /// with a similar name.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_BattleCannotDoCommand")] LegionBattleCannotDoCommand = 500048,
    /// <summary>
    /// 战团标签数量超过上限
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_TagCountLimit")] LegionTagCountLimit = 500049,
    /// <summary>
    /// 战团战关闭
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_BattleClosed")] LegionBattleClosed = 500050,
    /// <summary>
    /// 战团名长度不符合要求
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_NameLenError")] LegionNameLenError = 500051,
    /// <summary>
    /// 战团解散指挥官错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_DismissRegimentalCommanderErr")] LegionDismissRegimentalCommanderErr = 500052,
    /// <summary>
    /// 战团战日志记录结尾
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_BattleLogEnd")] LegionBattleLogEnd = 500053,
    /// <summary>
    /// 战团名字含有非法字符
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_NameTxtHasInvalidChar")] LegionNameTxtHasInvalidChar = 500054,
    /// <summary>
    /// This is one of three joined-state Legion codes with separate values: LegionAlreadyIn
    /// (500018), LegionAlreadyJoined (500026) and this one. A check meant to cover any of them has
    /// to name all three.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_YouAlreadyJoined")] LegionYouAlreadyJoined = 500055,
    /// <summary>
    /// 招募位置人数为空
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_HireCountEmpty")] LegionHireCountEmpty = 500056,
    /// <summary>
    /// 招募位置人数超过，重置后提交
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_HireCountError")] LegionHireCountError = 500057,
    /// <summary>
    /// 招募支援时间错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_HireNotInvalid")] LegionHireNotInvalid = 500058,
    /// <summary>
    /// 玩家已发布招募信息
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_IsHirePosted")] LegionIsHirePosted = 500059,
    /// <summary>
    /// 发起异常信息错误，发起战团未收到招募信息
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_HireNotPost")] LegionHireNotPost = 500060,
    /// <summary>
    /// 支援人数已满
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_MercenaryFull")] LegionMercenaryFull = 500061,
    /// <summary>
    /// 重复申请
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_MercenaryApplyExist")] LegionMercenaryApplyExist = 500062,
    /// <summary>
    /// 支援完成，无招募位置
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_MercenaryDone")] LegionMercenaryDone = 500063,
    /// <summary>
    /// 等级不足
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_MercenaryAppleLevelNotEnough")] LegionMercenaryAppleLevelNotEnough = 500064,
    /// <summary>
    /// 申请对象不存在
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_MercenaryApproveTargetNotExist")] LegionMercenaryApproveTargetNotExist = 500065,
    /// <summary>
    /// 非法请求，战团成员发起雇佣申请
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_MercenaryLegionMemberCanNotApply")] LegionMercenaryLegionMemberCanNotApply = 500066,
    /// <summary>
    /// 已发布支援信息
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_TargetIsMercenary")] LegionTargetIsMercenary = 500067,
    /// <summary>
    /// 已经是支援成员
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_MercenaryIsMember")] LegionMercenaryIsMember = 500068,
    /// <summary>
    /// 支援报到状态错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_MercenaryCannotSignUp")] LegionMercenaryCannotSignUp = 500069,
    /// <summary>
    /// 支援未报到
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_MercenaryNotSignUp")] LegionMercenaryNotSignUp = 500070,
    /// <summary>
    /// 支援报到状态错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_MercenarySignUpStatusError")] LegionMercenarySignUpStatusError = 500071,
    /// <summary>
    /// 战团已解散
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_MercenaryNotFound")] LegionMercenaryNotFound = 500072,
    /// <summary>
    /// 排序类型错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_MercenarySortTypeError")] LegionMercenarySortTypeError = 500073,
    /// <summary>
    /// 发起战斗地块位置在建筑
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_BattleCannotAttackInBuilding")] LegionBattleCannotAttackInBuilding = 500074,
    /// <summary>
    /// 勾选成员状态不正确
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_MemberStatusCannotSetSelect")] LegionMemberStatusCannotSetSelect = 500075,
    /// <summary>
    /// 重新刷新成员列表
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_MemberStatusCannotSetLock")] LegionMemberStatusCannotSetLock = 500076,
    /// <summary>
    /// 异常错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_SelectMemberNotExist")] LegionSelectMemberNotExist = 500077,
    /// <summary>
    /// 支援申请退出失败，状态错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_MercenaryApplyExitCannotPost")] LegionMercenaryApplyExitCannotPost = 500078,
    /// <summary>
    /// 勾选成员已满
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_SelectedMemberFull")] LegionSelectedMemberFull = 500079,
    /// <summary>
    /// 勾选成员状态不正确
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_MemberStatusCannotSetUnselect")] LegionMemberStatusCannotSetUnselect = 500080,
    /// <summary>
    /// 玩家账号不存在
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Legion_AccountNotExist")] LegionAccountNotExist = 500081,
    /// <summary>
    /// BattlePass
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("BattlePass_NoJoined")] BattlePassNoJoined = 510050,
    /// <summary>
    /// 没有奖励
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("BattlePass_NoRewards")] BattlePassNoRewards = 510051,
    /// <summary>
    /// 配置错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("BattlePass_CfgError")] BattlePassCfgError = 510052,
    /// <summary>
    /// 购买等级花费不足
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("BattlePass_BuyLevelCostNotEnough")] BattlePassBuyLevelCostNotEnough = 510053,
    /// <summary>
    /// 购买次数达到上限
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("BattlePass_BuyLevelLimit")] BattlePassBuyLevelLimit = 510054,
    /// <summary>
    /// MonthlyPass
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("MonthlyPass_AlreadyHave")] MonthlyPassAlreadyHave = 510060,
    /// <summary>
    /// 配置错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("MonthlyPass_CfgNotExist")] MonthlyPassCfgNotExist = 510061,
    /// <summary>
    /// 奖项未领取
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("MonthlyPass_NotQualified")] MonthlyPassNotQualified = 510062,
    /// <summary>
    /// 参数错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("MonthlyPass_ClaimParamError")] MonthlyPassClaimParamError = 510063,
    /// <summary>
    /// 月卡奖励已经领取
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("MonthlyPass_AwardClaimed")] MonthlyPassAwardClaimed = 510064,
    /// <summary>
    /// 超过购买次数
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("MonthlyPass_PurchaseMaxTimeError")] MonthlyPassPurchaseMaxTimeError = 510065,
    /// <summary>
    /// Activity
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Activity_SevenDaySign_NoSignValid")] ActivitySevenDaySignNoSignValid = 520000,
    /// <summary>
    /// 今天已签到
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Activity_SevenDaySign_NoMoreSign")] ActivitySevenDaySignNoMoreSign = 520001,
    /// <summary>
    /// Activity
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Activity_SchemaError")] ActivitySchemaError = 520002,
    /// <summary>
    /// 活动不存在
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Activity_NotExist")] ActivityNotExist = 520003,
    /// <summary>
    /// 活动没有进行中
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Activity_NotRunning")] ActivityNotRunning = 520004,
    /// <summary>
    /// 没有可领取的奖励
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Activity_NoReward")] ActivityNoReward = 520005,
    /// <summary>
    /// 解锁道具不足                                    
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("VehicleDevelopment_Item_NotEnough")] VehicleDevelopmentItemNotEnough = 520006,
    /// <summary>
    /// 账号绑定
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Account_BindMailExist")] AccountBindMailExist = 530000,
    /// <summary>
    /// 账号绑定
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Account_BindFacebookExist")] AccountBindFacebookExist = 530001,
    /// <summary>
    /// 账号参数错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Account_BindParamError")] AccountBindParamError = 530002,
    /// <summary>
    /// 账号认证失败
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Account_AuthError")] AccountAuthError = 530003,
    /// <summary>
    /// 账号服务器连接失败
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Account_RedisError")] AccountRedisError = 530004,
    /// <summary>
    /// 账号服务器内部发生了错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Account_DataError")] AccountDataError = 530005,
    /// <summary>
    /// 账号系统服务器内部发生了错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Account_SystemError")] AccountSystemError = 530006,
    /// <summary>
    /// This is the last Account code. The block runs from 530000 to 530007 without gaps, and
    /// nothing is defined between here and the start of LegionPve at 540000.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Account_VerifyEmailError")] AccountVerifyEmailError = 530007,
    /// <summary>
    /// LegionPve
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("LegionPve_SeasonSchemaError")] LegionPveSeasonSchemaError = 540000,
    /// <summary>
    /// Similar closed-state codes exist at PvpClosed (32014) and LegionBattleClosed (500050). Each
    /// is a separate value and has to be compared on its own.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("LegionPve_Closed")] LegionPveClosed = 540001,
    /// <summary>
    /// The identifier ends in Iderror, while the OriginalName is LegionPve_MapIDError, and protobuf
    /// JSON writes and reads the OriginalName form. The other map codes in this block are
    /// LegionPveMapSchemaError (540003), LegionPveMapCostNotEnough (540004) and
    /// LegionPveMapNotUnlock (540011).
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("LegionPve_MapIDError")] LegionPveMapIderror = 540002,
    /// <summary>
    /// 地图参数错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("LegionPve_MapSchemaError")] LegionPveMapSchemaError = 540003,
    /// <summary>
    /// 开始战斗的消耗不足
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("LegionPve_MapCostNotEnough")] LegionPveMapCostNotEnough = 540004,
    /// <summary>
    /// 队伍数量参数错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("LegionPve_TeamCountError")] LegionPveTeamCountError = 540005,
    /// <summary>
    /// 提交的生物配置不存在
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("LegionPve_TeamCharacterSchemaError")] LegionPveTeamCharacterSchemaError = 540006,
    /// <summary>
    /// 上传的角色重复了
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("LegionPve_TeamUnitDuplicate")] LegionPveTeamUnitDuplicate = 540007,
    /// <summary>
    /// 提交的载具配置不存在
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("LegionPve_TeamVehicleSchemaError")] LegionPveTeamVehicleSchemaError = 540008,
    /// <summary>
    /// 提交的强度不符
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("LegionPve_TeamPowerScoreError")] LegionPveTeamPowerScoreError = 540009,
    /// <summary>
    /// 目前已经处理在副本中了
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("LegionPve_BattleExist")] LegionPveBattleExist = 540010,
    /// <summary>
    /// 地图没有解锁
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("LegionPve_MapNotUnlock")] LegionPveMapNotUnlock = 540011,
    /// <summary>
    /// 副本战斗记录不存在
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("LegionPve_BattleNotExist")] LegionPveBattleNotExist = 540012,
    /// <summary>
    /// 棋子配置错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("LegionPve_ChessmanSchemaError")] LegionPveChessmanSchemaError = 540013,
    /// <summary>
    /// 棋子信息错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("LegionPve_ChessmanError")] LegionPveChessmanError = 540014,
    /// <summary>
    /// 复活的参数错误
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("LegionPve_ResurrectionParamError")] LegionPveResurrectionParamError = 540015,
    /// <summary>
    /// 复活的目标不存在
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("LegionPve_ResurrectionTargetNotExist")] LegionPveResurrectionTargetNotExist = 540016,
    /// <summary>
    /// 复活的目标没有死亡
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("LegionPve_ResurrectionTargetNotDead")] LegionPveResurrectionTargetNotDead = 540017,
    /// <summary>
    /// 复活的费用不足
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("LegionPve_ResurrectionItemNotEnough")] LegionPveResurrectionItemNotEnough = 540018,
    /// <summary>
    /// buff
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("Buff_SchemaNotExist")] BuffSchemaNotExist = 550001,
    /// <summary>
    /// PremiumAccount
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("PremiumAccount_PurchaseMaxTimeError")] PremiumAccountPurchaseMaxTimeError = 560000,
    /// <summary>
    /// This is the second and last PremiumAccount value. Nothing is defined from 560002 until the
    /// identity codes begin at 600000.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("PremiumAccount_NotActivated")] PremiumAccountNotActivated = 560001,
    /// <summary>
    /// 实名认证
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("IdentityAuth_Failed")] IdentityAuthFailed = 600000,
    /// <summary>
    /// The identity codes are spread across 600000, a 601000 group and a 602000 group rather than
    /// forming one run. Any value in between, such as 601002, is not a member.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("IdentityAuth_SystemError")] IdentityAuthSystemError = 601001,
    /// <summary>
    /// This is four above IdentityAuthSystemError and in the same 601000 group.
    /// IdentityAuthParamError (601012) is the only other member of that group, although it is
    /// declared after the 602001 code.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("IdentityAuth_IpError")] IdentityAuthIpError = 601005,
    /// <summary>
    /// This starts the 602000 group, whose only other member is IdentityAuthNameError (602005). The
    /// identifier spells the segment Idnum, while the OriginalName keeps IDNum, and text lookups
    /// must use the latter.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("IdentityAuth_IDNumError")] IdentityAuthIdnumError = 602001,
    /// <summary>
    /// This member is declared out of numeric order, after 602001. Declaration order has no effect
    /// on values, but Enum.GetValues returns members sorted by value, so there this one comes
    /// before IdentityAuthIdnumError. Code that relies on declaration order would see a different
    /// sequence.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("IdentityAuth_ParamError")] IdentityAuthParamError = 601012,
    /// <summary>
    /// This is the highest value and the last declared member. At 602005 it is far below the int32
    /// limit of 2147483647, so every member fits the protobuf int32 enum range. It also comes last
    /// in the sorted order that Enum.GetValues returns.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalName("IdentityAuth_NameError")] IdentityAuthNameError = 602005,
  }
}
