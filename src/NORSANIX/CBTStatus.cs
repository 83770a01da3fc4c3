/*
 * Protobuf enum of CBT rebate states: none, rebated, not joined and mail expired.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace NORSANIX {

  #region Enums

  /// <summary>
  /// CBT返利
  /// </summary>
  public enum CBTStatus {
    /// <summary>
    /// A field left unset decodes as CbtNone, value 0, and not as CbtNoJoin, even though CbtNoJoin
    /// is described as the default.
    /// </summary>
    [pbr::OriginalName("CBT_None")] CbtNone = 0,
    [pbr::OriginalName("CBT_Rebated")] CbtRebated = 1,
    /// <summary>
    /// 未参与（默认）
    /// </summary>
    [pbr::OriginalName("CBT_NoJoin")] CbtNoJoin = 2,
    /// <summary>
    /// 已邮件过期
    /// </summary>
    [pbr::OriginalName("CBT_Expired")] CbtExpired = 3,
  }

  #endregion

}
