/*
 * Drives the main screen. OnInit binds each named button to open its window or jump, binds the
 * fight button to _OnClickFight, and registers three event handlers that OnRelease removes again.
 * _Refresh runs on show, on resume and after the two legion events, and shows or hides buttons
 * from the current legion and character data. The fight button starts the first-time flow's next
 * fight and keeps it in _fight; when a level ends, _OnFightEnd saves progress only for a win of
 * that same fight.
 */
using System.Linq;
using cfg;
using Framework;
using Framework.EventManager;
using Gameplay;
using Gameplay.FirstTimeFlow;
using Gameplay.Legion;
using Gameplay.Net;
using NORSANIX;
using PhxhSDK;
using UnityEngine.UI;

/// <summary>
/// The main screen: a button per screen opened from the main city, each with the client's own data,
/// and the fight button, which runs the first-time flow's next fight. The flow's progress is the
/// guide progress (LogicID.NoviceProcessId): the last fight won, as its E_FirstTimeFlow value.
/// </summary>
public class UI_MainPanelController : UIWindow
{
    public Button Button_Fight;
    public Button Button_UI_LegionSettingPanel;
    /// <summary>
    /// Set by each fight click and read when a fight ends; it holds its default value until the
    /// first click.
    /// </summary>
    E_FirstTimeFlow _fight;

