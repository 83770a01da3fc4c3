/*
 * Protobuf enum of a legion PvE battle result: win (1) or lose (2). LpeNone (0) stands for no
 * result and is also what an unset field decodes to.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace NORSANIX {

  #region Enums

  /// <summary>
  /// 战斗结果
  /// </summary>
  public enum LegionPveEndType {
    [pbr::OriginalName("LPE_None")] LpeNone = 0,
    [pbr::OriginalName("LPE_Win")] LpeWin = 1,
    [pbr::OriginalName("LPE_Lose")] LpeLose = 2,
  }

  #endregion

}
