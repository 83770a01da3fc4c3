/*
 * Protobuf enum for an item check result, no (0) or yes (1), so an unset field reads as INo.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace NORSANIX {

  #region Enums

  public enum ItemCheckType {
    [pbr::OriginalName("I_No")] INo = 0,
    [pbr::OriginalName("I_Yes")] IYes = 1,
  }

  #endregion

}
