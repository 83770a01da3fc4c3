/*
 * Protobuf enum of how members join a legion: manual review (1) or automatic (2), with LgENone (0)
 * as the unset value.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace NORSANIX {

  #region Enums

  /// <summary>
  /// 入团方式
  /// </summary>
  public enum LegionExamineType {
    [pbr::OriginalName("Lg_E_None")] LgENone = 0,
    [pbr::OriginalName("Lg_E_Manual")] LgEManual = 1,
    [pbr::OriginalName("Lg_E_Auto")] LgEAuto = 2,
  }

  #endregion

}
