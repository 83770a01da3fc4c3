using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace NORSANIX {

  #region Enums

  /// <summary>
  /// This enum uses PreferredAlias = false on members that share values: MaxLevelStar,
  /// MaxTeamPlayerSkill and MaxCharacterSkill all equal 3, so value 3 maps to more than one name.
  /// </summary>
  public enum GlobalDefine {
    [pbr::OriginalName("GD_None")] GdNone = 0,
    /// <summary>
    /// 一星通关
    /// </summary>
    [pbr::OriginalName("LevelStar_1")] LevelStar1 = 1,
    /// <summary>
    /// This is a two-star clear; a three-star clear is MaxLevelStar.
    /// </summary>
    [pbr::OriginalName("LevelStar_2")] LevelStar2 = 2,
    /// <summary>
    /// 最大星级
    /// </summary>
    [pbr::OriginalName("MaxLevelStar")] MaxLevelStar = 3,
    /// <summary>
    /// This is the longest team name allowed; whether it counts characters or bytes cannot be told
    /// from here.
    /// </summary>
    [pbr::OriginalName("MaxTeamNameLength")] MaxTeamNameLength = 24,
    /// <summary>
    /// 战队上阵最大星将数量
    /// </summary>
    [pbr::OriginalName("MaxTeamPlayerSkill", PreferredAlias = false)] MaxTeamPlayerSkill = 3,
    /// <summary>
    /// 机器人 sActor id 的开始值
    /// </summary>
    [pbr::OriginalName("RobotActorID")] RobotActorId = 10,
    /// <summary>
    /// 机器人Mac sActor id 的开始值
    /// </summary>
    [pbr::OriginalName("RobotMacActorID")] RobotMacActorId = 30,
    /// <summary>
    /// 属性偏移值基础
    /// </summary>
    [pbr::OriginalName("SignOffset")] SignOffset = 10000,
    /// <summary>
    /// 最大装配技能数量
    /// </summary>
    [pbr::OriginalName("MaxCharacterSkill", PreferredAlias = false)] MaxCharacterSkill = 3,
    /// <summary>
    /// 赛季开始ID
    /// </summary>
    [pbr::OriginalName("PvpSeasonStartID")] PvpSeasonStartId = 100,
  }

  #endregion

}
