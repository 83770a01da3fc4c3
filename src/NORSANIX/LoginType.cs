/*
 * Declares protobuf-generated enums for login providers, reward, mail and mercenary states, and
 * mail login fields; each member's OriginalName attribute ties the C# name to the schema name that
 * protobuf reflection and JSON formatting use, while the integer value is what goes on the wire.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using OriginalName = global::Google.Protobuf.Reflection.OriginalNameAttribute;
namespace NORSANIX {

  #region Enums
  /// <summary>
  /// LoginType values jump from None at 0 to 1000 upward; renumbering any member changes what
  /// existing serialized data decodes to.
  /// </summary>
  public enum LoginType {
    [pbr::OriginalName("None")] None = 0,
    [pbr::OriginalName("PHXH")] Phxh = 1000,
    [pbr::OriginalName("TapTap")] TapTap = 1001,
    [pbr::OriginalName("Firebase")] Firebase = 1002,
    [pbr::OriginalName("PHXHPhone")] Phxhphone = 1003,
    [pbr::OriginalName("BiliBili")] BiliBili = 1004,
    [pbr::OriginalName("Apple")] Apple = 1005,
    [pbr::OriginalName("Tourist")] Tourist = 1006,
    [pbr::OriginalName("Mail")] Mail = 1007,
    [pbr::OriginalName("Harmony")] Harmony = 1008,
  }

  /// <summary>
  /// MPass奖励状态
  /// </summary>
  public enum MPassRewardStatus {
    /// <summary>
    /// An unset field of this type reads as Mnoe, since proto3 enums default to zero.
    /// </summary>
    [pbr::OriginalName("MNoe")] Mnoe = 0,
    [pbr::OriginalName("MClaim")] Mclaim = 1,
  }

  public enum MailLoginData {
    [pbr::OriginalName("MailAddr")] MailAddr = 0,
    [pbr::OriginalName("MailLD_Type")] MailLdType = 1,
    [pbr::OriginalName("MailLD_Code")] MailLdCode = 2,
    [pbr::OriginalName("MailLD_CodeToken")] MailLdCodeToken = 3,
    [pbr::OriginalName("MailLD_Password")] MailLdPassword = 4,
    /// <summary>
    /// MailLdMax is 5, one past the last real entry, matching the count of the members above it.
    /// </summary>
    [pbr::OriginalName("MailLD_Max")] MailLdMax = 5,
  }

  /// <summary>
  /// 邮件状态
  /// </summary>
  public enum MailStatus {
    [pbr::OriginalName("New")] New = 0,
    [pbr::OriginalName("Opened")] Opened = 1,
    [pbr::OriginalName("Cliamed")] Cliamed = 2,
  }

  public enum MercenaryDataSortType {
    [pbr::OriginalName("MDST_None")] MdstNone = 0,
    [pbr::OriginalName("MDST_Level")] MdstLevel = 1,
    [pbr::OriginalName("MDST_Kill")] MdstKill = 2,
    [pbr::OriginalName("MDST_Medal")] MdstMedal = 3,
    [pbr::OriginalName("MDST_Cost")] MdstCost = 4,
    /// <summary>
    /// MdstMax is 5, one past the last sort key.
    /// </summary>
    [pbr::OriginalName("MDST_Max")] MdstMax = 5,
  }

  /// <summary>
  /// 佣兵报名状态
  /// </summary>
  public enum MercenarySignUpStatus {
    [pbr::OriginalName("MSS_None")] MssNone = 0,
    [pbr::OriginalName("MSS_Ok")] MssOk = 1,
    [pbr::OriginalName("Cancel")] Cancel = 2,
  }

  #endregion

}

#endregion Designer generated code
