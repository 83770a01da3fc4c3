/*
 * Protobuf enum of dispatch states: running (1), finished (2) and claimed (3), with 0 as the unset
 * value.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace NORSANIX {

  #region Enums

  /// <summary>
  /// 派遣状态
  /// </summary>
  public enum DispatchStatus {
    [pbr::OriginalName("DStatus_None")] DstatusNone = 0,
    [pbr::OriginalName("DStatus_Runing")] DstatusRuning = 1, // 运行中状态
    [pbr::OriginalName("DStatus_Finish")] DstatusFinish = 2, // 已完成状态
    /// <summary>
    /// Claimed comes after finished in numeric order, so the values rise as a dispatch moves from
    /// running to claimed.
    /// </summary>
    [pbr::OriginalName("DStatus_Claim")] DstatusClaim = 3, // 已领取状态
  }

  #endregion

}
