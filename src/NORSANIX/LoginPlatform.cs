/*
 * Protobuf enum of login platform: Android (0) or iOS (1), so an unset field reads as Android.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace NORSANIX {

  #region Enums

  public enum LoginPlatform {
    [pbr::OriginalName("LAndroid")] Landroid = 0,
    [pbr::OriginalName("LIOS")] Lios = 1,
  }

  #endregion

}
