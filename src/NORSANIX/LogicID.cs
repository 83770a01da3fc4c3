/*
 * Protobuf enum of keys for stored logic values. The keys cover day, week and month change times,
 * energy recovery, mail, sign-in, battle pass and monthly pass fields, premium, buffs, refund
 * punishment, authentication and CBT states. The numbers are sparse, with gaps at 1 to 3, 9 to 10
 * and 31 to 99, and LidMax at 5000 sits above every key.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace NORSANIX {

  #region Enums

  /// <summary>
  /// 逻辑ID类型
  /// </summary>
  public enum LogicID {
    [pbr::OriginalName("DayChangeTime")] DayChangeTime = 0,
    [pbr::OriginalName("EnergyRecoverTime")] EnergyRecoverTime = 4,
    [pbr::OriginalName("WeekChangeTime")] WeekChangeTime = 5,
    [pbr::OriginalName("LastMailID")] LastMailId = 6,
    [pbr::OriginalName("SignCount")] SignCount = 7,
    [pbr::OriginalName("MonthChangeTime")] MonthChangeTime = 8,
    [pbr::OriginalName("NewGuideProgress")] NewGuideProgress = 11,
    [pbr::OriginalName("AdultAuthStatus")] AdultAuthStatus = 12,
    [pbr::OriginalName("ExchangeItemCount")] ExchangeItemCount = 13,
    /// <summary>
    /// The battle pass keys run from 14 to 20 without gaps. BattlePassSeasonView sits far from that
    /// run, at 210.
    /// </summary>
    [pbr::OriginalName("BattlePassWeekExpLimit")] BattlePassWeekExpLimit = 14,
    [pbr::OriginalName("BattlePassID")] BattlePassId = 15,
    [pbr::OriginalName("BattlePassIsAdvanced")] BattlePassIsAdvanced = 16,
    [pbr::OriginalName("BattlePassLevel")] BattlePassLevel = 17,
    [pbr::OriginalName("BattlePassRewardLevel")] BattlePassRewardLevel = 18,
    [pbr::OriginalName("BattlePassAdvancedRewardLevel")] BattlePassAdvancedRewardLevel = 19,
    [pbr::OriginalName("BattlePassExp")] BattlePassExp = 20,
    [pbr::OriginalName("MonthlyPassID")] MonthlyPassId = 21,
    [pbr::OriginalName("MonthlyPassValidity")] MonthlyPassValidity = 22,
    [pbr::OriginalName("MonthlyPassRewardStatus")] MonthlyPassRewardStatus = 23,
    [pbr::OriginalName("SignTime")] SignTime = 24,
    [pbr::OriginalName("NoviceProcessId")] NoviceProcessId = 25,
    [pbr::OriginalName("LockStatus")] LockStatus = 26,
    [pbr::OriginalName("PremiumEndTime")] PremiumEndTime = 27,
    [pbr::OriginalName("PremiumPvpCount")] PremiumPvpCount = 28,
    [pbr::OriginalName("MonthlyPassClaimTime")] MonthlyPassClaimTime = 29,
    [pbr::OriginalName("MonthlyPassSendInvalidMail")] MonthlyPassSendInvalidMail = 30,
    /// <summary>
    /// FactionRewardStart (100) and FactionRewardEnd (200) bracket the range 100 to 200, which no
    /// other member uses. The buff keys begin at 201, just above that range.
    /// </summary>
    [pbr::OriginalName("FactionRewardStart")] FactionRewardStart = 100,
    [pbr::OriginalName("FactionRewardEnd")] FactionRewardEnd = 200,
    [pbr::OriginalName("BuffRewardCountRate")] BuffRewardCountRate = 201,
    [pbr::OriginalName("BuffShortenDispatchTime")] BuffShortenDispatchTime = 202,
    [pbr::OriginalName("BuffAdditionalRewards")] BuffAdditionalRewards = 203,
    [pbr::OriginalName("RefundPunishmentLevel")] RefundPunishmentLevel = 204,
    [pbr::OriginalName("RefundPunishmentTime")] RefundPunishmentTime = 205,
    [pbr::OriginalName("RefundPunishmentAmount")] RefundPunishmentAmount = 206,
    [pbr::OriginalName("IdentityAuthStatus")] IdentityAuthStatus = 207,
    [pbr::OriginalName("TotalLoginDays")] TotalLoginDays = 208,
    [pbr::OriginalName("CBTRecord")] Cbtrecord = 209,
    [pbr::OriginalName("BattlePassSeasonView")] BattlePassSeasonView = 210,
    [pbr::OriginalName("CBTRebateStatus")] CbtrebateStatus = 211,
    /// <summary>
    /// LidMax (5000) is far above the highest key, CbtrebateStatus (211), so it works as an upper
    /// bound and is not a count of keys.
    /// </summary>
    [pbr::OriginalName("LID_Max")] LidMax = 5000,
  }

  #endregion

}
