/*
 * Protobuf enum of slots for Bilibili login data: the access token (0) and the account uid (1).
 * BbMax equals the slot count, two.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace NORSANIX {

  #region Enums

  public enum BiliBiliLoginData {
    [pbr::OriginalName("BAccessToken")] BaccessToken = 0, // access_token（有效时长暂定一天）
    [pbr::OriginalName("BUid")] Buid = 1, // 对应B站统一账号uid
    [pbr::OriginalName("BB_Max")] BbMax = 2,
  }

  #endregion

}
