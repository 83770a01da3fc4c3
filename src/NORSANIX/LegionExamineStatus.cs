/*
 * Protobuf enum of review outcomes for a legion application. The unset value 0 also means not yet
 * reviewed, so a missing field reads as pending.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace NORSANIX {

  #region Enums

  /// <summary>
  /// 军团审核状态
  /// </summary>
  public enum LegionExamineStatus {
    [pbr::OriginalName("Lg_None")] LgNone = 0, // 未审核
    [pbr::OriginalName("Lg_Pass")] LgPass = 1, // 通过审核
    [pbr::OriginalName("Lg_Reject")] LgReject = 2, // 驳回
    [pbr::OriginalName("Lg_Joined")] LgJoined = 3, // 已加入其他军团
  }

  #endregion

}
