/*
 * Protobuf enum of a level star's state: none (0), done (1) and rewarded (2). The values rise as a
 * star moves from reached to claimed.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace NORSANIX {

  #region Enums

  /// <summary>
  /// 关卡星级状态
  /// </summary>
  public enum LevelStarStatus {
    [pbr::OriginalName("LSS_None")] LssNone = 0,
    [pbr::OriginalName("LSS_Done")] LssDone = 1,
    [pbr::OriginalName("LSS_Rewarded")] LssRewarded = 2,
  }

  #endregion

}