    protected override void OnInit()
    {
        Button_Fight = GetComponent<Button>("Button_Fight");
        Button_UI_LegionSettingPanel = GetComponent<Button>("Button_UI_LegionSettingPanel");
        // Captured by the click handlers, which read the first Gacha and Shop rows at click time,
        // not here.
        var tables = Singlenton<TableManager>.Instance.Tables;
        BindButton(Button_Fight, _OnClickFight);
        BindButton("Button_UI_MissionPannel", () => UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_MissionPannel).Forget());
        BindButton("Button_UI_PlayerInfo", () => UI_PlayerInfoController.Open().Forget());
        BindButton("Button_UI_Notice", () => UI_NoticeController.Open().Forget());
        BindButton("Button_UI_PVPMainNew", () => UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_PVPMainNew).Forget());
        BindButton("Button_UI_FiringRangeSelect", () => UI_FiringRangeSelectController.Open(false).Forget());
        BindButton("Button_UIGiftCode", () => UIManager.Instance.CreateAndOpenWindow(UINameConst.UIGiftCode).Forget());
        BindButton("Button_UI_Patio", () =>
        {
            // Each id in the first gacha row's PatioItemList becomes a goods entry at PatioPrice.
            // For example, ids 11 and 12 with a price of 50 give two entries, both priced 50.
            var gacha = tables.Gacha.DataList.First();
            var goods = new NormalShopDataForGacha();
            goods.normalShopItemDatas.AddRange(gacha.PatioItemList.Select(id => new NormalShopItemData { id = id, price = gacha.PatioPrice }));
            UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_Patio, goods).Forget();
        });
        BindButton("Button_UI_ExchangePanel", () => UI_ExchangePanelController.Open(tables.Gacha.DataList.First()).Forget());
        BindButton(Button_UI_LegionSettingPanel, () => UI_LegionSettingPanelController.Open().Forget());
        BindButton("Button_UI_BuyDiamond", () => JumpToManager.JumpFunc(JumpFuncType.BuyDiamond));
        BindButton("Button_UI_Shop", () => JumpToManager.JumpFunc(JumpFuncType.ShopIndex, tables.Shop.DataList.First().Id, null));
        // _Refresh hides this button and the skin button when _FirstCharacter() returns null.
        BindButton("Button_UI_CulDetailNewTemp", () => UI_CulDetailNewTempController.Open(_FirstCharacter()).Forget());
        BindButton("Button_UICharacterRegionIntroducePanel", () => UICharacterRegionIntroducePanelController.Open().Forget());
        BindButton("Button_UI_SkinChange", () => SkinChangeController.Open(new SkinChangeRequest
        {
            Mode = SkinDisplayMode.Wardrobe, CharacterID = (int)_FirstCharacter().ID, CharacterData = _FirstCharacter(),
        }).Forget());
        Singlenton<EventManager<EventName>>.Instance.Register<Gameplay.Level.Level>(EventName.LevelFightEnd, _OnFightEnd);
        Singlenton<EventManager<EventName>>.Instance.Register(EventName.ActLegionUpdateSuccess, _Refresh);
        Singlenton<EventManager<EventName>>.Instance.Register(EventName.LoseLegion, _Refresh);
    }

    protected override void OnShow(object data = null) => _Refresh();
    protected override void OnResume() => _Refresh();

    protected override void OnRelease()
    {
        Singlenton<EventManager<EventName>>.Instance.Unregister<Gameplay.Level.Level>(EventName.LevelFightEnd, _OnFightEnd);
        Singlenton<EventManager<EventName>>.Instance.Unregister(EventName.ActLegionUpdateSuccess, _Refresh);
        Singlenton<EventManager<EventName>>.Instance.Unregister(EventName.LoseLegion, _Refresh);
    }

    /// <summary>
    /// The character with the lowest ID, or null when DataList is empty.
    /// </summary>
    static CharacterDataInfo _FirstCharacter() => CharacterDataInfoManager.Instance.DataList.OrderBy(c => c.ID).FirstOrDefault();

    void _Refresh()
    {
        // The legion settings button is shown only while MyLegion.ID is nonzero.
        Button_UI_LegionSettingPanel.gameObject.SetActive(LegionManager.Instance.MyLegion.ID != 0);
        bool hasCharacter = _FirstCharacter() != null;
        FindObj("Button_UI_CulDetailNewTemp").SetActive(hasCharacter);
        FindObj("Button_UI_SkinChange").SetActive(hasCharacter);
    }

    /// <summary>The flow's next fight: Level 2's until it is won, then Level 3's, then Level 4's from then on.</summary>
    static E_FirstTimeFlow _NextFight()
    {
        // done is the saved progress value. Where the enum values rise from FightLevel_2 to
        // FightLevel_4, a done equal to FightLevel_2 fails the first test and passes the second,
        // giving Level 3. Once done reaches FightLevel_3, Level 4 is returned on every later call.
        uint done = Actor.Instance.Logic.GetCount((uint)LogicID.NoviceProcessId);
        if (done < (uint)E_FirstTimeFlow.FightLevel_2) return E_FirstTimeFlow.FightLevel_2;
        return done < (uint)E_FirstTimeFlow.FightLevel_3 ? E_FirstTimeFlow.FightLevel_3 : E_FirstTimeFlow.FightLevel_4;
    }

    static int _LevelOf(E_FirstTimeFlow fight)
    {
        var config = Singlenton<TableManager>.Instance.Tables.GlobalConfig;
        // Any fight other than Level 2 or Level 3 maps to FirstTimeFlowFight4Id.
        return fight == E_FirstTimeFlow.FightLevel_2 ? config.FirstTimeFlowFight2Id
            : fight == E_FirstTimeFlow.FightLevel_3 ? config.FirstTimeFlowFight3Id : config.FirstTimeFlowFight4Id;
    }

    void _OnClickFight()
    {
        _fight = _NextFight();
        // Uses the same three-way split as _NextFight to pick that level's edit-team step.
        FirstTimeFlowStep step = _fight == E_FirstTimeFlow.FightLevel_2 ? Level2EditTeamStep.Create()
            : _fight == E_FirstTimeFlow.FightLevel_3 ? Level3EditTeamStep.Create() : Level4EditTeamStep.Create();
        step.Run();
    }

    void _OnFightEnd(Gameplay.Level.Level level)
    {
        // All three conditions must hold: a win, of the level configured for _fight, while _fight
        // is still the next fight. A win of some other level, or one that ends after progress has
        // moved past _fight, saves nothing. Each win of Level 4 saves again, because Level 4 stays
        // next.
        if (level.IsWin == true && level.ID == _LevelOf(_fight) && _fight == _NextFight())
            NetHelper.SaveGuideProgress(LogicID.NoviceProcessId, (int)_fight);
    }
}
