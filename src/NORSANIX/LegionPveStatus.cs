/*
 * Protobuf enum of whether legion PvE is open. Open and close use 1000 and 1001 rather than 1 and
 * 2, so a check against 1 or 2 matches neither state.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace NORSANIX {

  #region Enums

  public enum LegionPveStatus {
    [pbr::OriginalName("LPS_None")] LpsNone = 0,
    /// <summary>
    /// 开放状态
    /// </summary>
    [pbr::OriginalName("LPS_Open")] LpsOpen = 1000,
    /// <summary>
    /// 关闭状态
    /// </summary>
    [pbr::OriginalName("LPS_Close")] LpsClose = 1001,
  }

  #endregion

}
