/*
 * Protobuf enum recording where an item came from, with one value for each granting path. The
 * paths include level-clear rewards, raffles, gift codes, mail, tasks, shops, PvP, passes,
 * sign-in, character growth, legion battles and PvE, dispatch and more. Values run without gaps
 * from 0 to 71, and Max at 72 sits one past the last. LevelPassNormal is 0, so a source field that
 * is unset decodes as a normal level reward.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace NORSANIX {

  #region Enums

  /// <summary>
  /// 物品来源
  /// </summary>
  public enum ItemSource {
    [pbr::OriginalName("LevelPass_Normal")] LevelPassNormal = 0, // 关卡常规奖励
    [pbr::OriginalName("LevelPass_First")] LevelPassFirst = 1, // 关卡首通奖励
    /// <summary>
    /// The star rewards are consecutive, so LevelPassStar1 + (n - 1) gives the value for n stars.
    /// For example, n = 3 gives 2 + 2 = 4, which is LevelPassStar3.
    /// </summary>
    [pbr::OriginalName("LevelPass_Star1")] LevelPassStar1 = 2, // 1星通关奖励
    [pbr::OriginalName("LevelPass_Star2")] LevelPassStar2 = 3, // 2星通关奖励
    [pbr::OriginalName("LevelPass_Star3")] LevelPassStar3 = 4, // 3星通关奖励
    [pbr::OriginalName("ChapterStar")] ChapterStar = 5, // 章节星级奖励
    [pbr::OriginalName("Raffle")] Raffle = 6, // 抽奖系统
    [pbr::OriginalName("GiftCode")] GiftCode = 7, // 礼包码
    [pbr::OriginalName("MailItem")] MailItem = 8, // 邮件
    /// <summary>
    /// Task (9) and TaskSystem (46) share the same description but are distinct values, so a grant
    /// tagged with one never equals the other.
    /// </summary>
    [pbr::OriginalName("Task")] Task = 9, // 任务系统
    [pbr::OriginalName("ShopPurchase")] ShopPurchase = 10, // 商店赠品
    [pbr::OriginalName("PatioExchange")] PatioExchange = 11, // 比武场兑换
    [pbr::OriginalName("CurrencyShop")] CurrencyShop = 12, // 货币商店兑换
    [pbr::OriginalName("UseItem")] UseItem = 13, // 使用物品
    [pbr::OriginalName("UseItemChest")] UseItemChest = 14, // 使用物品-箱子
    [pbr::OriginalName("UseSelectableChest")] UseSelectableChest = 15, // 使用物品选择-箱子
    [pbr::OriginalName("ExchangeItem")] ExchangeItem = 16, // 物品兑换
    [pbr::OriginalName("PvpBattle")] PvpBattle = 17, // 比武 - 战斗
    [pbr::OriginalName("LevelUp")] LevelUp = 18, // 等级
    [pbr::OriginalName("PhxhPayment")] PhxhPayment = 19, // 平行世界入口
    [pbr::OriginalName("BattlePass")] BattlePass = 20, // 通行证
    [pbr::OriginalName("BuyMonthlyPass")] BuyMonthlyPass = 21, // 购买月卡
    [pbr::OriginalName("MonthlyPassReward")] MonthlyPassReward = 22, // 领取月卡奖励
    [pbr::OriginalName("LevelPass_Random")] LevelPassRandom = 23, // 娱乐模式（随机奖励）
    [pbr::OriginalName("Sign")] Sign = 24, // 签到获取
    [pbr::OriginalName("Activity")] Activity = 25, // 活动获取
    [pbr::OriginalName("LikelyLevelUp")] LikelyLevelUp = 26, // 交好
    [pbr::OriginalName("DailyRefresh")] DailyRefresh = 27, // 每日刷新
    [pbr::OriginalName("ManagerServer")] ManagerServer = 28, // 后台操作
    [pbr::OriginalName("PhxhGiftCode")] PhxhGiftCode = 29, // 平行世界礼包入口
    /// <summary>
    /// TestInit (30) and InAppPurchaseTest (33) are separate codes for test grants, and they are
    /// distinct from the real purchase sources such as ShopPurchase.
    /// </summary>
    [pbr::OriginalName("TestInit")] TestInit = 30, // 测试初始化获取
    [pbr::OriginalName("BuyAlbum")] BuyAlbum = 31,
    [pbr::OriginalName("TapTapGiftCode")] TapTapGiftCode = 32, // Tap礼包码
    [pbr::OriginalName("InAppPurchaseTest")] InAppPurchaseTest = 33, // IAP测试类型
    [pbr::OriginalName("AddCharacter")] AddCharacter = 34, // 添加星将
    /// <summary>
    /// AddLikelyExp (35) is its own code, apart from LikelyLevelUp (26) and LikelyExp (43), even
    /// though all three concern bond experience.
    /// </summary>
    [pbr::OriginalName("AddLikelyExp")] AddLikelyExp = 35, // 添加交好经验
    [pbr::OriginalName("VehicleBuyPaint")] VehicleBuyPaint = 36, // 飞客免费领取默认涂装
    [pbr::OriginalName("OfflineDuration")] OfflineDuration = 37, // 移动卡领取离线时长
    [pbr::OriginalName("SActorBorn")] SactorBorn = 38, // 星员领取
    [pbr::OriginalName("CharacterAwaking")] CharacterAwaking = 39, // 星将觉醒领取
    [pbr::OriginalName("CharacterBreak")] CharacterBreak = 40, // 星将突破领取
    [pbr::OriginalName("VehicleDevelopment")] VehicleDevelopment = 41, // 战甲升级领取
    [pbr::OriginalName("UpgradeSkillLevel")] UpgradeSkillLevel = 42, // 技能升级返回
    [pbr::OriginalName("LikelyExp")] LikelyExp = 43, // 交好升级
    [pbr::OriginalName("RefreshShop")] RefreshShop = 44, // 刷新商店
    [pbr::OriginalName("BuyBattlePassLevel")] BuyBattlePassLevel = 45, // 购买冲级
    [pbr::OriginalName("TaskSystem")] TaskSystem = 46, // 任务系统
    [pbr::OriginalName("CharacterLevelUp")] CharacterLevelUp = 47, // 星将升级
    [pbr::OriginalName("LegionBattlePrize")] LegionBattlePrize = 48, // 军团战奖励
    [pbr::OriginalName("ItemOverflow")] ItemOverflow = 49, // 道具补偿
    [pbr::OriginalName("LegionMercenary")] LegionMercenary = 50, // 小队雇佣
    [pbr::OriginalName("CharacterCollect")] CharacterCollect = 51, // 星将图鉴领取
    [pbr::OriginalName("TrainingLevel")] TrainingLevel = 52, // 训练场奖励
    [pbr::OriginalName("DispatchLevel")] DispatchLevel = 53, // 派遣奖励
    [pbr::OriginalName("LegionPveLose")] LegionPveLose = 54, // 军团关卡失败奖励
    [pbr::OriginalName("LegionPveNormalReward")] LegionPveNormalReward = 55, // 军团关卡常规奖励
    [pbr::OriginalName("LegionPveFirstReward")] LegionPveFirstReward = 56, // 军团关卡首通奖励
    [pbr::OriginalName("LegionPveMilitaryReward")] LegionPveMilitaryReward = 57, // 军团关卡功绩奖励
    [pbr::OriginalName("DisassembleItem")] DisassembleItem = 58, // 分解领取
    [pbr::OriginalName("LegionPveResurrection")] LegionPveResurrection = 59, // 军团关卡复原资源返回
    /// <summary>
    /// Unlike its neighbours, this schema name carries an IS_ prefix, which becomes Is in the C#
    /// member name. The OriginalName string keeps the schema form used for names in protobuf JSON.
    /// </summary>
    [pbr::OriginalName("IS_LegionPveSeasonChange")] IsLegionPveSeasonChange = 60, // 军团关卡赛季更替补返还资源
    [pbr::OriginalName("DispatchLevel_First")] DispatchLevelFirst = 61, // 派遣首次奖励
    [pbr::OriginalName("DispatchAccelerate")] DispatchAccelerate = 62, // 派遣加速
    [pbr::OriginalName("PatioCoinExchange")] PatioCoinExchange = 63, // 点击建筑兑换
    [pbr::OriginalName("PurchaseRaffle")] PurchaseRaffle = 64, // 购买抽奖
    [pbr::OriginalName("BuyBattlePass")] BuyBattlePass = 65, // 购买通行证
    [pbr::OriginalName("BuyUpgradeBattlePass")] BuyUpgradeBattlePass = 66, // 购买升级通行证
    /// <summary>
    /// LevelPassPremium (67) is the reward from the premium pass. Buying that pass is the separate
    /// code BuyLevelPassPremium (71).
    /// </summary>
    [pbr::OriginalName("LevelPass_Premium")] LevelPassPremium = 67, // 关卡PremiumPass奖励
    [pbr::OriginalName("RaffleChange")] RaffleChange = 68, // 抽卡转化类型
    [pbr::OriginalName("CBTRebateReward")] CbtrebateReward = 69, // CBT返利
    [pbr::OriginalName("BattlePassMail")] BattlePassMail = 70, // 领取通行证邮件奖励
    [pbr::OriginalName("BuyLevelPass_Premium")] BuyLevelPassPremium = 71, // 购买高级通行证
    /// <summary>
    /// Because values 0 to 71 have no gaps, Max equals the count of real sources, 72. A new source
    /// takes 72 and moves Max up by one to keep that true.
    /// </summary>
    [pbr::OriginalName("Max")] Max = 72, // 无实际用途
  }

  #endregion

}
