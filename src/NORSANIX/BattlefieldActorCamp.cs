/*
 * Protobuf enum naming the camp a battlefield actor belongs to. It has the two sides A and B, plus
 * a headquarters value and a stronghold value for each side.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace NORSANIX {

  #region Enums

  /// <summary>
  /// 阵营
  /// </summary>
  public enum BattlefieldActorCamp {
    [pbr::OriginalName("BAC_None")] BacNone = 0,
    [pbr::OriginalName("CampA")] CampA = 1, // 阵营A
    [pbr::OriginalName("CampB")] CampB = 2, // 阵营B
    [pbr::OriginalName("CampMax")] CampMax = 3, // 阵营最大数量
    /// <summary>
    /// Values 4 to 7 come after CampMax (3), so a range that ends at CampMax covers only BacNone,
    /// CampA and CampB.
    /// </summary>
    [pbr::OriginalName("CampASource")] CampAsource = 4, // 阵营A总部
    [pbr::OriginalName("CampABuilding")] CampAbuilding = 5, // 阵营A据点
    [pbr::OriginalName("CampBSource")] CampBsource = 6, // 阵营B总部
    [pbr::OriginalName("CampBBuilding")] CampBbuilding = 7, // 阵营B据点
  }

  #endregion

}
