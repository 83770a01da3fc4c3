using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace NORSANIX {

  #region Enums

  /// <summary>
  /// These are bit flags and can be combined with OR; each bit marks one kind of changed data.
  /// </summary>
  public enum LegionPveUpdateFlag {
    /// <summary>
    /// 无数据变化
    /// </summary>
    [pbr::OriginalName("LegionPveUpdateFlag_None")] None = 0,
    /// <summary>
    /// 有手动指令
    /// </summary>
    [pbr::OriginalName("LegionPveUpdateFlag_ManualData")] ManualData = 1,
    /// <summary>
    /// 有ai指令
    /// </summary>
    [pbr::OriginalName("LegionPveUpdateFlag_AiData")] AiData = 2,
    /// <summary>
    /// 有战报数据变化
    /// </summary>
    [pbr::OriginalName("LegionPveUpdateFlag_Records")] Records = 4,
    /// <summary>
    /// 角色编队消耗数据发生变化
    /// </summary>
    [pbr::OriginalName("LegionPveUpdateFlag_UsedData")] UsedData = 8,
    /// <summary>
    /// 怪物HP发生变化
    /// </summary>
    [pbr::OriginalName("LegionPveUpdateFlag_HpData")] HpData = 16,
    /// <summary>
    /// 所有数据
    /// </summary>
    [pbr::OriginalName("LegionPveUpdateFlag_ALL")] All = 31,
  }

  #endregion

}
