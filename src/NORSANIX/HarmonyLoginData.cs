/*
 * Protobuf enum of slots for Harmony login data: the SDK auth code, the game login type and the
 * player id. HMax equals the slot count, three.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace NORSANIX {

  #region Enums

  public enum HarmonyLoginData {
    [pbr::OriginalName("HAuthCode")] HauthCode = 0, // SDK登录授权码
    [pbr::OriginalName("HGameLoginType")] HgameLoginType = 1, // 游戏登录类型(参考HGameLoginType)
    [pbr::OriginalName("HGamePlayerId")] HgamePlayerId = 2, // 玩家id
    [pbr::OriginalName("H_Max")] HMax = 3,
  }

  #endregion

}
