/*
 * Protobuf enum of legion battle team states: none, set, locked and ok, numbered 0 to 3 in that
 * order. Zero also serves as the unset value.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace NORSANIX {

  #region Enums

  /// <summary>
  /// 军团战组队状态
  /// </summary>
  public enum LegionBattleTeamStatus {
    [pbr::OriginalName("LBTS_None")] LbtsNone = 0,
    [pbr::OriginalName("LBTS_Set")] LbtsSet = 1,
    [pbr::OriginalName("LBTS_Lock")] LbtsLock = 2,
    [pbr::OriginalName("LBTS_Ok")] LbtsOk = 3,
  }

  #endregion

}
