/*
 * Runs the PvP defence setup window. The player picks or drags characters and vehicles from the
 * defend team onto ground cells, then saves the layout. On show it reads the defend team from
 * TeamEditManager and builds ID lists from the character and vehicle data managers. It then drops
 * units already placed (held in _pvpUnitInfos, taken from PrepareTeamManager) from the scroll list
 * and restores their models. Selecting a unit gives its model path to PrepareTeamManager and hides
 * the window; PrepareTeamManager callbacks and EventManager events then update the placed list and
 * show the window again. Saving hands the placed list to PVPManager, whose success event rebuilds
 * TeamEditManager.AllMap and returns to the PvP main window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Framework.EventManager;
using Framework.Wrapper.Unit;
using Gameplay;
using Gameplay.Common;
using Gameplay.Level;
using Gameplay.Performance;
using Gameplay.Scene;
using Gameplay.Utils;
using PhxhSDK;
using SRF;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using RecycleView = PhxhSDK.RecycleView;

/// <summary>
/// A UIWindow whose OnInit, OnShow, OnRelease and OnBack overrides drive setup, data loading,
/// teardown and the back action.
/// </summary>
public class UI_DefendSettingController : UIWindow
{
    /// <summary>
    /// Setting TabTypeIndex to a new tab only reruns _RefreshTab and _RefreshScroll, and the scroll
    /// always shows _curUnitInfos, whichever tab is chosen.
    /// </summary>
    public enum E_PVPTabType
    {
        Character,
        Vehicle,
        Buildings
    }
    /// <summary>
    /// Pairs a unit ID with the team list it came from; _RefreshItem uses UnitType to choose
    /// between the head cell and the vehicle cell.
    /// </summary>
    private struct UnitInfo
    {
        public uint       ID;
        public UnitType UnitType;
    }
    /// <summary>
    /// This private enum has two values and is separate from Framework.Wrapper.Unit.UnitType, which
    /// PVPUnitInfo uses and which also has Building.
    /// </summary>
    private enum UnitType
    {
        Character,
        Vehicle
    }
    #region - - 美术组件 - -
    public Image     Image_BG;
    public Image      Image_Weather;
    public Image       Image_DayOrNight;
    public TMP_Text    Text_DayOrNight;
    public Image      Image_Seperate;
    public Image       Image_weather;
    public TMP_Text    Text_WeatherAndLand01;
    public Image       Image_environment;
    public TMP_Text    Text_WeatherAndLand02;
    public Button      Button_Back;
    public Button      Button_back;
    public TMP_Text    Text_Back;
    public Button      Button_Home;
    public TMP_Text    Text_UnitIn;
    public Image       Image_ChangeBtn;
    public TMP_Text    Text_Character;
    public TMP_Text    Text_Vehicle;
    public Button      Button_Character;
    public Button      Button_Vehicle;
    public Image       Image_ChoiceDefault;
    public TMP_Text    Text_Auto;
    public TMP_Text    Text_ReStart;
    public Button      Button_Auto;
    public Button      Button_ReStart;
    public Image      Image_DownBG;
    public Image       Image_UI_Battle_Ready;
    public Image       Image_UI_Battle_ReadyArrow;
    public Image       Image_UI_Battle_Character_StatusBar;
    public Image       Image_UI_Battle_Hp;
    public Image      Image_UI_Battle_Armor;
    public Image       Image_UI_Battle_CharacterPic_Shadow;
    public Image       Image_UI_Battle_Character_SkillCD_Full;
    public Image       Image_UI_Battle_Character_HeadPic_01;
    public Image       Image_UI_Battle_profession;
    public Image       Image_UI_Battle_State;
    public Image       Image_UI_Battle_Character_Morale_StatusBar;
    public Image       Image_UI_Battle_StatusBar;
    public Image       Image_UI_Battle_Morale;
    public Image       Image_UI_Battle_Morale_Lock;
    public Button     Button_UI_Battle_CharacterPic_Rect;
    public Image      Image_VehicleStatusBar;
    public Image       Image_V_BattleHp;
    public Image       Image_V_BattleArmor;
    public Image       Image_V_HeadPic;
    public Image       Image_V_profession;
    public Image       Image_V_MoraleStatusBar;
    public Image       Image_V_StatusBarBlue;
    public Image       Image_V_BattleMorale;
    public Button     Button_VehiclePicRect;
    public Image       Image_SaveBG;
    public Image       Image_Save;
    public TMP_Text    Text_Save;
    public Image      Image_AlreadyIn;
    public TMP_Text    Text_AlreadyIn;
    public TMP_Text    Text_Num;
    public Image       Image_Character;
    public Image       Image_Vehicle;
    public Image       Image_Building;
    public Button      Button_Building;
    
    /// <summary>
    /// Recycled list whose row count is _curUnitInfos.Count; each visible row is filled by
    /// _RefreshItem.
    /// </summary>
    [NonSerialized] private RecycleView _scrollCharacters;
    #endregion
    
    #region - - 非美术组件 - -

    private PrepareTeamManager _prepareTeamManager;

    /// <summary>
    /// Set by _OnDragStart just before it selects a row, so that _HideSelf deactivates the whole
    /// window instead of hiding its children one by one; both _HideSelf and _ShowSelf clear it.
    /// </summary>
    private bool                    _isNeedHideTrigger;
    /// <summary>
    /// Last selected unit ID, or 0 when nothing is selected; _OnDragStart copies it into _dragID.
    /// </summary>
    public static  uint              SelectID;
    private        UIFightSceneTrigger _sceneTrigger;
    /// <summary>
    /// Units already placed on cells; after most changes it is reassigned from
    /// PrepareTeamManager.PvpUnitInfos so it follows the manager's list.
    /// </summary>
    private        List<PVPUnitInfo>   _pvpUnitInfos;

    public static uint DragID => _dragID;

    /// <summary>
    /// Non-zero only while a drag is running; every drag handler returns at once on 0, so finger
    /// events outside a drag do nothing.
    /// </summary>
    private static uint _dragID;
    /// <summary>
    /// Index into _curUnitInfos of the selected row; -1 means no selection.
    /// </summary>
    private        int  _currSelectedIndex = -1;
    
    private        List<uint> _curCharacterIDs = new List<uint>();              //当前添加的角色ID列表
    private        List<uint> _curVehicleIDs   = new List<uint>();                //当前添加的测试载具ID列表
    /// <summary>
    /// Team units not yet placed on a cell; this is what the scroll shows.
    /// </summary>
    private        List<UnitInfo> _curUnitInfos   = new List<UnitInfo>();
    /// <summary>
    /// Every non-zero unit of the defend team, characters first and then vehicles.
    /// </summary>
    private        List<UnitInfo> _allUnitInfos   = new List<UnitInfo>();
    /// <summary>
    /// Children that _HideSelf turned off; _ShowSelf turns them back on and empties the list.
    /// </summary>
    private        List<GameObject> _cacheShowObjs = new List<GameObject>();
    
    /// <summary>
    /// Looked up by _dragID while dragging; when it has no entry for that ID the drag moves no
    /// model.
    /// </summary>
    private Dictionary<uint, GameObject> _dragModels = new Dictionary<uint, GameObject>();

    private E_PVPTabType _tabIndex = E_PVPTabType.Character;

    private Team _team;

    #region - - 属性 - -

    /// <summary>
    /// Turns the selected index into a unit ID, with 0 for no selection; the auto add and remove
    /// paths use 0 as their "nothing selected" check.
    /// </summary>
    private uint _curSelectID
    {
        get
        {
            if (_currSelectedIndex < 0)
                return 0;
            return _curUnitInfos[_currSelectedIndex].ID;
        }
    }
    public E_PVPTabType TabTypeIndex
    {
        get => _tabIndex;
        set
        {
            // Returns early on the current tab, so clicking the active tab button does not refresh
            // anything.
            if (_tabIndex == value) return;
            _tabIndex = value;
            _RefreshTab();
            _RefreshScroll();
        }
    }
    #endregion
    #endregion
    
    #region 基础流程

    /// <summary>
    /// The binder must fill the serialized fields before they are used. Events are registered once
    /// here and removed in OnRelease. _AutoSetUnitCells fills TeamEditManager.AllMap before the
    /// first show.
    /// </summary>
    protected override void OnInit()
    {
        UI_DefendSettingBinder.GetComponents(this);
        _scrollCharacters = GetComponent<RecycleView>("Image_BG/Image_DownBG/ScrollCharacter");
        _scrollCharacters.Init(_RefreshItem);
        _sceneTrigger = new UIFightSceneTrigger(this, "ImageBg");
        _RegisterEvents();
        _AutoSetUnitCells();
    }

    /// <summary>
    /// Order matters: _team must be set before _PreLoadData, because _SetList reads it.
    /// _PreLoadData must then set _pvpUnitInfos before _RevertLastUnit rebuilds the placed models.
    /// The special-effect event is sent with the window name after a 0.5 second delay.
    /// </summary>
    protected override async void OnShow(object data = null)
    {
        _team = Singlenton<TeamEditManager>.Instance.PvpDefendTeam;
        _PreLoadData();
        _RevertLastUnit();
        _Refresh();

        await UniTask.WaitForSeconds(0.5f);
        Singlenton<EventManager>.Instance.Send(EventName.PlaySpecialEffect, base.WindowName);
    }

    protected override void OnRelease()
    {
        // The scene trigger is released and set to null, and drag models are cleared, before the
        // events are removed and the skill info panel is closed.
        _sceneTrigger.Release();
        _sceneTrigger = null;
        _dragModels.Clear();
        _UnRegisterEvents();
        LevelManager.Instance.SkillInfoClose();
    }

    /// <summary>
    /// Leaving through back only asks PVPManager to exit defend prepare, and always reports the
    /// back as handled.
    /// </summary>
    protected override async UniTask<bool> OnBack()
    {
        _CloseSelf();
        return true;
    }
    #endregion
    
    #region 数据相关

    private void _PreLoadData()
    {
        // InitUnitInfos runs before PvpUnitInfos is read, so _pvpUnitInfos holds the manager's
        // list from the start.
        _prepareTeamManager = Singlenton<PrepareTeamManager>.Instance;
        _prepareTeamManager.InitUnitInfos();
        _pvpUnitInfos = _prepareTeamManager.PvpUnitInfos;
        _SetList();
    }
    
    /// <summary>
    /// Example: team characters [5, 0, 7], team vehicles [12], placed [7] gives _allUnitInfos {5
    /// Character, 7 Character, 12 Vehicle} and _curUnitInfos {5 Character, 12 Vehicle}; 7 is also
    /// removed from _curCharacterIDs.
    /// </summary>
    private void _SetList()
    {
        // Every owned character, not only those in the team; _GetModelPath uses this list to
        // resolve character model paths.
        _curCharacterIDs = new List<uint>(Singlenton<CharacterDataInfoManager>.Instance.DataList.Select((data) => data.Uid).ToList());

        //已创建的载具
        _curVehicleIDs = new List<uint>(Singlenton<VehicleCultivateDataManager>.Instance.DataList.Select((data) => data.nID).ToList());

        _allUnitInfos.Clear();
        List<uint> tempIDs = _team.GetAllCharacters();
        foreach (uint id in tempIDs)
        {
            // 0 marks an empty team slot and is skipped.
            if (id == 0)
                continue;
            
            UnitInfo unitInfo = new UnitInfo()
            {
                ID = id,
                UnitType = UnitType.Character,
            };
            _allUnitInfos.Add(unitInfo);
        }

        List<uint> tempIDs1 = _team.GetVehicleIDs();
        foreach (uint id in tempIDs1)
        {
            if (id == 0)
                continue;
            
            UnitInfo unitInfo = new UnitInfo()
            {
                ID = id,
                UnitType = UnitType.Vehicle,
            };
            _allUnitInfos.Add(unitInfo);
        }
        // A copy, so the removals below leave _allUnitInfos whole.
        _curUnitInfos = new List<UnitInfo>(_allUnitInfos);

        _RemoveCharacterID();
        _RemoveVehicleID();
        _RemoveUnitInfo();
    }


    /// <summary>
    /// With the default 0 it removes the ID of every placed unit; otherwise only the given ID.
    /// List.Remove drops just the first match.
    /// </summary>
    private void _RemoveCharacterID(uint id = 0)
    {
        if (id == 0)
        {
            for (int i = 0; i < _pvpUnitInfos.Count; i++)
            {
                uint ID = _pvpUnitInfos[i].unitID;
                if (_curCharacterIDs.Contains(ID))
                {
                    _curCharacterIDs.Remove(ID);
                }
            }
        }
        else
        {
            if (_curCharacterIDs.Contains(id))
            {
                _curCharacterIDs.Remove(id);
            }
        }
    }
    /// <summary>
    /// Removes every entry whose ID matches a placed unit, whatever its type. It only ever removes:
    /// entries come back only when _SetList rebuilds the list on the next show.
    /// </summary>
    private void _RemoveUnitInfo()
    {
        for (int i = 0; i < _pvpUnitInfos.Count; i++)
        {
            uint            ID = _pvpUnitInfos[i].unitID;
            if (_curUnitInfos.FindIndex(x => x.ID == ID) >= 0)
            {
                _curUnitInfos.RemoveAll(x => x.ID == ID);
            }
        }
    }
    
    /// <summary>
    /// Same rule as _RemoveCharacterID for vehicles; _AutoAddModels passes the ID of the vehicle it
    /// has just placed.
    /// </summary>
    private void _RemoveVehicleID(uint id = 0)
    {
        if (id == 0)
        {
            for (int i = 0; i < _pvpUnitInfos.Count; i++)
            {
                uint ID = _pvpUnitInfos[i].unitID;
                if (_curVehicleIDs.Contains(ID))
                {
                    _curVehicleIDs.Remove(ID);
                }
            }
        }
        else
        {
            if (_curVehicleIDs.Contains(id))
            {
                _curVehicleIDs.Remove(id);
            }
        }
    }

    #endregion
    
    #region 注册回调

    /// <summary>
    /// The save button is found by path under Image_SaveBG, not through a serialized field.
    /// </summary>
    private void _RegisterEvents()
    {
        //功能按钮
        BindButton(Button_back, _OnClickBack);
        BindButton(Button_Home, _OnClickHome);
        BindButton(Button_Character, _OnClickTab, E_PVPTabType.Character);
        BindButton(Button_Vehicle, _OnClickTab, E_PVPTabType.Vehicle);
        BindButton(Button_Building, _OnClickTab,E_PVPTabType.Buildings);
        BindButton("Image_BG/Image_DownBG/Image_SaveBG/Image_Save/Button", _OnClickSave);

        //中间栏
        BindButton(Button_Auto, _OnClickAutoAdd);
        BindButton(Button_ReStart, _OnClickAutoRemove);

        //注册地块相关回调方法
        Singlenton<PrepareTeamManager>.Instance.OnAddModel += _AddModel;
        Singlenton<PrepareTeamManager>.Instance.OnRemoveModel += _OnRemoveModel;

        // Finger moves over both the world and the UI move the drag model. Lifting the finger over
        // the world ends the drag through _OnDragEnd; lifting it over the UI cancels it through
        // _OnDragCancel.
        SingletonMono<InputManager>.Instance.OnFingerMove += _OnDragging;
        SingletonMono<InputManager>.Instance.OnFingerMoveUI += _OnDragging;
        SingletonMono<InputManager>.Instance.OnFingerUp += _OnDragEnd;
        SingletonMono<InputManager>.Instance.OnFingerUpUI += _OnDragCancel;

        Singlenton<EventManager>.Instance.Register(EventName.OnUnSelectUnit, _OnUnSelectUnit);
        Singlenton<EventManager>.Instance.Register<uint>(EventName.OnSelectUnitCell, _OnSelectUnit);
        Singlenton<EventManager>.Instance.Register(EventName.OnDefenceUIRemoveCurrCell, _OnRemoveModel);
        Singlenton<EventManager>.Instance.Register(EventName.OnDefenceSavePrepareUnitSuc, _OnDefenceSaveSuc);
    }

    /// <summary>
    /// The input handlers are detached here as well.
    /// </summary>
    private void _UnRegisterEvents()
    {
        Singlenton<PrepareTeamManager>.Instance.OnAddModel -= _AddModel;
        Singlenton<PrepareTeamManager>.Instance.OnRemoveModel -= _OnRemoveModel;
        
        SingletonMono<InputManager>.Instance.OnFingerMove -= _OnDragging;
        SingletonMono<InputManager>.Instance.OnFingerMoveUI -= _OnDragging;
        SingletonMono<InputManager>.Instance.OnFingerUp -= _OnDragEnd;
        SingletonMono<InputManager>.Instance.OnFingerUpUI -= _OnDragCancel;

        Singlenton<EventManager>.Instance.Unregister(EventName.OnUnSelectUnit, _OnUnSelectUnit);
        Singlenton<EventManager>.Instance.Unregister<uint>(EventName.OnSelectUnitCell, _OnSelectUnit);
        Singlenton<EventManager>.Instance.Unregister(EventName.OnDefenceUIRemoveCurrCell, _OnRemoveModel);
        Singlenton<EventManager>.Instance.Unregister(EventName.OnDefenceSavePrepareUnitSuc, _OnDefenceSaveSuc);
    }
    #endregion
    
    #region 页面按钮回调

    /// <summary>
    /// Ignored while the PvP main window is entering defence. Otherwise it exits prepare mode,
    /// switches to the main scene and opens team select.
    /// </summary>
    private async void _OnClickBack()
    {
        if (UI_PVPMainController.IsEnteringDefense)
            return;
        _CloseSelf();
        Singlenton<GameSceneManager>.Instance.ChangeScene(E_SceneType.MainScene);
        await UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_TeamSelect);
    }
    
    /// <summary>
    /// Both branches dispose PrepareTeamManager and unload the scene. The prepared branch also
    /// calls CloseWindow before going home.
    /// </summary>
    private async void _OnClickHome()
    {
        if(UI_PVPMainController.IsEnteringDefense)
            return;
        if (!PrepareTeamManager.IsPrepared)
        {
            Singlenton<PrepareTeamManager>.Instance.Dispose();
            await Singlenton<GameSceneHelper>.Instance.UnloadSceneForUIView();
            CommonUtils.HomeToMain();
            return;
        }
        Singlenton<PrepareTeamManager>.Instance.Dispose();
        await Singlenton<GameSceneHelper>.Instance.UnloadSceneForUIView();
        CloseWindow();
        CommonUtils.HomeToMain();
    }
    /// <summary>
    /// Leaving is handed to PVPManager.ExitDefendPrepare; this method does not close the window
    /// itself.
    /// </summary>
    private void _CloseSelf()
    {
        Singlenton<PVPManager>.Instance.ExitDefendPrepare();
    }

    /// <summary>
    /// Has two hide modes. After a drag start it deactivates the whole object. Otherwise it hides
    /// each active child except "ImageBg" and caches those children for _ShowSelf. It then opens
    /// the skill panel for the selected row, or for selectID when no row is selected.
    /// </summary>
    private async void _HideSelf(uint selectID = 0)
    {
        if (_isNeedHideTrigger)
        {
            gameObject.SetActive(false);
            _isNeedHideTrigger = false;
        }
        else
        {
            _cacheShowObjs.Clear();
            for (int i = 0; i < transform.childCount; i++)
            {
                GameObject go = transform.GetChild(i).gameObject;
                if (go.activeSelf && go.name != "ImageBg")
                {
                    go.SetActiveEx(false);
                    _cacheShowObjs.Add(go);
                }
            }
        }

        //实现ShowSelf()时关闭技能界面
        if (_curSelectID != 0)
        {
            LevelManager.Instance.SkillInfoOpen(_curSelectID, UIPosterAndSkillInfoController.OpenType.PVP);
        }
        else
        {
            LevelManager.Instance.SkillInfoOpen(selectID, UIPosterAndSkillInfoController.OpenType.PVP);
        }
    }
    
    /// <summary>
    /// An empty cache means the window was hidden whole or nothing was hidden, so the object itself
    /// is reactivated. Otherwise only the cached children return. IsShowAnim is false during this
    /// re-show when the object was already active, and is set back to true at the end.
    /// </summary>
    private void _ShowSelf()
    {
        if (gameObject.activeSelf)
        {
            IsShowAnim = false;
        }

        if (_cacheShowObjs.Count <= 0)
        {
            gameObject.SetActive(true);
        }
        else
        {
            for (int i = 0; i < _cacheShowObjs.Count; i++)
            {
                GameObject go = _cacheShowObjs[i];
                if (!go.activeSelf)
                {
                    go.SetActiveEx(true);
                }
            }
        }

        _cacheShowObjs.Clear();
        _isNeedHideTrigger = false;
        _Refresh();

        //奖励返回页面打开时，跟着关闭技能界面
        LevelManager.Instance.SkillInfoClose(false);
        IsShowAnim = true;
    }

    private void _OnClickTab(E_PVPTabType tabTypeType)
    {
        TabTypeIndex = tabTypeType;
    }
    
    /// <summary>
    /// Prefers the manager's live list over the cached one. A null or empty list shows an error tip
    /// and saves nothing. A successful save is handled later in _OnDefenceSaveSuc, through
    /// OnDefenceSavePrepareUnitSuc.
    /// </summary>
    private void _OnClickSave()
    {
        var pvpUnitInfos = _prepareTeamManager?.PvpUnitInfos ?? _pvpUnitInfos;
        if (pvpUnitInfos == null || pvpUnitInfos.Count <= 0)
        {
            UITipsManager.ShowTips(CommonUtils.GetLocalizeText("pvp_save_empty"), EShowTipType.Error);
            return;
        }

        Singlenton<PVPManager>.Instance.SavePvPDefenderPrepareData(_team.Commander, pvpUnitInfos);

        // Caches the list that was just sent.
        _pvpUnitInfos = pvpUnitInfos;
    }
    
    /// <summary>
    /// The index comes from the row's click parameter set in _RefreshItem; clicking the row that is
    /// already selected does nothing.
    /// </summary>
    private void _OnClickItem(int index)
    {
        if(_currSelectedIndex == index)
            return;
        
        _currSelectedIndex = index;
        _OnSelectUnit(_curUnitInfos[index].ID);
    }
    #endregion
    #region 消除地块回调

    /// <summary>
    /// Clears the selection and the pending prefab path, drops newly placed units from the list,
    /// and shows the window again.
    /// </summary>
    private void _OnUnSelectUnit()
    {
        _currSelectedIndex = -1;
        Singlenton<PrepareTeamManager>.Instance.CurrPrefabPath = null;

        _RemoveUnitInfo();
        _ShowSelf();

        SelectID = 0;
    }
    /// <summary>
    /// Find returns null when no placed unit has that cell, and Remove(null) then removes nothing;
    /// the list is then replaced by the manager's list anyway.
    /// </summary>
    private void _OnRemoveModel(int cellIndex)
    {
        var info = _pvpUnitInfos.Find(unit => unit.cellIndex == cellIndex);
        _pvpUnitInfos.Remove(info);
        _pvpUnitInfos = Singlenton<PrepareTeamManager>.Instance.PvpUnitInfos;
    }

    /// <summary>
    /// Resets the selection after a model is removed. The window is shown again only if _HideSelf
    /// cached children. A window hidden whole by a drag stays hidden here.
    /// </summary>
    private void _OnRemoveModel()
    {
        _RemoveUnitInfo();
        _currSelectedIndex              = -1;
        Singlenton<PrepareTeamManager>.Instance.CurrPrefabPath = null;
        SelectID                        = 0;
        
        _pvpUnitInfos = Singlenton<PrepareTeamManager>.Instance.PvpUnitInfos;

        if (_cacheShowObjs.Count > 0)
        {
            _ShowSelf();
        }
    }
    #endregion
    /// <summary>
    /// Setting IsPrepared makes Home take its prepared branch later. AllMap is rebuilt as unitID to
    /// cellIndex; when an ID repeats, the last entry wins.
    /// </summary>
    private async void _OnDefenceSaveSuc()
    {
        PrepareTeamManager.IsPrepared = true;
        
        UITipsManager.ShowTips(CommonUtils.GetLocalizeText("pvp_save_suc"), EShowTipType.Correct);

        var latestUnitInfos = _prepareTeamManager?.PvpUnitInfos ?? _pvpUnitInfos;
        if (latestUnitInfos != null)
        {
            Singlenton<TeamEditManager>.Instance.AllMap.Clear();
            foreach (var unitInfo in latestUnitInfos)
            {
                Singlenton<TeamEditManager>.Instance.AllMap[unitInfo.unitID] = unitInfo.cellIndex;
            }
        }

        if (!Singlenton<PVPManager>.Instance.HasGetInfoSuccess) Singlenton<PVPManager>.Instance.GetPVPInformation();

        UIManager.Instance.CloseWindow(UINameConst.UI_TeamSelect);
        // Opens the PvP main window when it was never created; otherwise it shows the loaded one.
        if (!UIManager.Instance.CheckWindowCreated(UINameConst.UI_PVPMain)) await UI_PVPMainController.Open();
        else
        {
            var uiWindow = UIManager.Instance.GetLoadedWindowByPath(UINameConst.UI_PVPMain);
            uiWindow?.ShowWindow();
        }

        UI_PVPMainController.IsShowLowTip = true;
        _CloseSelf();
    }
    
    #region - - 页面按钮回调 - -

    private void _OnClickAutoAdd()
    {
        // Auto add and auto remove act on the placed models, then refresh the count and the
        // scroll.
        _AutoAddModels();
        _RefreshNum();
        _RefreshScroll();
    }
    private void _OnClickAutoRemove()
    {
        _AutoRemoveModels();
        _RefreshNum();
        _RefreshScroll();
    }
    
    #endregion
    #region 刷新

    private void _Refresh()
    {
        _RefreshTab();
        _RefreshScroll();
    }

    private void _RefreshTab()
    {
        _RefreshNum();
    }
    private void _RefreshNum()
    {
        int Num = 0;
        int MaxNum = 0;
        
        //已上阵的卡牌
        Text_Num.text = Num.ToString() + "/" + MaxNum.ToString();
    }

    private void _RefreshScroll()
    {
        // The scroll is filled before being made active.
        _scrollCharacters.ShowList(_curUnitInfos.Count);
        _scrollCharacters.gameObject.SetActive(true);
    }
    #endregion

    #region 增删模型的回调

    /// <summary>
    /// Called by PrepareTeamManager when a cell gets a model. It registers the selected unit at
    /// that cell and does nothing when no row is selected or CreateUnitInfo returns null.
    /// </summary>
    private void _AddModel(int cellIndex, string prefabPath)
    {
        uint id = _curSelectID;
        if (id != 0)
        {
            var unitInfo = Singlenton<PrepareTeamManager>.Instance.CreateUnitInfo(cellIndex, id);
            if (unitInfo != null)
            {
                Singlenton<PrepareTeamManager>.Instance.AddUnit(unitInfo);
                _pvpUnitInfos = Singlenton<PrepareTeamManager>.Instance.PvpUnitInfos;
            }
        }
    }
    #endregion

    #region UnitPrefab操作

    /// <summary>
    /// Storing the path on PrepareTeamManager tells it which model to place next. This is also
    /// reached through OnSelectUnitCell with no row selected; _HideSelf then falls back to uid for
    /// the skill panel.
    /// </summary>
    private void _OnSelectUnit(uint uid)
    {
        string path = _GetModelPath(uid);
        _prepareTeamManager.CurrPrefabPath = path;
        _RefreshScroll();     //刷新UI的状态改变
        
        if(_isShow)
        {
            _HideSelf(uid);
        }

        Singlenton<EventManager>.Instance.Send(EventName.OnPvpDefendSelectID, uid);
        SelectID = uid;
    }

    /// <summary>
    /// Resolution order: an owned character not yet placed, then an owned vehicle not yet placed,
    /// then the placed list by its unit type (including buildings). If none match it logs an error
    /// and returns "". Example: placed character 7 was removed from _curCharacterIDs by _SetList,
    /// so it resolves in the third step through its Character type.
    /// </summary>
    private string _GetModelPath(uint uid)
    {
        if (_curCharacterIDs.Contains(uid))
        {
            if (Singlenton<CharacterDataInfoManager>.Instance.DataDic.TryGetValue(uid, out CharacterDataInfo charData))
            {
                //角色
                return PathEx.GetCharacterFightModelPath(charData.Cfg.NameID, charData.Cfg.WeaponId);
            }
        }
        if (_curVehicleIDs.Contains(uid))
        {
            if (Singlenton<VehicleCultivateDataManager>.Instance.DataDic.TryGetValue(uid, out VehicleCultivateData vehicleData))
            {
                //载具
                string path = PathEx.GetVehicleGameModelPath(vehicleData.Cfg.ID);
                return path;
            }
        }
        var pvpUnitInfos = _pvpUnitInfos;
        var unitInfo = pvpUnitInfos.Find(unit => unit.unitID == uid);
        if (unitInfo != null)
        {
            if (unitInfo.type == Framework.Wrapper.Unit.UnitType.Character)
            {
                if (Singlenton<CharacterDataInfoManager>.Instance.DataDic.TryGetValue(uid, out CharacterDataInfo charData))
                {
                    //自己存入本地的角色
                    return PathEx.GetCharacterFightModelPath(charData.Cfg.NameID, charData.Cfg.WeaponId);
                }
            }
            if (unitInfo.type == Framework.Wrapper.Unit.UnitType.Vehicle)
            {
                if (Singlenton<VehicleCultivateDataManager>.Instance.DataDic.TryGetValue(uid, out VehicleCultivateData vehicleData))
                {
                    //自己存入本地的载具
                    return PathEx.GetVehicleGameModelPath(vehicleData.Cfg.ID);
                }
            }
            if (unitInfo.type == Framework.Wrapper.Unit.UnitType.Building)
            {
                if (Singlenton<FightBuildingDataManager>.Instance.DataDic.TryGetValue(uid, out FightBuildingData fightBuildingData))
                {
                    //自己存入本地的建筑
                    return PathEx.GetFightBuildingModelPath(uid);
                }
            }
        }
        DebugUtil.LogError("获取模型prefab失败！uid = " + uid);
        return "";
    }

    /// <summary>
    /// Builds cellIndex to (model path, unit ID) for PrepareTeamManager to rebuild placed models.
    /// Two placed units with the same cell index make Dictionary.Add throw ArgumentException.
    /// </summary>
    private void _RevertLastUnit()
    {
        var pvpUnitInfos = _pvpUnitInfos;
        if(pvpUnitInfos == null)
            return;

        Dictionary<int, (string, uint)> unitModels = new Dictionary<int, (string, uint)>();
        foreach (var unitInfo in pvpUnitInfos)
        {
            unitModels.Add(unitInfo.cellIndex, (_GetModelPath(unitInfo.unitID), unitInfo.unitID));
        }
        _prepareTeamManager.RevertPreparedModels(unitModels);
    }

    /// <summary>
    /// Has TeamEditManager auto-assign the defend team's cells, then logs each unit to cell pair in
    /// AllMap.
    /// </summary>
    private void _AutoSetUnitCells()
    {
        Singlenton<TeamEditManager>.Instance.AutoSetDefenseTeamData(Singlenton<TeamEditManager>.Instance.PvpDefendTeam);

        foreach (var item in Singlenton<TeamEditManager>.Instance.AllMap)
        {
            DebugUtil.LogG("unitID :" + item.Key + "cellIndex :" + item.Value, "_AutoSetUnitCells");
        }    
    }

    private void _AutoRemoveModels()
    {
        // Auto actions run only when no row is selected.
        if(_curSelectID != 0)
            return;
        
        Singlenton<PrepareTeamManager>.Instance.RemoveAllModels();
    }

    /// <summary>
    /// Counts placed units by type; any type other than Character counts as a vehicle. Example:
    /// placed {Character, Character} gives vehicleNum 0 and index 1, so with blank cells [3, 5] and
    /// _curVehicleIDs [12, 14], vehicle 12 goes to cell 3 and leaves _curVehicleIDs. Once any
    /// vehicle is placed, nothing is added. Only one vehicle is ever added per click.
    /// </summary>
    private void _AutoAddModels()
    {
        if(_curSelectID != 0)
            return;

        int characterNum = 0;
        int vehicleNum = 0;

        foreach (var unitInfo in _pvpUnitInfos)
        {
            if (unitInfo.type == Framework.Wrapper.Unit.UnitType.Character) characterNum++;
            else vehicleNum++;
        }

        int index = 0;  //载具起队索引
        if (vehicleNum < 1) index++;

        //获取可以插入的格子
        var blankCellList = _GetBlankCellList();
        int blankCellIndex = 0;
        
        if(_curVehicleIDs.Count > 0)
        {
            if (index > 0 && blankCellIndex < blankCellList.Count)
            {
                uint id = _curVehicleIDs[0];
                int cellIndex = blankCellList[blankCellIndex];
                _AutoAddModel(id, cellIndex);
                _RemoveVehicleID(id);
            }
        }
    }
    /// <summary>
    /// Spawns the model at the cell, then registers the unit with PrepareTeamManager; it skips ID 0
    /// and runs only while nothing is selected.
    /// </summary>
    private void _AutoAddModel(uint id, int cellIndex)
    {
        if(id == 0 || _curSelectID != 0)
            return;
        
        string path = _GetModelPath(id);
        Singlenton<PrepareTeamManager>.Instance.AutoAddModel(path, cellIndex, id);

        var unitInfo = Singlenton<PrepareTeamManager>.Instance.CreateUnitInfo(cellIndex, id);
        Singlenton<PrepareTeamManager>.Instance.AddUnit(unitInfo);
    }

    /// <summary>
    /// Keeps the configured PvP defend cells in config order, filtered to those PrepareTeamManager
    /// reports blank.
    /// </summary>
    private List<int> _GetBlankCellList()
    {
        List<int> blankCellIndexs = new List<int>();
        List<int> defCellList = GLConfig.Inst.data.PvpDefendCellList;
        foreach (var cellIndex in defCellList)
        {
            if (Singlenton<PrepareTeamManager>.Instance.CheckIsCellIndexBlank(cellIndex))
                blankCellIndexs.Add(cellIndex);
        }
        return blankCellIndexs;
    }
    #endregion
    
    #region 拖动

    /// <summary>
    /// A drag starts only when the row's unit ID is already in _pvpUnitInfos. The hide flag is set
    /// before _OnClickItem, so _HideSelf deactivates the whole window. Camera finger movement is
    /// turned off for the duration of the drag.
    /// </summary>
    private async void _OnDragStart(int index)
    {
        if(_pvpUnitInfos.FindIndex(item => item.unitID == _curUnitInfos[index].ID) < 0)
            return;

        _isNeedHideTrigger = true;
        _OnClickItem(index);
        CameraController.FingerMoveEnable = false;
        _dragID = SelectID;
    }

    /// <summary>
    /// Casts from the touch position, scaled by the performance screen scale, against the "Ground"
    /// layer up to 1000 units, with room for 10 hits. RaycastNonAlloc does not sort its results, so
    /// hits[0] is simply the first hit reported.
    /// </summary>
    private void _OnDragging(Vector2 pos)
    {
        //防止臆想拖动
        if(_dragID == 0)
            return;
        
        Vector2 temp        = SingletonMono<InputManager>.Instance.GetTouchPosition();
        RaycastHit[] hits   = new RaycastHit[10];
        Ray          ray    = Singlenton<CameraManager>.Instance.MainCamera.ScreenPointToRay(temp * PerformanceManager.instance.screenScale);
        int          layers = LayerMask.GetMask("Ground");
        int          num    = Physics.RaycastNonAlloc(ray, hits, 1000f, layers);
        if (num <= 0)  return;

        var   hit      = hits[0];
        Vector3 hitPoint = hit.point;

        if(_dragModels.TryGetValue(_dragID, out GameObject modelObject))
        {
            modelObject.transform.position = hitPoint;
            Animator   modelAnimator = modelObject.transform.GetComponentInChildren<Animator>();
            modelObject.SetActiveEx(true);
            modelAnimator?.Play("move");
        }
    }

    /// <summary>
    /// Hides the drag model, resets _dragID and gives the camera back finger movement. It then
    /// sends the drag-end event with the finger position so that the placement can be handled
    /// elsewhere.
    /// </summary>
    private void _OnDragEnd(Vector2 pos)
    {
        //防止臆想拖动
        if(_dragID == 0)
            return;
        if(_dragModels.TryGetValue(_dragID, out GameObject modelObject))
            modelObject.SetActiveEx(false);
        _dragID = 0;
        CameraController.FingerMoveEnable = true;
        Singlenton<EventManager>.Instance.Send(EventName.OnDefenceModelDrag2GroundEnd, pos);
    }
    
    /// <summary>
    /// Same reset as _OnDragEnd, but it tells PrepareTeamManager the drag was cancelled instead of
    /// sending the drag-end event.
    /// </summary>
    private void _OnDragCancel(Vector2 pos)
    {
        //防止臆想拖动
        if(_dragID == 0)
            return;
        if(_dragModels.TryGetValue(_dragID, out GameObject modelObject))
            modelObject.SetActiveEx(false);
        _dragID = 0;
        CameraController.FingerMoveEnable = true;
        Singlenton<PrepareTeamManager>.Instance.OnDragCancel();
    }

    #endregion
    
    /// <summary>
    /// Called by the RecycleView for each visible row, with an index into _curUnitInfos. It shows
    /// either the character head node or the vehicle node. Only character rows get a drag handler.
    /// </summary>
    private void _RefreshItem(GameObject cell, int index)
    {
        uint id = _curUnitInfos[index].ID;
        var unitType = _curUnitInfos[index].UnitType;

        Image bar = CommonUtils.GetComponent<Image>(cell, "Image_UI_Battle_Character_StatusBar/Image_UI_Battle_Hp");
        Image armor = CommonUtils.GetComponent<Image>(cell, "Image_UI_Battle_Character_StatusBar/Image_UI_Battle_Hp/Image_UI_Battle_Armor");

        var headNode = CommonUtils.GetComponent<UIHeadItemNode>(cell, "UIHeadItemNode");
        GameObject vehicleGo = CommonUtils.GetGameObject(cell, "UI_LevelFightCarHD_1");
        
        headNode.gameObject.SetActiveEx(unitType == UnitType.Character);
        vehicleGo.gameObject.SetActiveEx(unitType == UnitType.Vehicle);

        if (unitType == UnitType.Character)
        {
            var uiHeadInfo = new UIHeadInfo(id)
            {
                IsShowName = false, IsShowRarity = false, IsShowPro = true,
                ClickCb = _OnClickItem
            };
        
            if (headNode)
            {
                var headLogic = headNode.gameObject.GetComponentOrAdd<UIHeadItemNodeLogic>();
                headLogic.Init();
                headLogic.SetData(uiHeadInfo);
                headLogic.Refresh(true);
               
                // The click parameter is the row index, so _OnClickItem receives an index into
                // _curUnitInfos.
                headLogic.SetClickCbParam(index);
                
                if (headLogic.buttonHead)
                {
                    // Cells are recycled, so old drag handlers are cleared first; otherwise one
                    // cell would build up a handler for each row it has shown.
                    headLogic.buttonUpDrag.RemoveAll();
                    headLogic.buttonUpDrag.AddUpDrag(_OnDragStart, index);
                }
            }
        }
        else
        {
            if (vehicleGo)
            {
                var vehicleNode = vehicleGo.gameObject.GetComponentOrAdd<UIVehicleHeadNode>();
                var uiVehicleHeadInfo = new UIVehicleHeadInfo(id)
                {
                    ClickFunc = _OnClickItem
                };
                vehicleNode.Init();
                vehicleNode.SetData(uiVehicleHeadInfo);
                vehicleNode.Refresh();
                
                // Vehicle rows report their row index on click in the same way as character rows.
                vehicleNode.SetClickFuncParam(index);
            }
        }
    }
}
