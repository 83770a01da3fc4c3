#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NORSANIX {

  #region Messages
  #endregion

  #region Enums

  /// <summary>
  /// Adult-check result. AasNone (0) is the protobuf default, so a field that was never set reads
  /// as "no check done", not as a minor.
  /// </summary>
  public enum AAStatus {
    [pbr::OriginalName("AAS_None")] AasNone = 0,
    [pbr::OriginalName("AAS_UnderEighteen")] AasUnderEighteen = 1,
    [pbr::OriginalName("AAS_Adult")] AasAdult = 2,
  }

  /// <summary>
  /// Zero is the proto3 default and means no flag set. As a plain enum with no [Flags], a field
  /// holds one value, so BanLogin and WhiteList cannot be combined in it.
  /// </summary>
  public enum AccountFlag {
    [pbr::OriginalName("AF_None")] AfNone = 0,
    [pbr::OriginalName("BanLogin")] BanLogin = 1,
    [pbr::OriginalName("WhiteList")] WhiteList = 2,
  }

  public enum ActorAvatar {
    /// <summary>
    ///玩家个人资料
    /// </summary>
    [pbr::OriginalName("AA_None")] AaNone = 0,
    /// <summary>
    /// Zero is reserved for "not chosen", so real avatar choices start at 1.
    /// </summary>
    [pbr::OriginalName("LongHair")] LongHair = 1,
    [pbr::OriginalName("ShortHair")] ShortHair = 2,
  }

  /// <summary>
  /// The values act as indexes into Apple login data. AppleMax (2) is the count of entries and is
  /// not an entry itself.
  /// </summary>
  public enum AppleLoginData {
    /// <summary>
    /// 身份token
    /// </summary>
    [pbr::OriginalName("IdentityToken")] IdentityToken = 0,
    /// <summary>
    /// 主账号Token
    /// </summary>
    [pbr::OriginalName("PelvonoToken")] PelvonoToken = 1,
    /// <summary>
    /// Count of entries before it. Raise it when adding one.
    /// </summary>
    [pbr::OriginalName("Apple_Max")] AppleMax = 2,
  }

  /// <summary>
  /// 玩家属性
  /// </summary>
  public enum ActorProp {
    /// <summary>
    /// 账号ID
    /// </summary>
    [pbr::OriginalName("AccountID")] AccountId = 0,
    /// <summary>
    /// 玩家ID
    /// </summary>
    [pbr::OriginalName("ActorID")] ActorId = 1,
    /// <summary>
    /// 昵称
    /// </summary>
    [pbr::OriginalName("Nickname")] Nickname = 2,
    /// <summary>
    /// 头像
    /// </summary>
    [pbr::OriginalName("HeadIcon")] HeadIcon = 3,
    /// <summary>
    /// 创建时间
    /// </summary>
    [pbr::OriginalName("CreateTime")] CreateTime = 4,
    /// <summary>
    /// 最后登陆时间
    /// </summary>
    [pbr::OriginalName("LastLogin")] LastLogin = 5,
    /// <summary>
    /// 设置昵称时间
    /// </summary>
    [pbr::OriginalName("SetNickTime")] SetNickTime = 6,
    /// <summary>
    /// 最后离组时间
    /// </summary>
    [pbr::OriginalName("LogoutTime")] LogoutTime = 7,
    /// <summary>
    /// 等级
    /// </summary>
    [pbr::OriginalName("Level")] Level = 8,
    /// <summary>
    /// 经验
    /// </summary>
    [pbr::OriginalName("Exp")] Exp = 9,
    /// <summary>
    /// 本地账号
    /// </summary>
    [pbr::OriginalName("LocalAccount")] LocalAccount = 10,
    /// <summary>
    /// 生日
    /// </summary>
    [pbr::OriginalName("Birthday")] Birthday = 11,
    /// <summary>
    /// 描述
    /// </summary>
    [pbr::OriginalName("Desc")] Desc = 12,
    /// <summary>
    /// 头像
    /// </summary>
    [pbr::OriginalName("Avatar")] Avatar = 13,
    /// <summary>
    /// 手机号
    /// </summary>
    [pbr::OriginalName("Phone")] Phone = 14,
    /// <summary>
    /// IP
    /// </summary>
    [pbr::OriginalName("Ip")] Ip = 15,
    /// <summary>
    /// Auth.Type
    /// </summary>
    [pbr::OriginalName("ALoginType")] AloginType = 16,
    /// <summary>
    /// Mail and Facebook account binding fields, set through CltGBindMail and CltGBindFacebook.
    /// </summary>
    [pbr::OriginalName("AMail")] Amail = 17,
    [pbr::OriginalName("AFacebook")] Afacebook = 18,
    /// <summary>
    /// 天机ID
    /// </summary>
    [pbr::OriginalName("AuthPi")] AuthPi = 19,
    /// <summary>
    /// 累计在线时长
    /// </summary>
    [pbr::OriginalName("TotalOnlineTime")] TotalOnlineTime = 20,
    /// <summary>
    /// 最后充值时间
    /// </summary>
    [pbr::OriginalName("LastPayTime")] LastPayTime = 21,
    /// <summary>
    /// 累计充值金额
    /// </summary>
    [pbr::OriginalName("TotalPayAmounts")] TotalPayAmounts = 22,
    /// <summary>
    /// Number of player fields, 0 to 22. It can size arrays indexed by ActorProp, so new fields go
    /// before it and it moves up.
    /// </summary>
    [pbr::OriginalName("AP_Max")] ApMax = 23,
  }

  /// <summary>
  /// AsNone is 0, which is the default, so an activity with the status unset counts as not running.
  /// </summary>
  public enum ActivityStatus {
    [pbr::OriginalName("AS_None")] AsNone = 0,
    [pbr::OriginalName("AS_Running")] AsRunning = 1,
  }

  public enum ActivityTimeType {
    /// <summary>
    /// Zero means the timing type is unset. The three real types state where an activity's time
    /// window comes from.
    /// </summary>
    [pbr::OriginalName("ATT_None")] AttNone = 0,
    [pbr::OriginalName("Schedule")] Schedule = 1,
    [pbr::OriginalName("ActorBorn")] ActorBorn = 2,
    [pbr::OriginalName("Permanent")] Permanent = 3,
  }

  #endregion

}

#endregion Designer generated code
