/*
 * Keeps one active network client, a table of message objects indexed by message ID, and an
 * estimate of the server clock. Init must run first: it fills the table and starts client IDs at
 * 1, and GetMessage afterwards hands out the one shared instance stored for an ID, so each message
 * type is reused rather than allocated per packet. CreateNetClient releases any current client,
 * then creates and connects a new one. Update pumps that client every frame, and SendMessage
 * forwards to it or only logs when there is none. SetTime records a server timestamp together with
 * a round-trip measurement, and ServerTimeMS extrapolates from that pair using the local
 * millisecond clock.
 */
using BaseFramework;
using NORSANIX;
using PhxhSDK;
using Framework;
using Gameplay.LegionBattle;
using FENRATIA;

namespace Gameplay.Net
{
    // Net管理器负责连接服务器，收发消息
    public sealed class NetManager : Singlenton<NetManager>, IUpdatable, IInitable
    {
        /// <summary>
        /// The single live client. It is null before CreateNetClient, after a failed create, and
        /// after CloseClient or Release, and each method here checks for null before using it.
        /// </summary>
        public NetClient mClient { get; private set; }		//客户端对象
        /// <summary>
        /// Stays 0 until Init sets it to 1. CreateNetClient assigns the current value and then
        /// increments it, so the first client gets ID 1 and the second gets 2. A client whose
        /// Create fails still uses up its ID.
        /// </summary>
        private uint m_nClientID = 0;						//下一个客户端ID
        /// <summary>
        /// Indexed by the integer value of MSGID and holding one reusable instance per registered
        /// ID. Slots for IDs with no registered type stay null, and the whole array is null until
        /// Init runs.
        /// </summary>
        private IMessage[] m_MessagePool;                   //消息池

        public Framework.RC4Cipher Rc4Cipher { get; }  // 加密用的RC4

        // 网络连接管理器初始化
        public void Init()
        {
            DebugUtil.Log("NetManager Init start");

            // Fills the pool before anything can look messages up; calling GetMessage before Init
            // dereferences a null array and throws NullReferenceException.
            InitPools();

            // Sets the next client ID, so the first client created after Init is numbered 1.
            m_nClientID = 1;
        }
        // 网络连接管理器释放
        public void Release()
        {
            DebugUtil.Log("NetManager Release start");

            // Only the client is torn down here; the message pool and the synced clock values stay
            // in place, so CreateNetClient can be called again without another Init.
            CloseClient();
        }
        // 关闭客户端
        public void CloseClient()
        {
            // The null check lets CloseClient be called repeatedly, or before any client exists,
            // with no effect.
            if (mClient != null)
            {
                mClient.Release();
                // Clearing the reference makes later SendMessage and Update calls skip the
                // released client.
                mClient = null;
            }
        }
        // 创建客户端
        public NetClient CreateNetClient(string sIP, int nPort)
        {
            // A previous client is released before being replaced, so at most one connection is
            // held at a time; its reference is overwritten on the next statement.
            if (mClient != null)
            {
                DebugUtil.Log("CreateNetClient mClient.Release");
                mClient.Release();
            }

            mClient = new NetClient();
            // Post-increment: the new client takes the current counter value and the counter moves
            // on by one.
            mClient.mID = m_nClientID++;

            // If Create fails, the new client is released and null is returned, leaving the
            // manager with no client at all, because the previous one was already released above.
            if (!mClient.Create(sIP, nPort))
            {
                mClient.Release();
                mClient = null;
                return null;
            }

            // Connect is only attempted after Create has succeeded; the returned object is the
            // same one stored in mClient.
            mClient.Connect();
            DebugUtil.Log("IP: " + sIP + " Port: " + nPort);
            return mClient;
        }
        // 发送消息
        public void SendMessage(IMessage message)
        {
            // With no client, the message is dropped with a warning instead of throwing, so
            // callers can keep running. message.ID is read for the log, so a null message throws
            // here.
            if (mClient == null)
            {
                // 不要被影响GameManger运行
                DebugUtil.LogWarning("NetManager.SendMessage mClient == null, message={0}", message.ID);
            }
            else
                mClient.SendMessage(message, 0);
        }
        // 主循环
        public void Update(float deltaTime)
        {
            // The client is pumped once per call when it exists; with no client the call does
            // nothing.
            if (null != mClient)
                mClient.Update();
        }

