/*
 * Protobuf enum of how a legion battle prize was decided: fortress occupation, score comparison,
 * no opponent, or an empty team. FortressOccupy is 0, so it is also the unset value.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace NORSANIX {

  #region Enums

  /// <summary>
  /// 军团战奖励类型
  /// </summary>
  public enum LegionBattlePrizeType {
    [pbr::OriginalName("FortressOccupy")] FortressOccupy = 0,
    [pbr::OriginalName("ScoreCompare")] ScoreCompare = 1,
    [pbr::OriginalName("Unopposed")] Unopposed = 2,
    [pbr::OriginalName("TeamEmpty")] TeamEmpty = 3,
  }

  #endregion

}
