/*
 * Protobuf enum of reasons a connection was dropped. DrNone (0) marks a disconnect that is not
 * abnormal, and it is also what an unset field decodes to. Codes 1 to 11 each name one cause, from
 * Full through VersionError.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace NORSANIX {

  #region Enums

  public enum DisconnectReason {
    /// <summary>
    /// 不是异常断连
    /// </summary>
    [pbr::OriginalName("DR_None")] DrNone = 0,
    [pbr::OriginalName("Full")] Full = 1, // 人数满了
    [pbr::OriginalName("HTTimeout")] Httimeout = 2, // 心跳超时
    [pbr::OriginalName("ServerDown")] ServerDown = 3, // 服务器宕机
    [pbr::OriginalName("MsgInvalid")] MsgInvalid = 4, // 消息格式有误
    [pbr::OriginalName("LoginError")] LoginError = 5, // 登录信息错误
    /// <summary>
    /// DrclientLogin means being pushed offline by another login, which is separate from LoginError
    /// (5), a login that carried bad information.
    /// </summary>
    [pbr::OriginalName("DRClientLogin")] DrclientLogin = 6, // 被挤掉线
    [pbr::OriginalName("AuthError")] AuthError = 7, // 授权验证失败
    [pbr::OriginalName("PlayerUnderEighteen")] PlayerUnderEighteen = 8, // 未成年人
    [pbr::OriginalName("DR_AccountIsBan")] DrAccountIsBan = 9, // 账号封停
    [pbr::OriginalName("FightDataError")] FightDataError = 10, // 行军数据被改变和违规行军
    [pbr::OriginalName("VersionError")] VersionError = 11,
  }

  #endregion

}
