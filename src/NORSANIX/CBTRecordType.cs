/*
 * Protobuf enum marking a CBT record as no (0) or yes (1), so an unset field reads as CbtNo.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace NORSANIX {

  #region Enums

  public enum CBTRecordType {
    [pbr::OriginalName("CBT_No")] CbtNo = 0,
    [pbr::OriginalName("CBT_Yes")] CbtYes = 1,
  }

  #endregion

}
