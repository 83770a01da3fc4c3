using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace NORSANIX {

  #region Enums

  /// <summary>
  /// 军团战状态
  /// </summary>
  public enum LegionBattleStatus {
    /// <summary>
    /// The values 1 to 4 follow the phase order: sign-up, team forming, team lock, then combat.
    /// </summary>
    [pbr::OriginalName("LBS_None")] LbsNone = 0,
    /// <summary>
    /// 开始接受报名
    /// </summary>
    [pbr::OriginalName("Start")] Start = 1,
    /// <summary>
    /// 开启组队
    /// </summary>
    [pbr::OriginalName("Team")] Team = 2,
    /// <summary>
    /// 锁定组队（此时禁止修改组队）
    /// </summary>
    [pbr::OriginalName("TeamLock")] TeamLock = 3,
    /// <summary>
    /// 战斗阶段
    /// </summary>
    [pbr::OriginalName("Combat")] Combat = 4,
  }

  #endregion

}
