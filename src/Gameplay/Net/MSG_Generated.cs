// The wrappers for the ids that had none: requests (the server answers them; Execute stays empty)
// and the server pushes that no client state takes yet (decoded, nothing applied).
// Generated from FENRATIA.MSGID and the NORSANIX message classes.
using NORSANIX;
using MSGID = FENRATIA.MSGID;

namespace Gameplay.Net
{
    /// <summary>
    /// Actor.OnHandshake fetches this wrapper from NetManager by CltLLogin and casts it, so its ID
    /// must stay CltLLogin. OnHandshake fills in the login type, the account as the only login data
    /// entry, the key and the platform.
    /// </summary>
    public sealed class MSG_Clt_L_Login : PbMessage<Clt_L_Login> { public override MSGID ID => MSGID.CltLLogin; }
    public sealed class MSG_Clt_G_CharacterUpgrade : PbMessage<Clt_G_CharacterUpgrade> { public override MSGID ID => MSGID.CltGCharacterUpgrade; }
    /// <summary>
    /// Each decoded task push goes to TaskManager.OnActorTask.
    /// </summary>
    public sealed class MSG_G_Clt_ActorTask : PbMessage<G_Clt_ActorTask> { public override MSGID ID => MSGID.GCltActorTask; public override void Execute(NetClient client) => Gameplay.TaskManager.Instance.OnActorTask(mPB); }
    public sealed class MSG_Clt_G_SetNickname : PbMessage<Clt_G_SetNickname> { public override MSGID ID => MSGID.CltGSetNickname; }
    public sealed class MSG_G_Clt_ActorLevel : PbMessage<G_Clt_ActorLevel> { public override MSGID ID => MSGID.GCltActorLevel; }
    /// <summary>
    /// Level requests carry no client-side handling; the results are shown by LevelUIManager
    /// through the level's fight-end and exit events.
    /// </summary>
    public sealed class MSG_Clt_G_EnterLevel : PbMessage<Clt_G_EnterLevel> { public override MSGID ID => MSGID.CltGEnterLevel; }
    public sealed class MSG_Clt_G_ExitLevel : PbMessage<Clt_G_ExitLevel> { public override MSGID ID => MSGID.CltGExitLevel; }
    public sealed class MSG_G_Clt_ActorRaffle : PbMessage<G_Clt_ActorRaffle> { public override MSGID ID => MSGID.GCltActorRaffle; }
    public sealed class MSG_Clt_G_Raffle : PbMessage<Clt_G_Raffle> { public override MSGID ID => MSGID.CltGRaffle; }
    public sealed class MSG_Clt_G_GroupReward : PbMessage<Clt_G_GroupReward> { public override MSGID ID => MSGID.CltGGroupReward; }
    public sealed class MSG_Clt_G_VehicleUpgrade : PbMessage<Clt_G_VehicleUpgrade> { public override MSGID ID => MSGID.CltGVehicleUpgrade; }
    /// <summary>
    /// Each team push goes to TeamEditManager.OnActorTeam. That manager is also where
    /// LevelUIManager reads the selected team on level entry to order the portraits.
    /// </summary>
    public sealed class MSG_G_Clt_ActorTeam : PbMessage<G_Clt_ActorTeam> { public override MSGID ID => MSGID.GCltActorTeam; public override void Execute(NetClient client) => TeamEditManager.Instance.OnActorTeam(mPB); }
    public sealed class MSG_Clt_G_CreateTeam : PbMessage<Clt_G_CreateTeam> { public override MSGID ID => MSGID.CltGCreateTeam; }
    public sealed class MSG_Clt_G_UseItem : PbMessage<Clt_G_UseItem> { public override MSGID ID => MSGID.CltGUseItem; }
    public sealed class MSG_Clt_G_TestInit : PbMessage<Clt_G_TestInit> { public override MSGID ID => MSGID.CltGTestInit; }
    public sealed class MSG_Clt_G_GiftCode : PbMessage<Clt_G_GiftCode> { public override MSGID ID => MSGID.CltGGiftCode; }
    public sealed class MSG_Clt_Ml_MailRequest : PbMessage<Clt_Ml_MailRequest> { public override MSGID ID => MSGID.CltMlMailRequest; }
    public sealed class MSG_Clt_Ml_OpenMail : PbMessage<Clt_Ml_OpenMail> { public override MSGID ID => MSGID.CltMlOpenMail; }
    public sealed class MSG_Clt_G_Relogin : PbMessage<Clt_G_Relogin> { public override MSGID ID => MSGID.CltGRelogin; }
    /// <summary>
    /// MailSystem.HandleIds sets each listed mail that Actor.Mail holds to Cliamed, and skips ids
    /// it does not hold.
    /// </summary>
    public sealed class MSG_Clt_Ml_ClaimMailItems : PbMessage<Clt_Ml_ClaimMailItems> { public override MSGID ID => MSGID.CltMlClaimMailItems; }
    public sealed class MSG_Clt_Ml_DeleteMail : PbMessage<Clt_Ml_DeleteMail> { public override MSGID ID => MSGID.CltMlDeleteMail; }
    public sealed class MSG_Clt_G_TaskClaim : PbMessage<Clt_G_TaskClaim> { public override MSGID ID => MSGID.CltGTaskClaim; }
    /// <summary>
    /// ActorShop.Shop.RefreshShop replaces a shop's items, times and hand-refresh count from a
    /// G_Clt_ShopDatas push.
    /// </summary>
    public sealed class MSG_Clt_G_GetShopContent : PbMessage<Clt_G_GetShopContent> { public override MSGID ID => MSGID.CltGGetShopContent; }
    public sealed class MSG_Clt_G_ShopPurchase : PbMessage<Clt_G_ShopPurchase> { public override MSGID ID => MSGID.CltGShopPurchase; }
    public sealed class MSG_G_Clt_ActorPlayerSkill : PbMessage<G_Clt_ActorPlayerSkill> { public override MSGID ID => MSGID.GCltActorPlayerSkill; }
    public sealed class MSG_Clt_G_PlayerSkillUpgrade : PbMessage<Clt_G_PlayerSkillUpgrade> { public override MSGID ID => MSGID.CltGPlayerSkillUpgrade; }
    /// <summary>
    /// ActorPvp.CommanderID reads the commander from the stored DefenceTeam.
    /// </summary>
    public sealed class MSG_Clt_G_SetDefenceTeamForPvp : PbMessage<Clt_G_SetDefenceTeamForPvp> { public override MSGID ID => MSGID.CltGSetDefenceTeamForPvp; }
    /// <summary>
    /// ActorPvp.OnPvpInformation replaces Score, Order and the whole rival list from a
    /// G_Clt_PvpInformation push.
    /// </summary>
    public sealed class MSG_Clt_G_PvpInformation : PbMessage<Clt_G_PvpInformation> { public override MSGID ID => MSGID.CltGPvpInformation; }
    public sealed class MSG_Clt_G_PvpStart : PbMessage<Clt_G_PvpStart> { public override MSGID ID => MSGID.CltGPvpStart; }
    public sealed class MSG_Clt_G_PvpResult : PbMessage<Clt_G_PvpResult> { public override MSGID ID => MSGID.CltGPvpResult; }
    public sealed class MSG_Clt_G_PvpRecords : PbMessage<Clt_G_PvpRecords> { public override MSGID ID => MSGID.CltGPvpRecords; }
    public sealed class MSG_Clt_Mg_PvpOrderList : PbMessage<Clt_Mg_PvpOrderList> { public override MSGID ID => MSGID.CltMgPvpOrderList; }
    public sealed class MSG_Mg_Clt_PvpOrderListData : PbMessage<Mg_Clt_PvpOrderListData> { public override MSGID ID => MSGID.MgCltPvpOrderListData; }
    public sealed class MSG_Clt_G_PatioExchange : PbMessage<Clt_G_PatioExchange> { public override MSGID ID => MSGID.CltGPatioExchange; }
    public sealed class MSG_Clt_G_InAppPurchase : PbMessage<Clt_G_InAppPurchase> { public override MSGID ID => MSGID.CltGInAppPurchase; }
    public sealed class MSG_G_Clt_ActorPurchase : PbMessage<G_Clt_ActorPurchase> { public override MSGID ID => MSGID.GCltActorPurchase; }
    public sealed class MSG_Clt_G_ExchangeItem : PbMessage<Clt_G_ExchangeItem> { public override MSGID ID => MSGID.CltGExchangeItem; }
    public sealed class MSG_Clt_G_NewGuideProgress : PbMessage<Clt_G_NewGuideProgress> { public override MSGID ID => MSGID.CltGNewGuideProgress; }
    public sealed class MSG_Clt_G_SetHeadicon : PbMessage<Clt_G_SetHeadicon> { public override MSGID ID => MSGID.CltGSetHeadicon; }
    public sealed class MSG_Clt_G_BuyAlbum : PbMessage<Clt_G_BuyAlbum> { public override MSGID ID => MSGID.CltGBuyAlbum; }
    public sealed class MSG_Clt_G_LevelSweep : PbMessage<Clt_G_LevelSweep> { public override MSGID ID => MSGID.CltGLevelSweep; }
    /// <summary>
    /// The push's Content is handed to ScrollNoticeManager.AddNotice.
    /// </summary>
    public sealed class MSG_G_Clt_HorseLight : PbMessage<G_Clt_HorseLight> { public override MSGID ID => MSGID.GCltHorseLight; public override void Execute(NetClient client) => ScrollNoticeManager.Instance.AddNotice(mPB.Content); }
    public sealed class MSG_Clt_G_SetActorBase : PbMessage<Clt_G_SetActorBase> { public override MSGID ID => MSGID.CltGSetActorBase; }
    public sealed class MSG_Clt_G_StringCheck : PbMessage<Clt_G_StringCheck> { public override MSGID ID => MSGID.CltGStringCheck; }
    public sealed class MSG_Clt_G_InAppPurchaseTest : PbMessage<Clt_G_InAppPurchaseTest> { public override MSGID ID => MSGID.CltGInAppPurchaseTest; }
    public sealed class MSG_Clt_G_VehicleDevelopment : PbMessage<Clt_G_VehicleDevelopment> { public override MSGID ID => MSGID.CltGVehicleDevelopment; }
    public sealed class MSG_Clt_G_VehicleBuyPaint : PbMessage<Clt_G_VehicleBuyPaint> { public override MSGID ID => MSGID.CltGVehicleBuyPaint; }
    public sealed class MSG_Clt_G_VehicleSetPaint : PbMessage<Clt_G_VehicleSetPaint> { public override MSGID ID => MSGID.CltGVehicleSetPaint; }
    public sealed class MSG_Clt_Lg_LegionList : PbMessage<Clt_Lg_LegionList> { public override MSGID ID => MSGID.CltLgLegionList; }
    public sealed class MSG_Clt_Lg_CreateLegion : PbMessage<Clt_Lg_CreateLegion> { public override MSGID ID => MSGID.CltLgCreateLegion; }
    public sealed class MSG_Clt_Lg_JoinLegion : PbMessage<Clt_Lg_JoinLegion> { public override MSGID ID => MSGID.CltLgJoinLegion; }
    public sealed class MSG_Clt_Lg_ExamineJoinLegion : PbMessage<Clt_Lg_ExamineJoinLegion> { public override MSGID ID => MSGID.CltLgExamineJoinLegion; }
    public sealed class MSG_Clt_Lg_UpdateMember : PbMessage<Clt_Lg_UpdateMember> { public override MSGID ID => MSGID.CltLgUpdateMember; }
    public sealed class MSG_Clt_Lg_DismissMember : PbMessage<Clt_Lg_DismissMember> { public override MSGID ID => MSGID.CltLgDismissMember; }
    public sealed class MSG_Clt_Lg_GetMyLegionInfo : PbMessage<Clt_Lg_GetMyLegionInfo> { public override MSGID ID => MSGID.CltLgGetMyLegionInfo; }
    public sealed class MSG_Clt_Lg_LegionPart : PbMessage<Clt_Lg_LegionPart> { public override MSGID ID => MSGID.CltLgLegionPart; }
    public sealed class MSG_Clt_G_CheckCharacter : PbMessage<Clt_G_CheckCharacter> { public override MSGID ID => MSGID.CltGCheckCharacter; }
    public sealed class MSG_Clt_Lg_LegionBattleSignUp : PbMessage<Clt_Lg_LegionBattleSignUp> { public override MSGID ID => MSGID.CltLgLegionBattleSignUp; }
    public sealed class MSG_Clt_G_BuyBattlePassLevel : PbMessage<Clt_G_BuyBattlePassLevel> { public override MSGID ID => MSGID.CltGBuyBattlePassLevel; }
    public sealed class MSG_Clt_Lg_LegionMercenaryApply : PbMessage<Clt_Lg_LegionMercenaryApply> { public override MSGID ID => MSGID.CltLgLegionMercenaryApply; }
    public sealed class MSG_Clt_Lg_LegionMercenaryApprove : PbMessage<Clt_Lg_LegionMercenaryApprove> { public override MSGID ID => MSGID.CltLgLegionMercenaryApprove; }
    public sealed class MSG_Clt_Lg_LegionMercenaryHire : PbMessage<Clt_Lg_LegionMercenaryHire> { public override MSGID ID => MSGID.CltLgLegionMercenaryHire; }
    public sealed class MSG_Clt_Lg_LegionMercenaryHireDatas : PbMessage<Clt_Lg_LegionMercenaryHireDatas> { public override MSGID ID => MSGID.CltLgLegionMercenaryHireDatas; }
    public sealed class MSG_Clt_Lg_LegionMercenarySignUpDatas : PbMessage<Clt_Lg_LegionMercenarySignUpDatas> { public override MSGID ID => MSGID.CltLgLegionMercenarySignUpDatas; }
    public sealed class MSG_Clt_Lg_LegionMercenarySearch : PbMessage<Clt_Lg_LegionMercenarySearch> { public override MSGID ID => MSGID.CltLgLegionMercenarySearch; }
    public sealed class MSG_Clt_G_RefreshShop : PbMessage<Clt_G_RefreshShop> { public override MSGID ID => MSGID.CltGRefreshShop; }
    public sealed class MSG_Clt_G_ClaimMonthlyPassReward : PbMessage<Clt_G_ClaimMonthlyPassReward> { public override MSGID ID => MSGID.CltGClaimMonthlyPassReward; }
    public sealed class MSG_Clt_Lg_LegionMercenaryDatas : PbMessage<Clt_Lg_LegionMercenaryDatas> { public override MSGID ID => MSGID.CltLgLegionMercenaryDatas; }
    public sealed class MSG_Clt_G_Sign : PbMessage<Clt_G_Sign> { public override MSGID ID => MSGID.CltGSign; }
    public sealed class MSG_Clt_G_TaskClaimAll : PbMessage<Clt_G_TaskClaimAll> { public override MSGID ID => MSGID.CltGTaskClaimAll; }
    public sealed class MSG_Clt_G_SetAvatar : PbMessage<Clt_G_SetAvatar> { public override MSGID ID => MSGID.CltGSetAvatar; }
    public sealed class MSG_Clt_G_PhxhGiftCode : PbMessage<Clt_G_PhxhGiftCode> { public override MSGID ID => MSGID.CltGPhxhGiftCode; }
    public sealed class MSG_Clt_G_GetShopList : PbMessage<Clt_G_GetShopList> { public override MSGID ID => MSGID.CltGGetShopList; }
    public sealed class MSG_Clt_G_UseItems : PbMessage<Clt_G_UseItems> { public override MSGID ID => MSGID.CltGUseItems; }
    public sealed class MSG_Clt_G_SetLockStatus : PbMessage<Clt_G_SetLockStatus> { public override MSGID ID => MSGID.CltGSetLockStatus; }
    public sealed class MSG_G_Clt_ActorActivity : PbMessage<G_Clt_ActorActivity> { public override MSGID ID => MSGID.GCltActorActivity; }
    /// <summary>
    /// A different id from CltLLogin; Actor.OnHandshake sends only the CltLLogin request.
    /// </summary>
    public sealed class MSG_Clt_G_Login : PbMessage<Clt_G_Login> { public override MSGID ID => MSGID.CltGLogin; }
    public sealed class MSG_Clt_G_PostFightData : PbMessage<Clt_G_PostFightData> { public override MSGID ID => MSGID.CltGPostFightData; }
    public sealed class MSG_G_Clt_ActorMusicBox : PbMessage<G_Clt_ActorMusicBox> { public override MSGID ID => MSGID.GCltActorMusicBox; }
    public sealed class MSG_Clt_G_PostTask : PbMessage<Clt_G_PostTask> { public override MSGID ID => MSGID.CltGPostTask; }
    public sealed class MSG_Clt_G_BindFacebook : PbMessage<Clt_G_BindFacebook> { public override MSGID ID => MSGID.CltGBindFacebook; }
    public sealed class MSG_Clt_G_BindMail : PbMessage<Clt_G_BindMail> { public override MSGID ID => MSGID.CltGBindMail; }
    public sealed class MSG_Clt_G_CharacterCollectReward : PbMessage<Clt_G_CharacterCollectReward> { public override MSGID ID => MSGID.CltGCharacterCollectReward; }
    public sealed class MSG_Clt_G_EnterTrainingLevel : PbMessage<Clt_G_EnterTrainingLevel> { public override MSGID ID => MSGID.CltGEnterTrainingLevel; }
    public sealed class MSG_Clt_G_ExitTrainingLevel : PbMessage<Clt_G_ExitTrainingLevel> { public override MSGID ID => MSGID.CltGExitTrainingLevel; }
    public sealed class MSG_Clt_G_LegionPveStart : PbMessage<Clt_G_LegionPveStart> { public override MSGID ID => MSGID.CltGLegionPveStart; }
    public sealed class MSG_Clt_G_LegionPveEnd : PbMessage<Clt_G_LegionPveEnd> { public override MSGID ID => MSGID.CltGLegionPveEnd; }
    public sealed class MSG_Clt_G_LegionPveUseResurrectionItem : PbMessage<Clt_G_LegionPveUseResurrectionItem> { public override MSGID ID => MSGID.CltGLegionPveUseResurrectionItem; }
    public sealed class MSG_G_Clt_ActorDispatch : PbMessage<G_Clt_ActorDispatch> { public override MSGID ID => MSGID.GCltActorDispatch; }
    public sealed class MSG_Clt_G_DispatchStart : PbMessage<Clt_G_DispatchStart> { public override MSGID ID => MSGID.CltGDispatchStart; }
    public sealed class MSG_Clt_G_DispatchCancel : PbMessage<Clt_G_DispatchCancel> { public override MSGID ID => MSGID.CltGDispatchCancel; }
    public sealed class MSG_Clt_G_DispatchClaim : PbMessage<Clt_G_DispatchClaim> { public override MSGID ID => MSGID.CltGDispatchClaim; }
    public sealed class MSG_Clt_G_CreateTrainingTeam : PbMessage<Clt_G_CreateTrainingTeam> { public override MSGID ID => MSGID.CltGCreateTrainingTeam; }
    public sealed class MSG_Clt_G_DisassembleItem : PbMessage<Clt_G_DisassembleItem> { public override MSGID ID => MSGID.CltGDisassembleItem; }
    public sealed class MSG_Clt_G_LegionPveBattleData : PbMessage<Clt_G_LegionPveBattleData> { public override MSGID ID => MSGID.CltGLegionPveBattleData; }
    public sealed class MSG_G_Clt_ActorLegionPve : PbMessage<G_Clt_ActorLegionPve> { public override MSGID ID => MSGID.GCltActorLegionPve; }
    public sealed class MSG_Clt_G_CreateDispatchTeam : PbMessage<Clt_G_CreateDispatchTeam> { public override MSGID ID => MSGID.CltGCreateDispatchTeam; }
    public sealed class MSG_Clt_G_DispatchAccelerate : PbMessage<Clt_G_DispatchAccelerate> { public override MSGID ID => MSGID.CltGDispatchAccelerate; }
    public sealed class MSG_Clt_G_InAppPrePurchase : PbMessage<Clt_G_InAppPrePurchase> { public override MSGID ID => MSGID.CltGInAppPrePurchase; }
    public sealed class MSG_Clt_G_CheckItem : PbMessage<Clt_G_CheckItem> { public override MSGID ID => MSGID.CltGCheckItem; }
    public sealed class MSG_Clt_G_RaffleLog : PbMessage<Clt_G_RaffleLog> { public override MSGID ID => MSGID.CltGRaffleLog; }
    public sealed class MSG_Clt_G_PvpSeasonView : PbMessage<Clt_G_PvpSeasonView> { public override MSGID ID => MSGID.CltGPvpSeasonView; }
    public sealed class MSG_Clt_G_TaskEventCount : PbMessage<Clt_G_TaskEventCount> { public override MSGID ID => MSGID.CltGTaskEventCount; }
    public sealed class MSG_Clt_G_LevelStarReward : PbMessage<Clt_G_LevelStarReward> { public override MSGID ID => MSGID.CltGLevelStarReward; }
    public sealed class MSG_Clt_Ml_ClaimBattlePassMailItems : PbMessage<Clt_Ml_ClaimBattlePassMailItems> { public override MSGID ID => MSGID.CltMlClaimBattlePassMailItems; }
    public sealed class MSG_Clt_G_Interaction : PbMessage<Clt_G_Interaction> { public override MSGID ID => MSGID.CltGInteraction; }
}
