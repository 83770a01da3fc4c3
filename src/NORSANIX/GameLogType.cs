/*
 * Protobuf enum of game log record types. Besides the unset value GltNone, the only type defined
 * is ItemDel (1).
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace NORSANIX {

  #region Enums

  /// <summary>
  /// 游戏日志记录
  /// </summary>
  public enum GameLogType {
    [pbr::OriginalName("GLT_None")] GltNone = 0,
    [pbr::OriginalName("ItemDel")] ItemDel = 1,
  }

  #endregion

}
