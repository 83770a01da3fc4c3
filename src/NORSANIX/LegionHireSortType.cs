/*
 * Protobuf enum of sort keys for the legion squad hire list: level, record and cost, numbered 1 to
 * 3. Zero is unset, and LhstMax (4) is one past the last key.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace NORSANIX {

  #region Enums

  /// <summary>
  /// 军团小队雇佣排序类型
  /// </summary>
  public enum LegionHireSortType {
    [pbr::OriginalName("LHST_None")] LhstNone = 0,
    [pbr::OriginalName("LHST_Level")] LhstLevel = 1,
    [pbr::OriginalName("LHST_Record")] LhstRecord = 2,
    [pbr::OriginalName("LHST_Cost")] LhstCost = 3,
    [pbr::OriginalName("LHST_Max")] LhstMax = 4,
  }

  #endregion

}
