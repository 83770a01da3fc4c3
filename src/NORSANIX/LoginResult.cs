using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace NORSANIX {

  #region Enums

  /// <summary>
  /// Only Success is zero; any other value is a failure reason.
  /// </summary>
  public enum LoginResult {
    /// <summary>
    /// 登录成功
    /// </summary>
    [pbr::OriginalName("Success")] Success = 0,
    /// <summary>
    /// 系统错误
    /// </summary>
    [pbr::OriginalName("SystemError")] SystemError = 1,
    /// <summary>
    /// 缓存数据库错误
    /// </summary>
    [pbr::OriginalName("RedisError")] RedisError = 2,
    /// <summary>
    /// 其他设备登录
    /// </summary>
    [pbr::OriginalName("LROtherLogin")] LrotherLogin = 3,
    /// <summary>
    /// 数据存储错误
    /// </summary>
    [pbr::OriginalName("DBError")] Dberror = 4,
    /// <summary>
    /// 角色ID无法找到
    /// </summary>
    [pbr::OriginalName("ActorIDError")] ActorIderror = 5,
    /// <summary>
    /// 登录密钥错误
    /// </summary>
    [pbr::OriginalName("LoginKeyError")] LoginKeyError = 6,
    /// <summary>
    /// 登录锁
    /// </summary>
    [pbr::OriginalName("LoginLock")] LoginLock = 7,
    /// <summary>
    /// 账户已从其他设备登录游戏
    /// </summary>
    [pbr::OriginalName("LROtherLoginGame")] LrotherLoginGame = 8,
    /// <summary>
    /// 账户异常状态
    /// </summary>
    [pbr::OriginalName("StatusError")] StatusError = 9,
    /// <summary>
    /// 授权认证失败
    /// </summary>
    [pbr::OriginalName("LoginAuthError")] LoginAuthError = 10,
    /// <summary>
    /// 登录失败-参数
    /// </summary>
    [pbr::OriginalName("LoginParamError")] LoginParamError = 11,
    /// <summary>
    /// 登录超时
    /// </summary>
    [pbr::OriginalName("ReloginTimeout")] ReloginTimeout = 12,
    /// <summary>
    /// 登录key失效
    /// </summary>
    [pbr::OriginalName("ReloginKeyInvalid")] ReloginKeyInvalid = 13,
    /// <summary>
    /// 登录状态错误
    /// </summary>
    [pbr::OriginalName("ReloginStatusError")] ReloginStatusError = 14,
    /// <summary>
    /// 账户无效（账号不存在）
    /// </summary>
    [pbr::OriginalName("AccountInvalid")] AccountInvalid = 15,
    /// <summary>
    /// 服务器未开服
    /// </summary>
    [pbr::OriginalName("ServerNotOpen")] ServerNotOpen = 16,
    /// <summary>
    /// 账户被封禁
    /// </summary>
    [pbr::OriginalName("AccountIsBan")] AccountIsBan = 17,
    /// <summary>
    /// 登录过快
    /// </summary>
    [pbr::OriginalName("LR_TooFast")] LrTooFast = 18,
    /// <summary>
    /// 验证码错误
    /// </summary>
    [pbr::OriginalName("MailCodeError")] MailCodeError = 19,
    /// <summary>
    /// 邮件账号已存在
    /// </summary>
    [pbr::OriginalName("MailAccountExist")] MailAccountExist = 20,
    /// <summary>
    /// 邮件账号不存在
    /// </summary>
    [pbr::OriginalName("MailAccountNotExist")] MailAccountNotExist = 21,
  }

  #endregion

}
