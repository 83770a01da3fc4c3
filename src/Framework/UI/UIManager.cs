/*
 * CreateAndOpenWindow loads a view under "UI/" plus the name, instantiates it under one of three
 * lazily made canvas roots, and creates its controller once; later opens reuse that controller.
 * Windows report showing and closing back through OnWindowShown and OnWindowClosed, which keep
 * _stack ordered bottom to top, pause or resume the window beneath, and send the events. Back,
 * Update and the close helpers all work from that stack. UICanvasLayerManager separately raises a
 * window's canvas sorting order by layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Its position sets the sorting order in RegisterWindow: Layer1 gives 100, Layer5 gives 500.
/// </summary>
public enum UICanvasLayer { Layer1, Layer2, Layer3, Layer4, Layer5 }

/// <summary>
/// Opens windows by name: loads the view, builds the controller that the table below names for
/// it, and keeps the open windows in a stack for Back. Sends UIWindowOpen and UIWindowClose with
/// the window's name.
/// </summary>
public class UIManager : Singlenton<UIManager>, IUpdatable
{
    /// <summary>
    /// Each value gets its own root object, made on first use.
    /// </summary>
    public enum ECanvasRoot { WindowCommon, Middle, Popup }
    // Window name to controller class. Several names differ from their class.
    static readonly Dictionary<string, Type> Windows = new Dictionary<string, Type>
    {
        [UINameConst.UIAirView] = typeof(UIAirViewController),
        [UINameConst.UINoticeOne] = typeof(UINoticeOneController),
        [UINameConst.UINoticeTwo] = typeof(UINoticeTwoController),
        [UINameConst.UI_StartGameInterface] = typeof(UI_StartGameInterfaceController),
        [UINameConst.UI_MainPanel] = typeof(UI_MainPanelController),
        [UINameConst.UIFightClockDynamic] = typeof(UIFightClockDynamicController),
        [UINameConst.UIFightInfoTip] = typeof(UIFightInfoTipController),
        [UINameConst.UIFightTarget] = typeof(UIFightTargetController),
        [UINameConst.UIFightTeam] = typeof(UIFightTeamController),
        [UINameConst.UIFightTeamCD] = typeof(UIFightTeamCDController),
        [UINameConst.UIFightTeamCommandeSkill] = typeof(UIFightTeamCommandeSkillController),
        [UINameConst.UIFightTeamHP] = typeof(UIFightTeamHPController),
        [UINameConst.PVPWarningPanel] = typeof(PVPWarningPanelController),
        [UINameConst.UISkillPut] = typeof(UISkillPutController),
        [UINameConst.UITeamInfo] = typeof(UI_TeamInfoController),
        [UINameConst.UIPosterAndSkillInfo] = typeof(UIPosterAndSkillInfoController),
        [UINameConst.UI_AgeTip] = typeof(UI_AgeTipController),
        [UINameConst.UI_BindAccount] = typeof(UI_BindAccountController),
        [UINameConst.UI_BuyEnergy] = typeof(UI_BuyEnergyController),
        [UINameConst.UI_DailyBonus] = typeof(UI_DailyBonusController),
        [UINameConst.UI_EditBirthday] = typeof(UI_EditBirthdayController),
        [UINameConst.UI_EditIntroduction] = typeof(UI_EditIntroductionController),
        [UINameConst.UI_FightInfoTip] = typeof(UI_FightInfoTipController),
        [UINameConst.UI_GetItemWindow] = typeof(UI_GetItemWindowController),
        [UINameConst.UI_LevelTransition] = typeof(UI_LevelTransitionController),
        [UINameConst.UI_MedalEditorShowPanel] = typeof(UI_MedalEditorShowPanelController),
        [UINameConst.UI_PVPDefendPrepare] = typeof(UI_PVPDefendPrepareController),
        [UINameConst.UI_PVPMain] = typeof(UI_PVPMainController),
        [UINameConst.UI_TeamSelect] = typeof(UI_TeamSelectController),
        [UINameConst.UI_DefendSetting] = typeof(UI_DefendSettingController),
        [UINameConst.UI_PVPMainNew] = typeof(UI_PVPMainNewController),
        [UINameConst.UI_RealNameIdentify] = typeof(UI_RealNameIdentifyController),
        [UINameConst.UI_LegionSettingPanel] = typeof(UI_LegionSettingPanelController),
        [UINameConst.UI_NoticeWindow] = typeof(UI_NoticeWindowController),
        [UINameConst.UI_Shop] = typeof(UI_ShopController),
        [UINameConst.UI_Transition] = typeof(UI_TransitionController),
        [UINameConst.UI_Update] = typeof(UI_UpdateController),
        [UINameConst.UI_UsingItem] = typeof(UI_UsingItemController),
        [UINameConst.UI_CulDetailNewTemp] = typeof(UI_CulDetailNewTempController),
        [UINameConst.SkinChange] = typeof(SkinChangeController),
        [UINameConst.UI_BeforeFight] = typeof(UI_BeforeFightController),
        [UINameConst.UI_StartBtn_CMSBtn] = typeof(UI_StartBtn_CMSBtnController),
        [UINameConst.UI_GetItemSettle] = typeof(UI_GetItemSettleController),
        [UINameConst.UI_FightFailure] = typeof(UI_FightFailureController),
        [UINameConst.UI_FiringRangeSelect] = typeof(UI_FiringRangeSelectController),
        [UINameConst.UI_CountDownTip] = typeof(UI_CountDownTipController),
        [UINameConst.UI_GetItemWindow_New2] = typeof(UI_GetItemWindow_New2Controller),
        [UINameConst.UI_TeamAndSkillSelect] = typeof(UI_TeamAndSkillSelectController),
        [UINameConst.UIGiftCode] = typeof(UIGiftCodeController),
        [UINameConst.UIGiftCodeAwards] = typeof(UIGiftCodeAwardsController),
        [UINameConst.UI_BuyDiamond] = typeof(UI_BuyDiamondController),
        [UINameConst.UI_ChargeShopPurchase] = typeof(UI_ChargeShopPurchaseController),
        [UINameConst.UI_ExchangePanel] = typeof(UI_ExchangePanelController),
        [UINameConst.UI_GiftItem] = typeof(UI_GiftItemController),
        [UINameConst.UI_Patio] = typeof(UI_PatioController),
        [UINameConst.UICharacterRegionIntroducePanel] = typeof(UICharacterRegionIntroducePanelController),
        [UINameConst.UI_Pay] = typeof(UI_PayWindowController),
        [UINameConst.UI_Notice] = typeof(UI_NoticeController),
        [UINameConst.UIScrollNotice] = typeof(UIScrollNoticeController),
        [UINameConst.UI_PlayerInfo] = typeof(UI_PlayerInfoController),
        [UINameConst.UI_WriteTeamName] = typeof(UI_EditTeamNameController),
        [UINameConst.UI_MissionPannel] = typeof(UI_MissionPannelController),
        [UINameConst.UI_HeadIconChoose] = typeof(UI_HeadIconChooseController),
        [UINameConst.UI_ChoosePerson] = typeof(UI_ChoosePersonController),
    };

    /// <summary>
    /// Every controller built and not destroyed, by window name, whether open or not.
    /// </summary>
    readonly Dictionary<string, UIWindow> _loaded = new Dictionary<string, UIWindow>();
    /// <summary>
    /// The open windows, bottom first; the last entry is the top that Back and pausing act on.
    /// </summary>
    readonly List<UIWindow> _stack = new List<UIWindow>();
    readonly Dictionary<ECanvasRoot, Transform> _roots = new Dictionary<ECanvasRoot, Transform>();
    public bool disableUILogic;
    public Vector2 Size => new Vector2(Screen.width, Screen.height);

    Transform Root(ECanvasRoot root)
    {
        // A root whose object was destroyed compares equal to null, so a new one is made in its
        // place.
        if (_roots.TryGetValue(root, out var t) && t != null) return t;
        var go = new GameObject("UIRoot_" + root, typeof(RectTransform), typeof(Canvas));
        return _roots[root] = go.transform;
    }

    /// <summary>
    /// The root only matters on first load; a reused window stays under the root it was first made
    /// in.
    /// </summary>
    public async UniTask<UIWindow> CreateAndOpenWindow(string name, object data = null, ECanvasRoot root = ECanvasRoot.WindowCommon)
    {
        // A loaded window skips creation: Create runs once per load, ShowWindow on every open with
        // the newest data.
        if (!_loaded.TryGetValue(name, out var window))
        {
            // An unknown name or a missing view logs, returns null and adds nothing to _loaded.
            if (!Windows.TryGetValue(name, out var type)) { DebugUtil.LogError("UIManager: no window named {0}", name); return null; }
            var view = await AssetManager.Instance.LoadAssetAsync<GameObject>("UI/" + name);
            if (view == null) { DebugUtil.LogError("UIManager: no view for {0}", name); return null; }
            // The controller type needs a public parameterless constructor, and must be a UIWindow
            // or the cast throws.
            window = (UIWindow)Activator.CreateInstance(type);
            window.WindowName = name;
            window.gameObject = UnityEngine.Object.Instantiate(view, Root(root));
            window.gameObject.name = name;
            // The copy is left inactive here; showing it is left to ShowWindow.
            window.gameObject.SetActive(false);
            _loaded[name] = window;
            window.Create(data);
        }
        window.ShowWindow(data);
        return window;
    }

    internal void OnWindowShown(UIWindow window)
    {
        // The window being covered is paused before the shown one goes on top.
        if (_stack.Count > 0) _stack[_stack.Count - 1].Pause();
        // Removing before adding moves a reopened window to the top, so a window never appears
        // twice in the stack.
        _stack.Remove(window);
        _stack.Add(window);
        EventManager.Instance.Send(EventManager.EventName.UIWindowOpen, window.WindowName);
    }

    internal void OnWindowClosed(UIWindow window, bool destroyed)
    {
        // Taken before removal, since afterwards the window can no longer be found on top.
        bool wasTop = _stack.Count > 0 && _stack[_stack.Count - 1] == window;
        // A window that was not open and is not destroyed causes nothing, not even the close
        // event.
        if (!_stack.Remove(window) && !destroyed) return;
        // Dropping it from _loaded makes the next open load and create it afresh.
        if (destroyed) _loaded.Remove(window.WindowName);
        // Only closing the top resumes the one beneath; closing a lower window leaves the top as
        // it is.
        if (wasTop && _stack.Count > 0) _stack[_stack.Count - 1].Resume();
        EventManager.Instance.Send(EventManager.EventName.UIWindowClose, window.WindowName);
    }

    /// <summary>The top window decides in OnBack whether Back closes it.</summary>
    public async UniTask Back()
    {
        if (_stack.Count == 0) return;
        var top = _stack[_stack.Count - 1];
        // OnBack returning false keeps the window open.
        if (await top.OnBack()) top.CloseWindow();
    }

    public UIWindow GetLoadedWindowByPath(string name) => _loaded.TryGetValue(name, out var w) ? w : null;
    public bool CheckWindowCreated(string name) => _loaded.ContainsKey(name);
    /// <summary>
    /// The live stack, bottom first, not a copy.
    /// </summary>
    public IEnumerable<UIWindow> OpenWindows => _stack;

    /// <summary>
    /// Destroys by default; a name not loaded does nothing.
    /// </summary>
    public void CloseWindow(string name, bool destroy = true) => GetLoadedWindowByPath(name)?.CloseWindow(destroy);
    /// <summary>
    /// Iterates a copy so the loop stays valid if closing removes windows from _stack.
    /// </summary>
    public void CloseAllNormalExcept(string name) { foreach (var w in _stack.ToList()) if (w.WindowName != name) w.CloseWindow(UIWindowCloseType.Normal); }

    public void Update(float deltaTime)
    {
        // While set, no open window is updated.
        if (disableUILogic) return;
        // Windows update bottom to top, over a copy in case an update closes or opens a window.
        foreach (var w in _stack.ToList()) w.Update(deltaTime);
    }
}

/// <summary>Orders popups into layers: a window registered to a higher layer is drawn above the lower ones.</summary>
public class UICanvasLayerManager : Singlenton<UICanvasLayerManager>
{
    public void RegisterWindow(UIWindow window, UICanvasLayer layer)
    {
        // A missing window or view is ignored.
        if (window?.gameObject == null) return;
        var canvas = window.gameObject.GetComponent<Canvas>() ?? window.gameObject.AddComponent<Canvas>();
        canvas.overrideSorting = true;
        // Override sorting lifts the window out of its parent canvas's order, so Layer3 draws at
        // 400 above a Layer2 window at 300.
        canvas.sortingOrder = ((int)layer + 1) * 100;
    }
}
