/*
 * Protobuf enum of where character experience comes from: passing a level (0) or cultivation (1).
 * Because level pass is 0, it is also what an unset field decodes to.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace NORSANIX {

  #region Enums

  /// <summary>
  /// 星将经验来源
  /// </summary>
  public enum CharacterExpSource {
    [pbr::OriginalName("CES_LevelPass")] CesLevelPass = 0,
    [pbr::OriginalName("CES_Cultivate")] CesCultivate = 1,
  }

  #endregion

}
