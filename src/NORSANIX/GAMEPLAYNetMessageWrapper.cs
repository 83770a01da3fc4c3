/*
 * Defines the integer enums used by the NORSANIX protobuf messages for login data, purchase
 * platforms, refund punishment, nicknames, tasks, team pages, updates and upgrades. Each member's
 * number is the value written on the wire. The OriginalName attribute keeps the spelling from the
 * schema, which Google.Protobuf reflection and its JSON formatting use.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NORSANIX {
  #region Enums
  /// <summary>
  /// Account and Password are 0 and 1, and PhxhldMax is 2. That is the count of the members before
  /// it, one past the last real index.
  /// </summary>
  public enum PHXHLoginData {
    [pbr::OriginalName("Account")] Account = 0,
    [pbr::OriginalName("Password")] Password = 1,
    [pbr::OriginalName("PHXHLD_Max")] PhxhldMax = 2,
  }

  /// <summary>
  /// PpMax works the same way: it equals 2, the number of members listed before it.
  /// </summary>
  public enum PhxhPhoneLoginData {
    [pbr::OriginalName("PhoneNumber")] PhoneNumber = 0,
    [pbr::OriginalName("PPAccessToken")] PpaccessToken = 1,
    [pbr::OriginalName("PP_Max")] PpMax = 2,
  }

  public enum PurchasePlatform {
    /// <summary>
    /// Zero is what an unset field of this type reads as, so a message that never sets its platform
    /// reports Ppnone.
    /// </summary>
    [pbr::OriginalName("PPNone")] Ppnone = 0,
    [pbr::OriginalName("IOS")] Ios = 1,
    [pbr::OriginalName("Android")] Android = 2,
    [pbr::OriginalName("Standalone")] Standalone = 3,
  }

  public enum RefundPunishmentLevelFlag {
    [pbr::OriginalName("RNone")] Rnone = 0,
    [pbr::OriginalName("R_1")] R1 = 1,
    [pbr::OriginalName("R_2")] R2 = 2,
  }

  public enum SetNickNameType {
    [pbr::OriginalName("NewGuide")] NewGuide = 0,
    [pbr::OriginalName("Lobby")] Lobby = 1,
  }

  /// <summary>
  /// TapTapLdMax is 2, one past MacKey, like the other _Max members.
  /// </summary>
  public enum TapTapLoginData {
    [pbr::OriginalName("AccessToken")] AccessToken = 0,
    [pbr::OriginalName("MacKey")] MacKey = 1,
    [pbr::OriginalName("TapTapLD_Max")] TapTapLdMax = 2,
  }

  public enum TaskEventType {
    [pbr::OriginalName("TaskEvent_Show")] TaskEventShow = 0,
    [pbr::OriginalName("TaskEvent_Change")] TaskEventChange = 1,
    [pbr::OriginalName("TaskEvent_Done")] TaskEventDone = 2,
  }

  public enum TaskStatus {
    [pbr::OriginalName("TSInvalid")] Tsinvalid = 0,
    [pbr::OriginalName("NewTask")] NewTask = 1,
    [pbr::OriginalName("TSClaimed")] Tsclaimed = 2,
    [pbr::OriginalName("Done")] Done = 3,
  }

  public enum TeamPage {
    [pbr::OriginalName("PVE")] Pve = 0,
    [pbr::OriginalName("LegionBattle")] LegionBattle = 1,
  }

  public enum UpdateType {
    [pbr::OriginalName("Up_None")] UpNone = 0,
    [pbr::OriginalName("Up_All")] UpAll = 1,
    [pbr::OriginalName("Up_Request")] UpRequest = 2,
    [pbr::OriginalName("Up_Change")] UpChange = 3,
    [pbr::OriginalName("Up_Login")] UpLogin = 4,
    [pbr::OriginalName("Up_News")] UpNews = 5,
    [pbr::OriginalName("Up_Clear")] UpClear = 6,
  }

  public enum UpgradeType {
    [pbr::OriginalName("UT_None")] UtNone = 0,
    [pbr::OriginalName("UT_Level")] UtLevel = 1,
    [pbr::OriginalName("UT_Break")] UtBreak = 2,
    [pbr::OriginalName("UT_UltraSkill")] UtUltraSkill = 3,
    [pbr::OriginalName("UT_Awake")] UtAwake = 4,
    /// <summary>
    /// UiMax is 5, one past UtAwake, the highest real upgrade kind.
    /// </summary>
    [pbr::OriginalName("UI_Max")] UiMax = 5,
  }

  #endregion

}

#endregion Designer generated code
