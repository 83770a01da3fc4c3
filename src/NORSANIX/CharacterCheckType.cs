/*
 * Protobuf enum for a character check result, no (0) or yes (1), so an unset field reads as CNo.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace NORSANIX {

  #region Enums

  public enum CharacterCheckType {
    [pbr::OriginalName("C_No")] CNo = 0,
    [pbr::OriginalName("C_Yes")] CYes = 1,
  }

  #endregion

}
