/*
 * Keeps listeners per event name and calls them when an event is sent. Register and Unregister add
 * or drop a delegate in one static map keyed by the enum value's name. Send walks that event's
 * list and calls each listener that can take the payload. Unregister finds a listener by delegate
 * equality, so the caller must keep the delegate it registered, as ConditionReactor keeps its
 * react action.
 */
using System;
using System.Collections.Generic;

namespace Framework.EventManager
{
    /// <summary>
    /// Only an entry's name reaches the store, so a name here and the same text in
    /// EventManager.EventName are one event.
    /// </summary>
    public enum EventName
    {
        ANY_CELL_INDEX_CHANGE, AccessTokenBuild, ActLegionUpdateSuccess, ArenaOpenTaskOK,
        AutoUpReFreshArmsStarResult, AutoUpReFreshVehicleStar, BATTLE_ENTER_UNIT_CONTAINER, BattleBegin,
        CancelSkillHighLight, CharacterSkillExit, CheckSignInEnable, ClosePayToSignatoryMonthCardWindow,
        CltChallengeVehicleBossStage, CltMainTownWatchNoticeOk, CltRechargeSuccessOk, CreatePayOrderCallBack,
        DeleteMailSuccess, DemonOceanRestartOK, DemonOceanSweepNotice, EVENT_APPEND, EVENT_CLEAR,
        EVENT_REMOVE, EXIT_UNIT_CONTAINER, EnsureTeam, EquipRefingOk, ErrorLogin, ErrorPhone,
        EventNickNameIllegal, EventNickNameLegal, GAME_UNIT_READY, GCltPreferentialChestBuyOpen,
        G_CLT_REQ_REFRESH_TRIAL_VEHICLE, GameUnit_ChangeCell, GameUnit_Dead, GetArmsResult,
        GetOrOverlookMailPrize, GetWorldBossPreRefreshBossAwardRqeust, GetWorldBossRankAwardOKShowAwardUI,
        GuideOnFinish, GuildReqGetRedEnvelopes, LGuildCompetitionRankInformation, LegionAssaultChallengeOk,
        LegionAssaultRewardOk, LegionAssaultStartOk, LegionBattleMembers, LegionBattleSignUpOk,
        LegionMercenaryCancelOk, LegionMercenaryPostOk, LegionMercenaryRecallOk, LegionMercenarySignOk,
        LevelChangeSpeed, LevelFightStart, LoseLegion, MONTH_CARD_FULL_REWARD, MONTH_CARD_FULL_REWARD_FAIL,
        NewUserBuyNotice, OnDefenceModelDrag2GroundEnd, OnDefenceSavePrepareUnitSuc,
        OnDefenceUIRemoveCurrCell, OnEnterLegionBattle, OnEnterLegionBattleFinish, OnEnterUnit,
        OnExitLegionBattle, OnExitUnit, OnFireHurt, OnPvpDefendSelectID, OnPvpRecordsRefreshed,
        OnRecvSeasonTaskReward, OnSelectUnitCell, OnServerInfoloadFinish, OnUnSelectUnit, OnUnitEnterBuild,
        OnVehicleDevelopmentComplete, OnVehicleDevelopmentOpen, OnVehicleRecovered, OnVehicleRemove,
        PVP_START_SCENE_DAMAGE, PlaySpecialEffect, PopNewUserPropBagNotice, PropLogeRest, RecoveryVehicel,
        RedeemExchangeFinish, RefreshShopPurchaseIfOpen, RefreshVehicleInfo, RetreatNotFinished,
        SellItemSuccess, SendOpResult, ShowChooseItemUI, ShowGetStamina, SkillHighLight, SkillPoolRequest,
        SuccessAutoArms, SuccessAutoLevel, SuccessUpgrade, TeamModified, UIRedemption, UNIT_EXIT_BATTLE,
        UnitBackPrePare, UnitBorn, UnitDisInRetreat_MultiType, UnitEndSkillShowTime, UnitReplace,
        Unit_Exit_Vehicle, Unit_Retreat, Unit_Retreat_ByEnemy, Unit_Retreat_ByNormal, Unit_Retreat_BySkill,
        Unit_Up_Vehicle, UpdataChallengeRespond, UpdataSweepItemList, UpdateGuideState,
        LevelFightEnd, NetDisconnect, DayChange,
        LevelExit,
        ItemCountChanged,
        debugShowVersion,
        UpdateTimeLimitSignInState, UpdateVehicleListInfo, WatchPvpReplay, WearEquipSuccess
    }
}

namespace PhxhSDK
{
    /// <summary>The event bus under its generic spelling: the same store as the plain EventManager.</summary>
    public class EventManager<TEnum> : global::EventManager where TEnum : struct, Enum { }
}

namespace RenterelSDK
{
    /// <summary>The event bus under the renamed SDK's generic spelling: the same store.</summary>
    public class EventManager<TEnum> : global::EventManager where TEnum : struct, Enum { }
}

