/*
 * Protobuf enum of slots for Firebase login data: the ID token (0) and the Facebook account (1).
 * FbldMax equals the slot count, two.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace NORSANIX {

  #region Enums

  public enum FirebaseLoginData {
    [pbr::OriginalName("IDToken")] Idtoken = 0, // token
    [pbr::OriginalName("FacebookAccount")] FacebookAccount = 1, // Facebook账户
    [pbr::OriginalName("FBLD_Max")] FbldMax = 2,
  }

  #endregion

}
