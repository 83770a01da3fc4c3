/*
 * Protobuf enum of legion battle sign-up state: LbssNone, which is 0 and also the unset value, or
 * Signed (1).
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace NORSANIX {

  #region Enums

  /// <summary>
  /// 军团战报名状态
  /// </summary>
  public enum LegionBattleSignStatus {
    [pbr::OriginalName("LBSS_None")] LbssNone = 0,
    [pbr::OriginalName("Signed")] Signed = 1,
  }

  #endregion

}
