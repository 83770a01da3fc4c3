#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace FENRATIA {

  #region Messages

  #endregion

  #region Enums

  /// <summary>
  /// 消息ID
  /// </summary>
  public enum MSGID {
    /// <summary>
    /// 无
    /// </summary>
    [pbr::OriginalName("None")] None = 0,
    /// <summary>
    /// C_G 握手
    /// </summary>
    [pbr::OriginalName("Clt_Gt_Handshake")] CltGtHandshake = 1,
    /// <summary>
    /// G_C 握手
    /// </summary>
    [pbr::OriginalName("Gt_Clt_Handshake")] GtCltHandshake = 2,
    /// <summary>
    /// C_G 心跳
    /// </summary>
    [pbr::OriginalName("Clt_Gt_Heartbeat")] CltGtHeartbeat = 3,
    /// <summary>
    /// G_C 心跳
    /// </summary>
    [pbr::OriginalName("Gt_Clt_Heartbeat")] GtCltHeartbeat = 4,
    /// <summary>
    /// G_C 断开连接
    /// </summary>
    [pbr::OriginalName("Gt_Clt_Disconnect")] GtCltDisconnect = 5,
    /// <summary>
    /// L_C 登录
    /// </summary>
    [pbr::OriginalName("Clt_L_Login")] CltLLogin = 6,
    /// <summary>
    /// L_C 登录结果
    /// </summary>
    [pbr::OriginalName("L_Clt_LoginResult")] LCltLoginResult = 7,
    /// <summary>
    /// G_C 登录结果
    /// </summary>
    [pbr::OriginalName("G_Clt_LoginResult")] GCltLoginResult = 9,
    /// <summary>
    /// 操作结果
    /// </summary>
    [pbr::OriginalName("G_Clt_OpResult")] GCltOpResult = 10,
    /// <summary>
    /// 玩家基础数据
    /// </summary>
    [pbr::OriginalName("G_Clt_ActorBase")] GCltActorBase = 11,
    /// <summary>
    /// 道具列表
    /// </summary>
    [pbr::OriginalName("G_Clt_ActorItem")] GCltActorItem = 12,
    /// <summary>
    /// 所有角色
    /// </summary>
    [pbr::OriginalName("G_Clt_ActorCharacter")] GCltActorCharacter = 13,
    /// <summary>
    /// 角色升级
    /// </summary>
    [pbr::OriginalName("Clt_G_CharacterUpgrade")] CltGCharacterUpgrade = 14,
    /// <summary>
    /// 玩家逻辑数据 关卡 最高排名
    /// </summary>
    [pbr::OriginalName("G_Clt_ActorLogic")] GCltActorLogic = 15,
    /// <summary>
    /// 同步任务列表
    /// </summary>
    [pbr::OriginalName("G_Clt_ActorTask")] GCltActorTask = 16,
    /// <summary>
    /// 设置昵称
    /// </summary>
    [pbr::OriginalName("Clt_G_SetNickname")] CltGSetNickname = 17,
    /// <summary>
    /// 关卡列表
    /// </summary>
    [pbr::OriginalName("G_Clt_ActorLevel")] GCltActorLevel = 18,
    /// <summary>
    /// 进入关卡
    /// </summary>
    [pbr::OriginalName("Clt_G_EnterLevel")] CltGEnterLevel = 19,
    /// <summary>
    /// 退出关卡
    /// </summary>
    [pbr::OriginalName("Clt_G_ExitLevel")] CltGExitLevel = 20,
    /// <summary>
    /// 抽卡
    /// </summary>
    [pbr::OriginalName("G_Clt_ActorRaffle")] GCltActorRaffle = 21,
    /// <summary>
    /// 请求抽卡
    /// </summary>
    [pbr::OriginalName("Clt_G_Raffle")] CltGRaffle = 22,
    /// <summary>
    /// 道具列表
    /// </summary>
    [pbr::OriginalName("G_Clt_ItemList")] GCltItemList = 23,
    /// <summary>
    /// 领取团体奖励
    /// </summary>
    [pbr::OriginalName("Clt_G_GroupReward")] CltGGroupReward = 24,
    /// <summary>
    /// 愿望单升级
    /// </summary>
    [pbr::OriginalName("Clt_G_VehicleUpgrade")] CltGVehicleUpgrade = 25,
    /// <summary>
    /// 队伍列表
    /// </summary>
    [pbr::OriginalName("G_Clt_ActorTeam")] GCltActorTeam = 26,
    /// <summary>
    /// 创建队伍
    /// </summary>
    [pbr::OriginalName("Clt_G_CreateTeam")] CltGCreateTeam = 27,
    /// <summary>
    /// 使用道具
    /// </summary>
    [pbr::OriginalName("Clt_G_UseItem")] CltGUseItem = 28,
    /// <summary>
    /// 测试接口 初始化数据
    /// </summary>
    [pbr::OriginalName("Clt_G_TestInit")] CltGTestInit = 29,
    /// <summary>
    /// 礼品码
    /// </summary>
    [pbr::OriginalName("Clt_G_GiftCode")] CltGGiftCode = 30,
    /// <summary>
    /// 邮件简要信息
    /// </summary>
    [pbr::OriginalName("Ml_Clt_MailInfo")] MlCltMailInfo = 31,
    /// <summary>
    /// 请求邮件
    /// </summary>
    [pbr::OriginalName("Clt_Ml_MailRequest")] CltMlMailRequest = 32,
    /// <summary>
    /// 邮件详细信息
    /// </summary>
    [pbr::OriginalName("Ml_Clt_MailData")] MlCltMailData = 33,
    /// <summary>
    /// 打开邮件
    /// </summary>
    [pbr::OriginalName("Clt_Ml_OpenMail")] CltMlOpenMail = 34,
    /// <summary>
    /// 新的邮件
    /// </summary>
    [pbr::OriginalName("Ml_Clt_NewGlobalMail")] MlCltNewGlobalMail = 35,
    /// <summary>
    /// 登录钥匙
    /// </summary>
    [pbr::OriginalName("G_Clt_LoginKey")] GCltLoginKey = 36,
    /// <summary>
    /// 断线重连
    /// </summary>
    [pbr::OriginalName("Clt_G_Relogin")] CltGRelogin = 37,
    /// <summary>
    /// 领取邮件物品
    /// </summary>
    [pbr::OriginalName("Clt_Ml_ClaimMailItems")] CltMlClaimMailItems = 38,
    /// <summary>
    /// 删除邮件
    /// </summary>
    [pbr::OriginalName("Clt_Ml_DeleteMail")] CltMlDeleteMail = 39,
    /// <summary>
    /// 领取任务奖励
    /// </summary>
    [pbr::OriginalName("Clt_G_TaskClaim")] CltGTaskClaim = 40,
    /// <summary>
    /// 购买
    /// </summary>
    [pbr::OriginalName("Clt_G_GetShopContent")] CltGGetShopContent = 41,
    /// <summary>
    /// 商店购买信息获取
    /// </summary>
    [pbr::OriginalName("G_Clt_ShopDatas")] GCltShopDatas = 42,
    /// <summary>
    /// 购买
    /// </summary>
    [pbr::OriginalName("Clt_G_ShopPurchase")] CltGShopPurchase = 43,
    /// <summary>
    /// 玩家技能
    /// </summary>
    [pbr::OriginalName("G_Clt_ActorPlayerSkill")] GCltActorPlayerSkill = 44,
    /// <summary>
    /// 玩家技能升级
    /// </summary>
    [pbr::OriginalName("Clt_G_PlayerSkillUpgrade")] CltGPlayerSkillUpgrade = 45,
    /// <summary>
    /// 竞技场 设置防御队伍
    /// </summary>
    [pbr::OriginalName("Clt_G_SetDefenceTeamForPvp")] CltGSetDefenceTeamForPvp = 46,
    /// <summary>
    /// Pvp数据-客户端主动请求
    /// </summary>
    [pbr::OriginalName("Clt_G_PvpInformation")] CltGPvpInformation = 47,
    /// <summary>
    /// Pvp数据-返回
    /// </summary>
    [pbr::OriginalName("G_Clt_PvpInformation")] GCltPvpInformation = 48,
    /// <summary>
    /// 竞技场 请求开始Pvp
    /// </summary>
    [pbr::OriginalName("Clt_G_PvpStart")] CltGPvpStart = 49,
    /// <summary>
    /// 竞技场 请求结束Pvp
    /// </summary>
    [pbr::OriginalName("Clt_G_PvpResult")] CltGPvpResult = 50,
    /// <summary>
    /// 玩家竞技场数据
    /// </summary>
    [pbr::OriginalName("G_Clt_ActorPvp")] GCltActorPvp = 51,
    /// <summary>
    /// 历史记录
    /// </summary>
    [pbr::OriginalName("Clt_G_PvpRecords")] CltGPvpRecords = 52,
    /// <summary>
    ///     排行榜
    /// </summary>
    [pbr::OriginalName("Clt_Mg_PvpOrderList")] CltMgPvpOrderList = 53,
    /// <summary>
    /// Uses the same suffix as Clt_Mg_PvpOrderList at 53 with the two prefixes swapped, the same
    /// pattern as Clt_G_PvpInformation at 47 and G_Clt_PvpInformation at 48.
    /// </summary>
    [pbr::OriginalName("Mg_Clt_PvpOrderListData")] MgCltPvpOrderListData = 54,
    /// <summary>
    /// 平替兑换
    /// </summary>
    [pbr::OriginalName("Clt_G_PatioExchange")] CltGPatioExchange = 55,
    /// <summary>
    /// 内购
    /// </summary>
    [pbr::OriginalName("Clt_G_InAppPurchase")] CltGInAppPurchase = 56,
    /// <summary>
    /// 完整的购买数据
    /// </summary>
    [pbr::OriginalName("G_Clt_ActorPurchase")] GCltActorPurchase = 57,
    /// <summary>
    /// 兑换
    /// </summary>
    [pbr::OriginalName("Clt_G_ExchangeItem")] CltGExchangeItem = 58,
    /// <summary>
    /// 新手引导近度
    /// </summary>
    [pbr::OriginalName("Clt_G_NewGuideProgress")] CltGNewGuideProgress = 59,
    /// <summary>
    /// 玩家头像
    /// </summary>
    [pbr::OriginalName("Clt_G_SetHeadicon")] CltGSetHeadicon = 60,
    /// <summary>
    /// 购买图鉴
    /// </summary>
    [pbr::OriginalName("Clt_G_BuyAlbum")] CltGBuyAlbum = 61,
    /// <summary>
    /// 国服实名认证
    /// </summary>
    [pbr::OriginalName("Clt_G_AdultAuth")] CltGAdultAuth = 62,
    /// <summary>
    /// 扫荡
    /// </summary>
    [pbr::OriginalName("Clt_G_LevelSweep")] CltGLevelSweep = 63,
    /// <summary>
    /// 跑马灯
    /// </summary>
    [pbr::OriginalName("G_Clt_HorseLight")] GCltHorseLight = 64,
    /// <summary>
    /// 设置个人信息
    /// </summary>
    [pbr::OriginalName("Clt_G_SetActorBase")] CltGSetActorBase = 65,
    /// <summary>
    /// 文字检测
    /// </summary>
    [pbr::OriginalName("Clt_G_StringCheck")] CltGStringCheck = 66,
    /// <summary>
    /// 测试！
    /// </summary>
    [pbr::OriginalName("Clt_G_InAppPurchaseTest")] CltGInAppPurchaseTest = 67,
    /// <summary>
    /// 升级敌方组件
    /// </summary>
    [pbr::OriginalName("Clt_G_VehicleDevelopment")] CltGVehicleDevelopment = 68,
    /// <summary>
    /// 购买涂装
    /// </summary>
    [pbr::OriginalName("Clt_G_VehicleBuyPaint")] CltGVehicleBuyPaint = 69,
    /// <summary>
    /// 切换涂装
    /// </summary>
    [pbr::OriginalName("Clt_G_VehicleSetPaint")] CltGVehicleSetPaint = 70,
    /// <summary>
    /// 账号相关
    /// </summary>
    [pbr::OriginalName("L_Clt_NldToken")] LCltNldToken = 71,
    /// <summary>
    /// Every value from 72 through 86 has the Lg segment in its name; 72 and 73 form another
    /// swapped-prefix pair, Clt_Lg_LegionList and Lg_Clt_LegionListData.
    /// </summary>
    [pbr::OriginalName("Clt_Lg_LegionList")] CltLgLegionList = 72,
    [pbr::OriginalName("Lg_Clt_LegionListData")] LgCltLegionListData = 73,
    /// <summary>
    /// Values 74 through 81 are eight consecutive Clt_Lg members; since each number is fixed by
    /// hand, a new member needs a free number, and giving it 185 would make it share a value with
    /// Max.
    /// </summary>
    [pbr::OriginalName("Clt_Lg_CreateLegion")] CltLgCreateLegion = 74,
    [pbr::OriginalName("Clt_Lg_UpdateLegion")] CltLgUpdateLegion = 75,
    [pbr::OriginalName("Clt_Lg_JoinLegion")] CltLgJoinLegion = 76,
    [pbr::OriginalName("Clt_Lg_ExamineJoinLegion")] CltLgExamineJoinLegion = 77,
    [pbr::OriginalName("Clt_Lg_QuitLegion")] CltLgQuitLegion = 78,
    [pbr::OriginalName("Clt_Lg_UpdateMember")] CltLgUpdateMember = 79,
    [pbr::OriginalName("Clt_Lg_DismissMember")] CltLgDismissMember = 80,
    [pbr::OriginalName("Clt_Lg_GetMyLegionInfo")] CltLgGetMyLegionInfo = 81,
    /// <summary>
    /// Values 82 through 85 switch to the Lg_Clt prefix, four in a row, before 86 returns to
    /// Clt_Lg.
    /// </summary>
    [pbr::OriginalName("Lg_Clt_LegionBase")] LgCltLegionBase = 82,
    [pbr::OriginalName("Lg_Clt_LegionMember")] LgCltLegionMember = 83,
    [pbr::OriginalName("Lg_Clt_LegionLog")] LgCltLegionLog = 84,
    [pbr::OriginalName("Lg_Clt_LegionApply")] LgCltLegionApply = 85,
    [pbr::OriginalName("Clt_Lg_LegionPart")] CltLgLegionPart = 86,
    /// <summary>
    /// Value 87 ends the Lg run with a Clt_G name, and 88 follows with G_Clt_ActorLegion, so
    /// numeric order does not group members by prefix.
    /// </summary>
    [pbr::OriginalName("Clt_G_CheckCharacter")] CltGCheckCharacter = 87,
    [pbr::OriginalName("G_Clt_ActorLegion")] GCltActorLegion = 88,
    [pbr::OriginalName("Clt_Lg_LegionBattleSignUp")] CltLgLegionBattleSignUp = 89,
    /// <summary>
    /// Shares the PvpRecords suffix with Clt_G_PvpRecords at 52, which shows that paired names are
    /// not always adjacent in value.
    /// </summary>
    [pbr::OriginalName("G_Clt_PvpRecords")] GCltPvpRecords = 90,
    [pbr::OriginalName("Clt_G_BattlePassReward")] CltGBattlePassReward = 91,
    /// <summary>
    /// Names with the B segment start here at 92: 92 is Clt_B, 94 and 95 are B_Clt, and the Clt_G
    /// entry at 93 sits between them.
    /// </summary>
    [pbr::OriginalName("Clt_B_EnterLegionBattlefield")] CltBEnterLegionBattlefield = 92,
    [pbr::OriginalName("Clt_G_BuyBattlePassLevel")] CltGBuyBattlePassLevel = 93,
    [pbr::OriginalName("B_Clt_LegionBattlefieldInfo")] BCltLegionBattlefieldInfo = 94,
    [pbr::OriginalName("B_Clt_LegionBattlefield")] BCltLegionBattlefield = 95,
    /// <summary>
    /// Values 96 and 97 both start with Lg_Clt and are followed by 99.
    /// </summary>
    [pbr::OriginalName("Lg_Clt_JoinedLegion")] LgCltJoinedLegion = 96,
    [pbr::OriginalName("Lg_Clt_LoseLegion")] LgCltLoseLegion = 97,
    /// <summary>
    /// No member has the value 98. An integer 98 cast to MSGID has no name, its ToString gives
    /// "98", and Enum.IsDefined returns false; the same holds for 8, which is skipped between 7 and
    /// 9.
    /// </summary>
    [pbr::OriginalName("Clt_B_EnterLegionBattlefieldOk")] CltBEnterLegionBattlefieldOk = 99,
    /// <summary>
    /// From 99 through 111, the Clt_B names are 99, 100, 107 and 110, and every other member in
    /// that range starts with B_Clt.
    /// </summary>
    [pbr::OriginalName("Clt_B_LegionBattleCommand")] CltBLegionBattleCommand = 100,
    /// <summary>
    /// Values 101 through 106 are six consecutive B_Clt members, each built on LegionBattlefield,
    /// with 105 and 106 differing only in CombatStart and CombatEnd.
    /// </summary>
    [pbr::OriginalName("B_Clt_LegionBattlefieldBuilding")] BCltLegionBattlefieldBuilding = 101,
    [pbr::OriginalName("B_Clt_LegionBattlefieldActor")] BCltLegionBattlefieldActor = 102,
    [pbr::OriginalName("B_Clt_LegionBattlefieldActorUpdate")] BCltLegionBattlefieldActorUpdate = 103,
    [pbr::OriginalName("B_Clt_LegionBattlefieldActorCommand")] BCltLegionBattlefieldActorCommand = 104,
    [pbr::OriginalName("B_Clt_LegionBattlefieldCombatStart")] BCltLegionBattlefieldCombatStart = 105,
    [pbr::OriginalName("B_Clt_LegionBattlefieldCombatEnd")] BCltLegionBattlefieldCombatEnd = 106,
    /// <summary>
    /// Values 107 and 108 share the suffix LegionBattleCaptainOrder with Clt_B and B_Clt swapped,
    /// and the summary written between them belongs to 108 only.
    /// </summary>
    [pbr::OriginalName("Clt_B_LegionBattleCaptainOrder")] CltBLegionBattleCaptainOrder = 107,
    /// <summary>
    ///	通知
    /// </summary>
    [pbr::OriginalName("B_Clt_LegionBattleCaptainOrder")] BCltLegionBattleCaptainOrder = 108,
    /// <summary>
    /// Adds an Update suffix to the building name used at 101, just as 103 does for the actor name
    /// at 102.
    /// </summary>
    [pbr::OriginalName("B_Clt_LegionBattlefieldBuildingUpdate")] BCltLegionBattlefieldBuildingUpdate = 109,
    /// <summary>
    /// Values 110 and 111 are another adjacent swapped pair, both ending in LegionBattleLog.
    /// </summary>
    [pbr::OriginalName("Clt_B_LegionBattleLog")] CltBLegionBattleLog = 110,
    [pbr::OriginalName("B_Clt_LegionBattleLog")] BCltLegionBattleLog = 111,
    /// <summary>
    /// Values 112 through 120 all carry the Lg segment, and from 114 onward every name contains
    /// LegionMercenary.
    /// </summary>
    [pbr::OriginalName("Clt_Lg_LegionPostHiring")] CltLgLegionPostHiring = 112,
    [pbr::OriginalName("Clt_Lg_MercenarySignUp")] CltLgMercenarySignUp = 113,
    [pbr::OriginalName("Clt_Lg_LegionMercenaryApply")] CltLgLegionMercenaryApply = 114,
    [pbr::OriginalName("Clt_Lg_LegionMercenaryApprove")] CltLgLegionMercenaryApprove = 115,
    [pbr::OriginalName("Clt_Lg_LegionMercenaryHire")] CltLgLegionMercenaryHire = 116,
    [pbr::OriginalName("Clt_Lg_LegionMercenaryHireDatas")] CltLgLegionMercenaryHireDatas = 117,
    /// <summary>
    /// Values 117 and 118 pair LegionMercenaryHireDatas across the two prefixes, and 119 and 120 do
    /// the same for LegionMercenarySignUpDatas.
    /// </summary>
    [pbr::OriginalName("Lg_Clt_LegionMercenaryHireDatas")] LgCltLegionMercenaryHireDatas = 118,
    [pbr::OriginalName("Clt_Lg_LegionMercenarySignUpDatas")] CltLgLegionMercenarySignUpDatas = 119,
    [pbr::OriginalName("Lg_Clt_LegionMercenarySignUpDatas")] LgCltLegionMercenarySignUpDatas = 120,
    /// <summary>
    ///	通知
    /// </summary>
    [pbr::OriginalName("B_Clt_LegionBattleStatus")] BCltLegionBattleStatus = 121,
    /// <summary>
    /// Value 122 goes back to the Clt_B prefix after the B_Clt notice at 121.
    /// </summary>
    [pbr::OriginalName("Clt_B_ExitLegionBattlefield")] CltBExitLegionBattlefield = 122,
    /// <summary>
    /// Values 123 and 124 pair GetLegionBattleTeams under Clt_B and B_Clt.
    /// </summary>
    [pbr::OriginalName("Clt_B_GetLegionBattleTeams")] CltBGetLegionBattleTeams = 123,
    [pbr::OriginalName("B_Clt_GetLegionBattleTeams")] BCltGetLegionBattleTeams = 124,
    /// <summary>
    /// Values 125 and 126 pair LegionMercenarySearch, and 127 keeps the Lg_Clt prefix with a
    /// different suffix.
    /// </summary>
    [pbr::OriginalName("Clt_Lg_LegionMercenarySearch")] CltLgLegionMercenarySearch = 125,
    [pbr::OriginalName("Lg_Clt_LegionMercenarySearch")] LgCltLegionMercenarySearch = 126,
    [pbr::OriginalName("Lg_Clt_LegionMercenaryActor")] LgCltLegionMercenaryActor = 127,
    /// <summary>
    /// Value 128 is a Clt_G member placed among legion and battlefield entries, and 130 is another.
    /// </summary>
    [pbr::OriginalName("Clt_G_RefreshShop")] CltGRefreshShop = 128,
    [pbr::OriginalName("B_Clt_LegionBattleEnd")] BCltLegionBattleEnd = 129,
    [pbr::OriginalName("Clt_G_ClaimMonthlyPassReward")] CltGClaimMonthlyPassReward = 130,
    /// <summary>
    /// Values 131 and 132 pair LegionMercenaryDatas under the two Lg prefixes.
    /// </summary>
    [pbr::OriginalName("Clt_Lg_LegionMercenaryDatas")] CltLgLegionMercenaryDatas = 131,
    [pbr::OriginalName("Lg_Clt_LegionMercenaryDatas")] LgCltLegionMercenaryDatas = 132,
    /// <summary>
    /// Here the prefixes alternate in short runs: 133 and 134 are B_Clt, 135 and 136 are Clt_G, and
    /// 137 and 138 are Clt_B.
    /// </summary>
    [pbr::OriginalName("B_Clt_LegionBattlefieldHexes")] BCltLegionBattlefieldHexes = 133,
    [pbr::OriginalName("B_Clt_LegionCombatRecords")] BCltLegionCombatRecords = 134,
    [pbr::OriginalName("Clt_G_Sign")] CltGSign = 135,
    [pbr::OriginalName("Clt_G_TaskClaimAll")] CltGTaskClaimAll = 136,
    [pbr::OriginalName("Clt_B_SetLegionBattleTeamLock")] CltBSetLegionBattleTeamLock = 137,
    [pbr::OriginalName("Clt_B_SelectLegionBattleTeam")] CltBSelectLegionBattleTeam = 138,
    /// <summary>
    /// Value 139 adds a Score suffix to the building name used at 101 and 109, making it the third
    /// member built on LegionBattlefieldBuilding.
    /// </summary>
    [pbr::OriginalName("B_Clt_LegionBattlefieldBuildingScore")] BCltLegionBattlefieldBuildingScore = 139,
    /// <summary>
    /// 玩家头像
    /// </summary>
    [pbr::OriginalName("Clt_G_SetAvatar")] CltGSetAvatar = 140,
    /// <summary>
    /// 礼品码 币活
    /// </summary>
    [pbr::OriginalName("Clt_G_PhxhGiftCode")] CltGPhxhGiftCode = 141,
    /// <summary>
    /// 活动
    /// </summary>
    [pbr::OriginalName("Clt_G_ActivityRequest")] CltGActivityRequest = 142,
    /// <summary>
    /// 请求商店商人信息
    /// </summary>
    [pbr::OriginalName("Clt_G_GetShopList")] CltGGetShopList = 143,
    /// <summary>
    /// Has the same GetShopList suffix as 143, with the prefixes swapped.
    /// </summary>
    [pbr::OriginalName("G_Clt_GetShopList")] GCltGetShopList = 144,
    /// <summary>
    /// 批量使用道具
    /// </summary>
    [pbr::OriginalName("Clt_G_UseItems")] CltGUseItems = 145,
    /// <summary>
    /// 设置解锁状态
    /// </summary>
    [pbr::OriginalName("Clt_G_SetLockStatus")] CltGSetLockStatus = 146,
    /// <summary>
    /// 推送活动数据
    /// </summary>
    [pbr::OriginalName("G_Clt_ActorActivity")] GCltActorActivity = 147,
    /// <summary>
    /// 通知角色数据推送完毕
    /// </summary>
    [pbr::OriginalName("G_Clt_LoginReady")] GCltLoginReady = 148,
    /// <summary>
    /// 客户端登录好了，让服务器初始化
    /// </summary>
    [pbr::OriginalName("Clt_G_Login")] CltGLogin = 149,
    /// <summary>
    /// 商店红点信息
    /// </summary>
    [pbr::OriginalName("G_Clt_ShopRedDot")] GCltShopRedDot = 150,
    /// <summary>
    /// 战斗结束请求服务器结算（服务器验证数据）
    /// </summary>
    [pbr::OriginalName("Clt_G_PostFightData")] CltGPostFightData = 151,
    /// <summary>
    /// 角色音乐数据（音乐盒）
    /// </summary>
    [pbr::OriginalName("G_Clt_ActorMusicBox")] GCltActorMusicBox = 152,
    /// <summary>
    /// 收藏音乐数据（音乐盒）
    /// </summary>
    [pbr::OriginalName("Clt_G_ActorMusicBoxCollect")] CltGActorMusicBoxCollect = 153,
    /// <summary>
    /// 领取任务（云服）
    /// </summary>
    [pbr::OriginalName("Clt_G_PostTask")] CltGPostTask = 154,
    /// <summary>
    /// 零点半推送
    /// </summary>
    [pbr::OriginalName("G_Clt_DayChange")] GCltDayChange = 155,
    /// <summary>
    /// 绑定Facebook
    /// </summary>
    [pbr::OriginalName("Clt_G_BindFacebook")] CltGBindFacebook = 156,
    /// <summary>
    /// 绑定Mail
    /// </summary>
    [pbr::OriginalName("Clt_G_BindMail")] CltGBindMail = 157,
    /// <summary>
    /// 角色物品收藏奖励
    /// </summary>
    [pbr::OriginalName("Clt_G_CharacterCollectReward")] CltGCharacterCollectReward = 158,
    /// <summary>
    /// 训练场
    /// </summary>
    [pbr::OriginalName("Clt_G_EnterTrainingLevel")] CltGEnterTrainingLevel = 159,
    /// <summary>
    /// Value 160 mirrors 159 with Exit in place of Enter, as 20 does for 19.
    /// </summary>
    [pbr::OriginalName("Clt_G_ExitTrainingLevel")] CltGExitTrainingLevel = 160,
    /// <summary>
    /// Values 161 and 162 differ only in Start and End, like CombatStart and CombatEnd at 105 and
    /// 106.
    /// </summary>
    [pbr::OriginalName("Clt_G_LegionPveStart")] CltGLegionPveStart = 161,
    [pbr::OriginalName("Clt_G_LegionPveEnd")] CltGLegionPveEnd = 162,
    /// <summary>
    /// 使用复活道具
    /// </summary>
    [pbr::OriginalName("Clt_G_LegionPveUseResurrectionItem")] CltGLegionPveUseResurrectionItem = 163,
    /// <summary>
    /// 派遣
    /// </summary>
    [pbr::OriginalName("G_Clt_ActorDispatch")] GCltActorDispatch = 164,
    /// <summary>
    /// 开始派遣
    /// </summary>
    [pbr::OriginalName("Clt_G_DispatchStart")] CltGDispatchStart = 165,
    /// <summary>
    /// 取消派遣
    /// </summary>
    [pbr::OriginalName("Clt_G_DispatchCancel")] CltGDispatchCancel = 166,
    /// <summary>
    /// 领取派遣
    /// </summary>
    [pbr::OriginalName("Clt_G_DispatchClaim")] CltGDispatchClaim = 167,
    /// <summary>
    /// 做一支训练场部队
    /// </summary>
    [pbr::OriginalName("Clt_G_CreateTrainingTeam")] CltGCreateTrainingTeam = 168,
    /// <summary>
    /// 分解成分
    /// </summary>
    [pbr::OriginalName("Clt_G_DisassembleItem")] CltGDisassembleItem = 169,
    /// <summary>
    /// 枯萎战场战斗结束数据
    /// </summary>
    [pbr::OriginalName("Clt_G_LegionPveBattleData")] CltGLegionPveBattleData = 170,
    /// <summary>
    /// 枯萎战场
    /// </summary>
    [pbr::OriginalName("G_Clt_ActorLegionPve")] GCltActorLegionPve = 171,
    /// <summary>
    /// 做支外派队伍
    /// </summary>
    [pbr::OriginalName("Clt_G_CreateDispatchTeam")] CltGCreateDispatchTeam = 172,
    /// <summary>
    /// 派遣加速
    /// </summary>
    [pbr::OriginalName("Clt_G_DispatchAccelerate")] CltGDispatchAccelerate = 173,
    /// <summary>
    /// 付款前确认内购
    /// </summary>
    [pbr::OriginalName("Clt_G_InAppPrePurchase")] CltGInAppPrePurchase = 174,
    /// <summary>
    /// 检查道具是否足够
    /// </summary>
    [pbr::OriginalName("Clt_G_CheckItem")] CltGCheckItem = 175,
    /// <summary>
    /// 请求玩家抽卡记录
    /// </summary>
    [pbr::OriginalName("Clt_G_RaffleLog")] CltGRaffleLog = 176,
    /// <summary>
    /// Shares the RaffleLog suffix with 176, with the prefixes swapped.
    /// </summary>
    [pbr::OriginalName("G_Clt_RaffleLog")] GCltRaffleLog = 177,
    /// <summary>
    /// 请求赛季信息
    /// </summary>
    [pbr::OriginalName("Clt_G_PvpSeasonView")] CltGPvpSeasonView = 178,
    /// <summary>
    /// 激励成就计算
    /// </summary>
    [pbr::OriginalName("Clt_G_TaskEventCount")] CltGTaskEventCount = 179,
    /// <summary>
    /// 星星奖励
    /// </summary>
    [pbr::OriginalName("Clt_G_LevelStarReward")] CltGLevelStarReward = 180,
    /// <summary>
    /// 请求赛季信息
    /// </summary>
    [pbr::OriginalName("Clt_G_BattlePassSeasonView")] CltGBattlePassSeasonView = 181,
    /// <summary>
    /// 领取战斗通行证奖励
    /// </summary>
    [pbr::OriginalName("Clt_Ml_ClaimBattlePassMailItems")] CltMlClaimBattlePassMailItems = 182,
    /// <summary>
    /// 补偿补偿！
    /// </summary>
    [pbr::OriginalName("G_Clt_RefundPunish")] GCltRefundPunish = 183,
    /// <summary>
    /// 互动
    /// </summary>
    [pbr::OriginalName("Clt_G_Interaction")] CltGInteraction = 184,
    /// <summary>
    /// Max is one above the highest message value, 184, so a bound of Max covers every value from 0
    /// through 184. Any new message with a number of 185 or more would equal or pass this bound
    /// unless Max is raised above it.
    /// </summary>
    [pbr::OriginalName("MSGID_Max")] Max = 185,
  }

  #endregion

}

#endregion Designer generated code