        // 初始化消息池
        private void InitPools()
        {
            // The array has 185 slots, so every MSGID registered below must convert to an integer
            // from 0 to 184. A larger value would throw IndexOutOfRangeException during Init.
            m_MessagePool = new IMessage[185];
            // Each line stores one instance at the slot equal to its enum value. The order of
            // lines does not matter, but if two lines used the same ID, only the later instance
            // would remain.
            m_MessagePool[(int)(FENRATIA.MSGID.CltGtHandshake)] = new MSG_Clt_Gt_Handshake();
            m_MessagePool[(int)(FENRATIA.MSGID.GtCltHandshake)] = new MSG_Gt_Clt_Handshake();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGtHeartbeat)] = new MSG_Clt_Gt_Heartbeat();
            m_MessagePool[(int)(FENRATIA.MSGID.GtCltHeartbeat)] = new MSG_Gt_Clt_Heartbeat();
            m_MessagePool[(int)(FENRATIA.MSGID.GtCltDisconnect)] = new MSG_Gt_Clt_Disconnect();
            m_MessagePool[(int)(FENRATIA.MSGID.CltLLogin)] = new MSG_Clt_L_Login();
            m_MessagePool[(int)(FENRATIA.MSGID.LCltLoginResult)] = new MSG_L_Clt_LoginResult();
            m_MessagePool[(int)(FENRATIA.MSGID.GCltLoginResult)] = new MSG_G_Clt_LoginResult();
            m_MessagePool[(int)(FENRATIA.MSGID.GCltOpResult)] = new MSG_G_Clt_OpResult();
            m_MessagePool[(int)(FENRATIA.MSGID.GCltActorBase)] = new MSG_G_Clt_ActorBase();
            m_MessagePool[(int)(FENRATIA.MSGID.GCltActorItem)] = new MSG_G_Clt_ActorItem();
            m_MessagePool[(int)(FENRATIA.MSGID.GCltActorCharacter)] = new MSG_G_Clt_ActorCharacter();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGCharacterUpgrade)] = new MSG_Clt_G_CharacterUpgrade();
            m_MessagePool[(int)(FENRATIA.MSGID.GCltActorLogic)] = new MSG_G_Clt_ActorLogic();
            m_MessagePool[(int)(FENRATIA.MSGID.GCltActorTask)] = new MSG_G_Clt_ActorTask();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGSetNickname)] = new MSG_Clt_G_SetNickname();
            m_MessagePool[(int)(FENRATIA.MSGID.GCltActorLevel)] = new MSG_G_Clt_ActorLevel();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGEnterLevel)] = new MSG_Clt_G_EnterLevel();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGExitLevel)] = new MSG_Clt_G_ExitLevel();
            m_MessagePool[(int)(FENRATIA.MSGID.GCltActorRaffle)] = new MSG_G_Clt_ActorRaffle();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGRaffle)] = new MSG_Clt_G_Raffle();
            m_MessagePool[(int)(FENRATIA.MSGID.GCltItemList)] = new MSG_G_Clt_ItemList();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGGroupReward)] = new MSG_Clt_G_GroupReward();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGVehicleUpgrade)] = new MSG_Clt_G_VehicleUpgrade();
            m_MessagePool[(int)(FENRATIA.MSGID.GCltActorTeam)] = new MSG_G_Clt_ActorTeam();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGCreateTeam)] = new MSG_Clt_G_CreateTeam();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGUseItem)] = new MSG_Clt_G_UseItem();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGTestInit)] = new MSG_Clt_G_TestInit();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGGiftCode)] = new MSG_Clt_G_GiftCode();
            m_MessagePool[(int)(FENRATIA.MSGID.MlCltMailInfo)] = new MSG_Ml_Clt_MailInfo();
            m_MessagePool[(int)(FENRATIA.MSGID.CltMlMailRequest)] = new MSG_Clt_Ml_MailRequest();
            m_MessagePool[(int)(FENRATIA.MSGID.MlCltMailData)] = new MSG_Ml_Clt_MailData();
            m_MessagePool[(int)(FENRATIA.MSGID.CltMlOpenMail)] = new MSG_Clt_Ml_OpenMail();
            m_MessagePool[(int)(FENRATIA.MSGID.MlCltNewGlobalMail)] = new MSG_Ml_Clt_NewGlobalMail();
            m_MessagePool[(int)(FENRATIA.MSGID.GCltLoginKey)] = new MSG_G_Clt_LoginKey();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGRelogin)] = new MSG_Clt_G_Relogin();
            m_MessagePool[(int)(FENRATIA.MSGID.CltMlClaimMailItems)] = new MSG_Clt_Ml_ClaimMailItems();
            m_MessagePool[(int)(FENRATIA.MSGID.CltMlDeleteMail)] = new MSG_Clt_Ml_DeleteMail();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGTaskClaim)] = new MSG_Clt_G_TaskClaim();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGGetShopContent)] = new MSG_Clt_G_GetShopContent();
            m_MessagePool[(int)(FENRATIA.MSGID.GCltShopDatas)] = new MSG_G_Clt_ShopDatas();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGShopPurchase)] = new MSG_Clt_G_ShopPurchase();
            m_MessagePool[(int)(FENRATIA.MSGID.GCltActorPlayerSkill)] = new MSG_G_Clt_ActorPlayerSkill();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGPlayerSkillUpgrade)] = new MSG_Clt_G_PlayerSkillUpgrade();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGSetDefenceTeamForPvp)] = new MSG_Clt_G_SetDefenceTeamForPvp();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGPvpInformation)] = new MSG_Clt_G_PvpInformation();
            m_MessagePool[(int)(FENRATIA.MSGID.GCltPvpInformation)] = new MSG_G_Clt_PvpInformation();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGPvpStart)] = new MSG_Clt_G_PvpStart();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGPvpResult)] = new MSG_Clt_G_PvpResult();
            m_MessagePool[(int)(FENRATIA.MSGID.GCltActorPvp)] = new MSG_G_Clt_ActorPvp();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGPvpRecords)] = new MSG_Clt_G_PvpRecords();
            m_MessagePool[(int)(FENRATIA.MSGID.CltMgPvpOrderList)] = new MSG_Clt_Mg_PvpOrderList();
            m_MessagePool[(int)(FENRATIA.MSGID.MgCltPvpOrderListData)] = new MSG_Mg_Clt_PvpOrderListData();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGPatioExchange)] = new MSG_Clt_G_PatioExchange();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGInAppPurchase)] = new MSG_Clt_G_InAppPurchase();
            m_MessagePool[(int)(FENRATIA.MSGID.GCltActorPurchase)] = new MSG_G_Clt_ActorPurchase();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGExchangeItem)] = new MSG_Clt_G_ExchangeItem();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGNewGuideProgress)] = new MSG_Clt_G_NewGuideProgress();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGSetHeadicon)] = new MSG_Clt_G_SetHeadicon();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGBuyAlbum)] = new MSG_Clt_G_BuyAlbum();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGAdultAuth)] = new MSG_Clt_G_AdultAuth();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGLevelSweep)] = new MSG_Clt_G_LevelSweep();
            m_MessagePool[(int)(FENRATIA.MSGID.GCltHorseLight)] = new MSG_G_Clt_HorseLight();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGSetActorBase)] = new MSG_Clt_G_SetActorBase();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGStringCheck)] = new MSG_Clt_G_StringCheck();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGInAppPurchaseTest)] = new MSG_Clt_G_InAppPurchaseTest();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGVehicleDevelopment)] = new MSG_Clt_G_VehicleDevelopment();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGVehicleBuyPaint)] = new MSG_Clt_G_VehicleBuyPaint();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGVehicleSetPaint)] = new MSG_Clt_G_VehicleSetPaint();
            m_MessagePool[(int)(FENRATIA.MSGID.LCltNldToken)] = new MSG_L_Clt_NldToken();
            m_MessagePool[(int)(FENRATIA.MSGID.CltLgLegionList)] = new MSG_Clt_Lg_LegionList();
            m_MessagePool[(int)(FENRATIA.MSGID.LgCltLegionListData)] = new MSG_Lg_Clt_LegionListData();
            m_MessagePool[(int)(FENRATIA.MSGID.CltLgCreateLegion)] = new MSG_Clt_Lg_CreateLegion();
            m_MessagePool[(int)(FENRATIA.MSGID.CltLgUpdateLegion)] = new MSG_Clt_Lg_UpdateLegion();
            m_MessagePool[(int)(FENRATIA.MSGID.CltLgJoinLegion)] = new MSG_Clt_Lg_JoinLegion();
            m_MessagePool[(int)(FENRATIA.MSGID.CltLgExamineJoinLegion)] = new MSG_Clt_Lg_ExamineJoinLegion();
            m_MessagePool[(int)(FENRATIA.MSGID.CltLgQuitLegion)] = new MSG_Clt_Lg_QuitLegion();
            m_MessagePool[(int)(FENRATIA.MSGID.CltLgUpdateMember)] = new MSG_Clt_Lg_UpdateMember();
            m_MessagePool[(int)(FENRATIA.MSGID.CltLgDismissMember)] = new MSG_Clt_Lg_DismissMember();
            m_MessagePool[(int)(FENRATIA.MSGID.CltLgGetMyLegionInfo)] = new MSG_Clt_Lg_GetMyLegionInfo();
            m_MessagePool[(int)(FENRATIA.MSGID.LgCltLegionBase)] = new MSG_Lg_Clt_LegionBase();
            m_MessagePool[(int)(FENRATIA.MSGID.LgCltLegionMember)] = new MSG_Lg_Clt_LegionMember();
            m_MessagePool[(int)(FENRATIA.MSGID.LgCltLegionLog)] = new MSG_Lg_Clt_LegionLog();
            m_MessagePool[(int)(FENRATIA.MSGID.LgCltLegionApply)] = new MSG_Lg_Clt_LegionApply();
            m_MessagePool[(int)(FENRATIA.MSGID.CltLgLegionPart)] = new MSG_Clt_Lg_LegionPart();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGCheckCharacter)] = new MSG_Clt_G_CheckCharacter();
            m_MessagePool[(int)(FENRATIA.MSGID.GCltActorLegion)] = new MSG_G_Clt_ActorLegion();
            m_MessagePool[(int)(FENRATIA.MSGID.CltLgLegionBattleSignUp)] = new MSG_Clt_Lg_LegionBattleSignUp();
            m_MessagePool[(int)(FENRATIA.MSGID.GCltPvpRecords)] = new MSG_G_Clt_PvpRecords();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGBattlePassReward)] = new MSG_Clt_G_BattlePassReward();
            m_MessagePool[(int)(FENRATIA.MSGID.CltBEnterLegionBattlefield)] = new MSG_Clt_B_EnterLegionBattlefield();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGBuyBattlePassLevel)] = new MSG_Clt_G_BuyBattlePassLevel();
            m_MessagePool[(int)(FENRATIA.MSGID.BCltLegionBattlefieldInfo)] = new MSG_B_Clt_LegionBattlefieldInfo();
            m_MessagePool[(int)(FENRATIA.MSGID.BCltLegionBattlefield)] = new MSG_B_Clt_LegionBattlefield();
            m_MessagePool[(int)(FENRATIA.MSGID.LgCltJoinedLegion)] = new MSG_Lg_Clt_JoinedLegion();
            m_MessagePool[(int)(FENRATIA.MSGID.LgCltLoseLegion)] = new MSG_Lg_Clt_LoseLegion();
            m_MessagePool[(int)(FENRATIA.MSGID.CltBEnterLegionBattlefieldOk)] = new MSG_Clt_B_EnterLegionBattlefieldOk();
            m_MessagePool[(int)(FENRATIA.MSGID.CltBLegionBattleCommand)] = new MSG_Clt_B_LegionBattleCommand();
            m_MessagePool[(int)(FENRATIA.MSGID.BCltLegionBattlefieldBuilding)] = new MSG_B_Clt_LegionBattlefieldBuilding();
            m_MessagePool[(int)(FENRATIA.MSGID.BCltLegionBattlefieldActor)] = new MSG_B_Clt_LegionBattlefieldActor();
            m_MessagePool[(int)(FENRATIA.MSGID.BCltLegionBattlefieldActorUpdate)] = new MSG_B_Clt_LegionBattlefieldActorUpdate();
            m_MessagePool[(int)(FENRATIA.MSGID.BCltLegionBattlefieldActorCommand)] = new MSG_B_Clt_LegionBattlefieldActorCommand();
            m_MessagePool[(int)(FENRATIA.MSGID.BCltLegionBattlefieldCombatStart)] = new MSG_B_Clt_LegionBattlefieldCombatStart();
            m_MessagePool[(int)(FENRATIA.MSGID.BCltLegionBattlefieldCombatEnd)] = new MSG_B_Clt_LegionBattlefieldCombatEnd();
            m_MessagePool[(int)(FENRATIA.MSGID.CltBLegionBattleCaptainOrder)] = new MSG_Clt_B_LegionBattleCaptainOrder();
            m_MessagePool[(int)(FENRATIA.MSGID.BCltLegionBattleCaptainOrder)] = new MSG_B_Clt_LegionBattleCaptainOrder();
            m_MessagePool[(int)(FENRATIA.MSGID.BCltLegionBattlefieldBuildingUpdate)] = new MSG_B_Clt_LegionBattlefieldBuildingUpdate();
            m_MessagePool[(int)(FENRATIA.MSGID.CltBLegionBattleLog)] = new MSG_Clt_B_LegionBattleLog();
            m_MessagePool[(int)(FENRATIA.MSGID.BCltLegionBattleLog)] = new MSG_B_Clt_LegionBattleLog();
            m_MessagePool[(int)(FENRATIA.MSGID.CltLgLegionPostHiring)] = new MSG_Clt_Lg_LegionPostHiring();
            m_MessagePool[(int)(FENRATIA.MSGID.CltLgMercenarySignUp)] = new MSG_Clt_Lg_MercenarySignUp();
            m_MessagePool[(int)(FENRATIA.MSGID.CltLgLegionMercenaryApply)] = new MSG_Clt_Lg_LegionMercenaryApply();
            m_MessagePool[(int)(FENRATIA.MSGID.CltLgLegionMercenaryApprove)] = new MSG_Clt_Lg_LegionMercenaryApprove();
            m_MessagePool[(int)(FENRATIA.MSGID.CltLgLegionMercenaryHire)] = new MSG_Clt_Lg_LegionMercenaryHire();
            m_MessagePool[(int)(FENRATIA.MSGID.CltLgLegionMercenaryHireDatas)] = new MSG_Clt_Lg_LegionMercenaryHireDatas();
            m_MessagePool[(int)(FENRATIA.MSGID.LgCltLegionMercenaryHireDatas)] = new MSG_Lg_Clt_LegionMercenaryHireDatas();
            m_MessagePool[(int)(FENRATIA.MSGID.CltLgLegionMercenarySignUpDatas)] = new MSG_Clt_Lg_LegionMercenarySignUpDatas();
            m_MessagePool[(int)(FENRATIA.MSGID.LgCltLegionMercenarySignUpDatas)] = new MSG_Lg_Clt_LegionMercenarySignUpDatas();
            m_MessagePool[(int)(FENRATIA.MSGID.BCltLegionBattleStatus)] = new MSG_B_Clt_LegionBattleStatus();
            m_MessagePool[(int)(FENRATIA.MSGID.CltBExitLegionBattlefield)] = new MSG_Clt_B_ExitLegionBattlefield();
            m_MessagePool[(int)(FENRATIA.MSGID.CltBGetLegionBattleTeams)] = new MSG_Clt_B_GetLegionBattleTeams();
            m_MessagePool[(int)(FENRATIA.MSGID.BCltGetLegionBattleTeams)] = new MSG_B_Clt_GetLegionBattleTeams();
            m_MessagePool[(int)(FENRATIA.MSGID.CltLgLegionMercenarySearch)] = new MSG_Clt_Lg_LegionMercenarySearch();
            m_MessagePool[(int)(FENRATIA.MSGID.LgCltLegionMercenarySearch)] = new MSG_Lg_Clt_LegionMercenarySearch();
            m_MessagePool[(int)(FENRATIA.MSGID.LgCltLegionMercenaryActor)] = new MSG_Lg_Clt_LegionMercenaryActor();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGRefreshShop)] = new MSG_Clt_G_RefreshShop();
            m_MessagePool[(int)(FENRATIA.MSGID.BCltLegionBattleEnd)] = new MSG_B_Clt_LegionBattleEnd();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGClaimMonthlyPassReward)] = new MSG_Clt_G_ClaimMonthlyPassReward();
            m_MessagePool[(int)(FENRATIA.MSGID.CltLgLegionMercenaryDatas)] = new MSG_Clt_Lg_LegionMercenaryDatas();
            m_MessagePool[(int)(FENRATIA.MSGID.LgCltLegionMercenaryDatas)] = new MSG_Lg_Clt_LegionMercenaryDatas();
            m_MessagePool[(int)(FENRATIA.MSGID.BCltLegionBattlefieldHexes)] = new MSG_B_Clt_LegionBattlefieldHexes();
            m_MessagePool[(int)(FENRATIA.MSGID.BCltLegionCombatRecords)] = new MSG_B_Clt_LegionCombatRecords();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGSign)] = new MSG_Clt_G_Sign();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGTaskClaimAll)] = new MSG_Clt_G_TaskClaimAll();
            m_MessagePool[(int)(FENRATIA.MSGID.CltBSetLegionBattleTeamLock)] = new MSG_Clt_B_SetLegionBattleTeamLock();
            m_MessagePool[(int)(FENRATIA.MSGID.CltBSelectLegionBattleTeam)] = new MSG_Clt_B_SelectLegionBattleTeam();
            m_MessagePool[(int)(FENRATIA.MSGID.BCltLegionBattlefieldBuildingScore)] = new MSG_B_Clt_LegionBattlefieldBuildingScore();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGSetAvatar)] = new MSG_Clt_G_SetAvatar();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGPhxhGiftCode)] = new MSG_Clt_G_PhxhGiftCode();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGActivityRequest)] = new MSG_Clt_G_ActivityRequest();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGGetShopList)] = new MSG_Clt_G_GetShopList();
            m_MessagePool[(int)(FENRATIA.MSGID.GCltGetShopList)] = new MSG_G_Clt_GetShopList();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGUseItems)] = new MSG_Clt_G_UseItems();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGSetLockStatus)] = new MSG_Clt_G_SetLockStatus();
            m_MessagePool[(int)(FENRATIA.MSGID.GCltActorActivity)] = new MSG_G_Clt_ActorActivity();
            m_MessagePool[(int)(FENRATIA.MSGID.GCltLoginReady)] = new MSG_G_Clt_LoginReady();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGLogin)] = new MSG_Clt_G_Login();
            m_MessagePool[(int)(FENRATIA.MSGID.GCltShopRedDot)] = new MSG_G_Clt_ShopRedDot();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGPostFightData)] = new MSG_Clt_G_PostFightData();
            m_MessagePool[(int)(FENRATIA.MSGID.GCltActorMusicBox)] = new MSG_G_Clt_ActorMusicBox();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGActorMusicBoxCollect)] = new MSG_Clt_G_ActorMusicBoxCollect();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGPostTask)] = new MSG_Clt_G_PostTask();
            m_MessagePool[(int)(FENRATIA.MSGID.GCltDayChange)] = new MSG_G_Clt_DayChange();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGBindFacebook)] = new MSG_Clt_G_BindFacebook();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGBindMail)] = new MSG_Clt_G_BindMail();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGCharacterCollectReward)] = new MSG_Clt_G_CharacterCollectReward();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGEnterTrainingLevel)] = new MSG_Clt_G_EnterTrainingLevel();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGExitTrainingLevel)] = new MSG_Clt_G_ExitTrainingLevel();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGLegionPveStart)] = new MSG_Clt_G_LegionPveStart();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGLegionPveEnd)] = new MSG_Clt_G_LegionPveEnd();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGLegionPveUseResurrectionItem)] = new MSG_Clt_G_LegionPveUseResurrectionItem();
            m_MessagePool[(int)(FENRATIA.MSGID.GCltActorDispatch)] = new MSG_G_Clt_ActorDispatch();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGDispatchStart)] = new MSG_Clt_G_DispatchStart();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGDispatchCancel)] = new MSG_Clt_G_DispatchCancel();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGDispatchClaim)] = new MSG_Clt_G_DispatchClaim();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGCreateTrainingTeam)] = new MSG_Clt_G_CreateTrainingTeam();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGDisassembleItem)] = new MSG_Clt_G_DisassembleItem();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGLegionPveBattleData)] = new MSG_Clt_G_LegionPveBattleData();
            m_MessagePool[(int)(FENRATIA.MSGID.GCltActorLegionPve)] = new MSG_G_Clt_ActorLegionPve();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGCreateDispatchTeam)] = new MSG_Clt_G_CreateDispatchTeam();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGDispatchAccelerate)] = new MSG_Clt_G_DispatchAccelerate();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGInAppPrePurchase)] = new MSG_Clt_G_InAppPrePurchase();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGCheckItem)] = new MSG_Clt_G_CheckItem();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGRaffleLog)] = new MSG_Clt_G_RaffleLog();
            m_MessagePool[(int)(FENRATIA.MSGID.GCltRaffleLog)] = new MSG_G_Clt_RaffleLog();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGPvpSeasonView)] = new MSG_Clt_G_PvpSeasonView();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGTaskEventCount)] = new MSG_Clt_G_TaskEventCount();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGLevelStarReward)] = new MSG_Clt_G_LevelStarReward();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGBattlePassSeasonView)] = new MSG_Clt_G_BattlePassSeasonView();
            m_MessagePool[(int)(FENRATIA.MSGID.CltMlClaimBattlePassMailItems)] = new MSG_Clt_Ml_ClaimBattlePassMailItems();
            m_MessagePool[(int)(FENRATIA.MSGID.GCltRefundPunish)] = new MSG_G_Clt_RefundPunish();
            m_MessagePool[(int)(FENRATIA.MSGID.CltGInteraction)] = new MSG_Clt_G_Interaction();
        }

        // 获取消息
        public IMessage GetMessage(FENRATIA.MSGID id)
        {
            // Returns the shared pooled instance, or null for an ID with no registered type. An ID
            // that converts to a negative number or to 185 or more throws
            // IndexOutOfRangeException. Because the instance is shared, importing new data into it
            // replaces what an earlier import stored.
            return m_MessagePool[(int)id];
        }

        // #时间相关
        // 服务器当前时间
        public ulong ServerTimeMS
        {
            // The server time captured at sync, plus the local milliseconds elapsed since the
            // local moment matched to it. Example: serverTime 1,000,000 and m_ClientTimeStart
            // 500,000, with the local clock now at 503,000, gives 1,003,000. Before any SetTime
            // both start values are 0, so this returns the plain local timestamp.
            get { return m_ServerTimeStart + (TimeUtils.GetTimestampMilliseconds() - m_ClientTimeStart); }
        }
        /// <summary>
        /// Whole seconds by integer division, so fractions are dropped: 1,003,999 ms becomes 1003
        /// s.
        /// </summary>
        public uint ServerTime { get { return (uint)(ServerTimeMS / 1000); } }
        // 往返延迟
        public uint RTT { get; private set; }
        // 设置同步的时间, UTC
        public void SetTime(ulong clientTime, ulong serverTime)
        {
            // Stores the server timestamp as the base that ServerTimeMS adds elapsed local time
            // to.
            m_ServerTimeStart = serverTime;

            var now = TimeUtils.GetTimestampMilliseconds();
            // clientTime is compared with the current local clock, so it must come from the same
            // TimeUtils millisecond clock; dif is the full round-trip time.
            var dif = now - clientTime;
            // RTT keeps half of the measured round trip. Example: clientTime 10,000 and now 10,240
            // give dif 240 and RTT 120.
            RTT = (uint)(dif / 2);

            // Moving the client base back by RTT pairs serverTime with the local moment halfway
            // through the round trip. Continuing the example, m_ClientTimeStart becomes 10,120, so
            // right after the call ServerTimeMS reads serverTime + 120.
            m_ClientTimeStart = now - RTT;
        }
        /// <summary>
        /// Both clock bases stay 0 until SetTime is called.
        /// </summary>
        ulong m_ServerTimeStart = 0;
        ulong m_ClientTimeStart = 0;
    }
}