/// <summary>
/// The event bus. Every spelling (EventManager, EventManager&lt;TEnum&gt;, either EventName enum)
/// shares one store keyed by the event's name, so an event sent under one spelling reaches the
/// listeners registered under another. A listener gets the payload when its parameter type
/// takes it (or converts to it); a listener without a parameter gets every send.
/// </summary>
public class EventManager : Singlenton<EventManager>
{
    /// <summary>
    /// A second set of names in the same store: any enum value whose name is Pause reaches the
    /// Pause list.
    /// </summary>
    public enum EventName
    {
        CampDeleteSaveUnity, CampSaveUnity, CharacterEvacuate, CharacterInfoRefresh, EDBattleStart,
        EDBattleWarningTimeStart, EDChangeGridBtnIconSign, EDGuideShowTouchImage, EDSkillPlayerRelease,
        EDTeamNodeRed, EDTeamRedPointState, EVENT_BEHAVIORAL_TRIGGER, EVENT_CHAIN_ACTIVE, EVENT_CHAIN_CALL,
        EVENT_PREP_DRAG_SKILL, EV_REMOVE_UNIT_CLICK, E_LogOut, E_OnUpdateAppleLoginData, EnterNewMoraleStat,
        ItemUse, JoinedLegionChange, LegionApplyListChange, ON_READY_AID_SKILL_PUT, OnCacheSkill,
        OnCharacterInfo, OnCheckTeamFight, OnClearSkillCache, OnClickCellInput, OnGetShopRedDot,
        OnPartLogicRefresh, OnRaffleLogsCame, OnReceiveGroupCalled, OnUseSkill, Pause, PlayerInfoChange,
        RefreshChosenMedals, RefreshPlayerHead, Resume, SdOpResultError, SdTaskUpdateEnd, ShopDataCame,
        ShowCanvasAlpha, StorySetHero, StorySimulationHeroSelect, TaskMap_Item_Open, TeamEditFinished,
        UIShopBtnInfo, UIWindowClose, UIWindowOpen, UIWindowOpened, sd_OnFinishActivity
    }

    /// <summary>
    /// Static, so every instance of this class and of its generic subclasses shares these lists.
    /// </summary>
    static readonly Dictionary<string, List<Delegate>> _listeners = new Dictionary<string, List<Delegate>>();

    /// <summary>
    /// Ignores a null handler and one already listed (equal delegates have the same method and
    /// target), so registering twice still calls it once per send.
    /// </summary>
    void Add(Enum e, Delegate handler)
    {
        if (handler == null) return;
        if (!_listeners.TryGetValue(e.ToString(), out var list)) _listeners[e.ToString()] = list = new List<Delegate>();
        if (!list.Contains(handler)) list.Add(handler);
    }

    void Remove(Enum e, Delegate handler)
    {
        // Removes the first equal delegate. An unknown event or handler changes nothing, and an
        // emptied list stays in the map.
        if (_listeners.TryGetValue(e.ToString(), out var list)) list.Remove(handler);
    }

    public void Register(Enum e, Action handler) => Add(e, handler);
    public void Register<T>(Enum e, Action<T> handler) => Add(e, handler);
    public void Unregister(Enum e, Action handler) => Remove(e, handler);
    public void Unregister<T>(Enum e, Action<T> handler) => Remove(e, handler);
    /// <summary>
    /// With a null payload, parameterless listeners run, and an Action&lt;T&gt; runs only when T is
    /// a reference type; it gets null.
    /// </summary>
    public void Send(Enum e) => Dispatch(e, null);
    public void Send<T>(Enum e, T arg) => Dispatch(e, arg);

    static void Dispatch(Enum e, object arg)
    {
        if (!_listeners.TryGetValue(e.ToString(), out var list)) return;
        // Iterates a copy, so listeners may register or unregister during a send: one added now
        // first runs on the next send, and one removed now still runs this time.
        foreach (var handler in list.ToArray())
        {
            if (handler is Action action) { action(); continue; }
            // Every other entry came through Register<T>, so it is an Action<T> whose single
            // generic argument is T.
            var type = handler.GetType().GetGenericArguments()[0];
            // A payload T accepts is passed as is. Otherwise an IConvertible payload is converted
            // for a non-enum IConvertible T: Send(e, 5) gives 5f to Action<float> and "5" to
            // Action<string>, and skips Action<SomeEnum>. A failed conversion, such as "abc" to
            // int, throws out of Send, and the later listeners miss that send.
            if (arg == null ? !type.IsValueType : type.IsInstanceOfType(arg)) handler.DynamicInvoke(arg);
            else if (arg is IConvertible && typeof(IConvertible).IsAssignableFrom(type) && !type.IsEnum) handler.DynamicInvoke(Convert.ChangeType(arg, type));
        }
    }
}
