/*
 * Protobuf enum of tabs on the legion main screen: base, members, applications and log, numbered 0
 * to 3. LMax equals the tab count, four.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace NORSANIX {

  #region Enums

  /// <summary>
  /// 军团主界面-分页信息
  /// </summary>
  public enum LegionPart {
    [pbr::OriginalName("Base")] Base = 0, // 基地
    [pbr::OriginalName("Member")] Member = 1, // 成员
    [pbr::OriginalName("Apply")] Apply = 2, // 申请
    [pbr::OriginalName("Log")] Log = 3, // 记录
    [pbr::OriginalName("L_Max")] LMax = 4,
  }

  #endregion

}
