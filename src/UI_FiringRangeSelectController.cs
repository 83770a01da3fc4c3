/*
 * Firing-range selection window: each tab holds one firing-range config, and a scrolling level
 * list picks one level of the selected range, whose level id drives the enter, change-team and
 * re-challenge actions. Open passes a (isBattleEnter, levelId) tuple. OnBeforeShow snapshots the
 * battle team and resolves levelId to a tab and a level index. OnAfterShow then fills the tabs and
 * selects one, which flows through OnTab, Refresh and UI_LevelList.SetInfo. When the window is
 * opened from battle, OnRefreshButton compares the current team, skills and selected level with
 * the snapshot, and it swaps the back-to-fight button for the re-challenge button once anything
 * differs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Framework;
using cfg;
using LevelCfg = cfg.LevelCfg;
using Gameplay;
using Gameplay.DisplayShow;
using Gameplay.Helpers;
using Gameplay.Level;
using Gameplay.Net;
using PhxhSDK;
using Sirenix.Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 靶场选择界面
/// </summary>
public sealed class UI_FiringRangeSelectController : UIWindow
{
    private GameObject goFightBgMask;
    private GameObject goNormalBg;
    private GameObject goBackRoot;
    private Button buttonEnter;
    private Button buttonBack;
    private Button buttonHome;
    private Button buttonExit;
    private Button buttonBackFight;
    private Button buttonChangeTeam;
    private Button buttonChangeFiringRange;
    
    /// <summary>
    /// 页签列表
    /// </summary>
    private List<UI_Tab> listUITab;
    private UI_LevelList uiLevelList;

    /// <summary>
    /// 选择的靶场配置
    /// </summary>
    private LevelCfg.DataFiringRange curSelectCfg;

    /// <summary>
    /// 当前选择的页签索引
    /// </summary>
    private int curSelectTabIndex;

    /// <summary>
    /// 进入的关卡等级列表开始索引，-1为移动到队伍等级位置
    /// </summary>
    private int enterLevelIndex;
    private List<LevelCfg.DataFiringRange> listCfg;

    /// <summary>
    /// 是否从战斗中进入UI
    /// </summary>
    private bool isFromBattleEnter;

    /// <summary>
    /// Snapshot of the Normal team's character ids, commander included, taken when the window is
    /// opened from battle; it is null when no team existed.
    /// </summary>
    private List<uint> listCharacterId;
    private uint[] listPlayerSkillId;
    private int curLevelId;

    /// <summary>
    /// The (bool, int) tuple is the only data shape OnBeforeShow acts on; a levelId of 0 means no
    /// range or level is preselected.
    /// </summary>
    public static async UniTask<UIWindow> Open(bool isBattleEnter,int levelId = 0)
    {
        return await UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_FiringRangeSelect,(isBattleEnter,levelId));
    }

    public bool IsFromBattleEnter
    {
        get => isFromBattleEnter;
        // Battle mode shows the mask background and the exit, change-team, re-challenge and
        // back-to-fight buttons, and hides the enter button and the back/home group; normal mode
        // is the inverse. IsShowChangeButton later narrows the last pair to one of the two.
        set
        {
            isFromBattleEnter = value;
            goFightBgMask.IsScaleShow(value);
            goNormalBg.IsScaleShow(!value);
            buttonExit.gameObject.IsScaleShow(value);
            buttonChangeTeam.gameObject.IsScaleShow(value);
            buttonChangeFiringRange.gameObject.IsScaleShow(value);
            buttonBackFight.gameObject.IsScaleShow(value);
            
            buttonEnter.gameObject.IsScaleShow(!value);
            goBackRoot.IsScaleShow(!value);
        }
    }

    /// <summary>
    /// Write-only: it shows either the re-challenge button or the back-to-fight button, never both,
    /// and is set by OnRefreshButton after IsFromBattleEnter has shown both.
    /// </summary>
    public bool IsShowChangeButton
    {
        set
        {
            buttonChangeFiringRange.gameObject.IsScaleShow(value);
            buttonBackFight.gameObject.IsScaleShow(!value);
        }
    }

    protected override void OnInit()
    {
        goFightBgMask = FindObj("ImageBgMask");
        goNormalBg = FindObj("ImageBg");
        goBackRoot = FindObj("Button_Back");
        
        buttonEnter = GetComponent<Button>("Button_Enter");
        buttonBack = GetComponent<Button>("Button_Back/Pivot/Button_back");
        buttonHome = GetComponent<Button>("Button_Back/Pivot/Button_Home");
        buttonExit = GetComponent<Button>("Left/Button_Exit");
        buttonBackFight = GetComponent<Button>("Button_Return");
        buttonChangeTeam = GetComponent<Button>("Left/ButtonChangeTeam");
        buttonChangeFiringRange = GetComponent<Button>("ButtonChange");

        // Each child under Left/TabList becomes a tab indexed by its child order, and OnAfterShow
        // pairs tab i with config i, so the prefab needs at least as many children as there are
        // configs.
        var tsTabRoot = FindObj("Left/TabList").transform;
            
        listUITab = new List<UI_Tab>();
        for (var i = 0; i < tsTabRoot.childCount; i++)
            listUITab.Add(new UI_Tab(tsTabRoot.GetChild(i).gameObject, i, OnTab));

        uiLevelList = new UI_LevelList(FindObj("Right/UI_LevelPlusAndMinus"), OnRefreshButton); 
        // -1 lets UI_LevelList choose the level from the player's level unless OnBeforeShow
        // supplies a target index.
        enterLevelIndex = -1;
        
        buttonEnter.BindButton(OnEnter);
        buttonBack.BindButton(OnClickBackButton);
        buttonHome.BindButton(OnHome);
        buttonExit.BindButton(OnExit);
        buttonChangeTeam.BindButton(OnChangeTeam);
        buttonChangeFiringRange.BindButton(OnChangeFiringRange);
        buttonBackFight.BindButton(OnClickBackButton);
    }

    protected override bool OnBeforeShow(object data)
    {
        switch (data)
        {
            // Any other data falls through to default and the window is still shown, keeping the
            // previous snapshot and tab index.
            case(bool isBattle,int levelId):
                IsFromBattleEnter = isBattle;
                if (IsFromBattleEnter)
                {
                    // 获取原始队伍信息
                    var team = Singlenton<TeamEditManager>.Instance.GetSelectTeam(TeamMode.Normal);
                    if (team == null)
                    {
                        listCharacterId = null;
                        listPlayerSkillId = null;
                    }
                    else
                    {
                        listCharacterId = team.GetUintIDsIncludeCommander();

                        var playerSkillIDs = team.GetPlayerSkillIDs();
                        // The skill ids are cloned so that later changes to the team's array
                        // cannot alter the snapshot that IsChange compares against. An empty array
                        // is stored as null, which makes IsChange skip the skill comparison.
                        listPlayerSkillId = playerSkillIDs == null || playerSkillIDs.Length == 0 ? null : (uint[])playerSkillIDs.Clone();
                    }

                    // This is the level running in battle; IsChange treats selecting any other
                    // level id as a change.
                    curLevelId = Singlenton<LevelManager>.Instance.CurrLevelInfo.Cfg.Id;
                }
                
                // Every show starts on the first tab unless a matching levelId overrides it below.
                curSelectTabIndex = 0;

                // 判断打开界面时是否需要定位到指定靶场
                if (levelId != 0)
                {
                    var listCfg = Singlenton<TableManager>.Instance.Tables.FiringRangeConfig.DataList;
                    for (var i = 0; i < listCfg.Count; i++)
                    {
                        // The first config whose ListlevelId contains levelId wins. Example: if
                        // config 2 has ListlevelId [501, 502, 503] and levelId is 502, tab 2 is
                        // selected and enterLevelIndex becomes 1. With no match, tab 0 is used and
                        // enterLevelIndex is left as it was.
                        var index = Array.IndexOf(listCfg[i].ListlevelId, levelId);
                        if (index < 0)
                            continue;

                        curSelectTabIndex = i;

                        // 设置等级滚动矩形关卡等级索引
                        enterLevelIndex = index;
                        break;
                    }
                }

                return true;
                
            default:
                return true;
        }
    }

    protected override void OnAfterShow(object data)
    {
        // This assigns the field; the listCfg in OnBeforeShow is a separate local variable.
        listCfg = Singlenton<TableManager>.Instance.Tables.FiringRangeConfig.DataList;
        if (listCfg == null)
            DebugUtil.LogError("获取靶场配置错误");
        else
        {
            for (var i = 0; i < listCfg.Count; i++)
            {
                // Configs beyond the prefab's tab count are logged and not shown.
                if (listUITab.Count <= i)
                {
                    DebugUtil.LogError($"靶场配置类型有{listCfg.Count}，UIprefab的数量只有{listUITab.Count}个，需要通知UI添加");
                    break;
                }
                
                // Tabs left without SetInfo keep a null Cfg, so selecting one ends in Refresh's
                // null-config log.
                listUITab[i].SetInfo(listCfg[i]);
            }
            
            // 设置初始值
            OnTab(curSelectTabIndex);
        }
    }

    protected override void OnUpdate(float dt)
    {
        // Runs every frame to update the up/down arrows from where the player-level marker has
        // scrolled.
        uiLevelList.Update();
    }

    protected override void OnResume()
    {
        // Re-evaluates team changes when the window resumes, so edits made in another window
        // decide which button shows.
        OnRefreshButton();
    }

    protected override void OnRelease()
    {
        if (listUITab != null)
        {
            foreach (var item in listUITab)
                item.Dispose();
            
            listUITab.Clear();
            listUITab = null;
        }   
    }

    private void Refresh()
    {
        if (curSelectCfg == null)
        {
            DebugUtil.LogError("当前选择的靶场配置为空");
            return;
        }

        // ListLevel and ListlevelId are parallel arrays read with the same selectIndex in
        // UI_LevelList, so their lengths must match and be non-zero before SetInfo is called.
        if (curSelectCfg.ListLevel.Length != curSelectCfg.ListlevelId.Length)
        {
            DebugUtil.LogError($"靶场配置等级列表和关卡id列表数量不一致，等级列表数量:{curSelectCfg.ListLevel.Length}，关卡id数量:{curSelectCfg.ListlevelId.Length}");
            return;
        }

        if (curSelectCfg.ListLevel.Length == 0)
        {
            DebugUtil.LogError($"靶场配置等级列表和关卡id列表数量为0:{curSelectCfg.ListLevel.Length}");
            return;
        }
            

        uiLevelList.SetInfo(curSelectCfg, enterLevelIndex);
        // The target index from OnBeforeShow is used only once; later tab switches fall back to
        // choosing by player level.
        enterLevelIndex = -1;
        OnRefreshButton();
    }

    /// <summary>
    /// 编队信息是否改变
    /// </summary>
    private bool IsChange(List<uint> listId,int levelId)
    {
        // Returns true at the first difference, checked in this order: selected level id against
        // curLevelId, then character ids position by position, then player skill ids. A null
        // character snapshot means no team existed at open, so it reports no change.
        if (curLevelId != levelId)
            return true;
        
        if (listCharacterId == null) 
            return false;
        if (listId.Count != listCharacterId.Count)
            return true;

        for (var i = 0; i < listId.Count; i++)
        {
            if (listCharacterId[i] != listId[i])
                return true;
        }

        // Skills are compared only when a non-empty snapshot exists. A missing current team counts
        // as unchanged, and a null current array counts as changed. Example: snapshot [3, 7]
        // against current [7, 3] has equal length but differs at index 0, so the result is true.
        if (listPlayerSkillId != null)
        {
            var team = Singlenton<TeamEditManager>.Instance.GetSelectTeam(TeamMode.Normal);
            if (team == null)
                return false;

            var playerSkillIds = team.GetPlayerSkillIDs();
            
            if (playerSkillIds == null)
                return true;
            if (playerSkillIds.Length != listPlayerSkillId.Length)
                return true;
            
            for (var i = 0; i < listPlayerSkillId.Length; i++)
            {
                if (playerSkillIds[i] != listPlayerSkillId[i])
                    return true;
            }
        }

        return false;
    }

    private void OnRefreshButton()
    {
        // Windows opened in normal mode never touch the change/back-to-fight pair.
        if (!IsFromBattleEnter)
            return;
        
        var team = Singlenton<TeamEditManager>.Instance.GetSelectTeam(TeamMode.Normal);
        // Without a team, the back-to-fight button stays shown.
        if (team == null)
            IsShowChangeButton = false;
        else
            IsShowChangeButton = IsChange(team.GetUintIDsIncludeCommander(), uiLevelList.LevelId);
    }
    #region Tab
    /// <summary>
    /// 切换页签
    /// </summary>
    private void OnTab(int index)
    {
        if (listUITab.Count <= 0 || listUITab.Count <= index)
        {
            DebugUtil.LogError($"选中靶场页签越界，index:{index}");
            return;
        }
        
        curSelectTabIndex = index;
        // Cfg may be null for a tab that received no config; Refresh logs that case.
        curSelectCfg = listUITab[index].Cfg;
        
        for (var i = 0; i < listUITab.Count; i++) 
            listUITab[i].IsSelect = i == curSelectTabIndex;

        Refresh();
    }
    #endregion

    private void OnClickBackButton()
    {
        // When in battle, the level is unpaused before closing; both the back button and the
        // return-to-fight button come here.
        if (IsFromBattleEnter)
            Singlenton<LevelManager>.Instance.CurrentLevel.SetPause(false);
            
        CloseWindow();
    }

    private void OnHome()
    {
        // Home does nothing in battle, where its button group is hidden anyway.
        if (isFromBattleEnter)
            return;
        
        CommonUtils.HomeToMain();
    }

    /// <summary>
    /// 从基地挑战或继续挑战
    /// </summary>
    private async void OnEnter()
    {
        var levelId = uiLevelList.LevelId;
        if (!Singlenton<LevelManager>.Instance.TryGetLevelInfoByID(levelId, out var levelInfo))
        {
            DebugUtil.LogError($"获取关卡信息错误，关卡id；{levelId}");
            return;
        }

        // Resolves the selected level into level info and opens team and skill selection with the
        // flag set to true; OnChangeTeam does the same with false.
        await UI_TeamAndSkillSelectController.Open(TeamMode.Normal, true, levelInfo, false, 0, E_UIOriginator.FiringRangeLevel);
    }

    /// <summary>
    /// 战斗中直接退出关卡
    /// </summary>
    private void OnExit()
    {
        Singlenton<LevelManager>.Instance.ExitLevelDirectly();
    }

    /// <summary>
    /// 战斗中替换编队
    /// </summary>
    private async void OnChangeTeam()
    {
        var levelId = uiLevelList.LevelId;
        if (!Singlenton<LevelManager>.Instance.TryGetLevelInfoByID(levelId, out var levelInfo)) 
        {
            DebugUtil.LogError($"获取关卡信息错误，关卡id；{levelId}");
            return;
        }
        
        await UI_TeamAndSkillSelectController.Open(TeamMode.Normal,false, levelInfo, false, 0, E_UIOriginator.FiringRangeLevel);
    }
    
    /// <summary>
    /// 战斗中重新挑战
    /// </summary>
    private async void OnChangeFiringRange()
    {
        var levelId = uiLevelList.LevelId;
        if (!Singlenton<LevelManager>.Instance.TryGetLevelInfoByID(levelId, out var levelInfo)) 
        {
            DebugUtil.LogError($"获取关卡信息错误，关卡id；{levelId}");
            return;
        }
        
        // 判断编队是否为空
        var team = Singlenton<TeamEditManager>.Instance.GetSelectTeamForEdit();
        // This checks the team returned for editing rather than the Normal team snapshot; an empty
        // team shows the localized team_empty tip and aborts.
        if (team.IsMemberEmpty())
        {
            UITipsManager.ShowTips(CommonUtils.GetLocalizeText("team_empty", false), EShowTipType.Error, 0);
            return;
        }
        
        // The running level is fully unloaded before the selected level is entered, and the
        // current isPassServer value is passed through.
        await Singlenton<LevelManager>.Instance.UnloadLevel();               
        Singlenton<LevelManager>.Instance.EnterLevelDirectly(levelInfo.Cfg.Id, null, Singlenton<LevelManager>.Instance.isPassServer);
    }

    /// <summary>
    /// 挑战页签
    /// </summary>
    private sealed class UI_Tab : UIGameObjectWrapper
    {
        private readonly Color SELECT_COLOR = Color.white;
        private readonly Color NOT_SELECT_COLOR = Color.gray;

        /// <summary>
        /// A selected tab shows its Select overlay, hides the grey background, uses white text and
        /// tweens its Root pivot X to 0 over 0.3s. An unselected tab tweens the pivot X to 0.15,
        /// which shifts it sideways.
        /// </summary>
        public bool IsSelect
        {
            set
            {
                goSelect.IsScaleShow(value);
                imageNotSelectBg.enabled = !value;
                textName.color = value ? SELECT_COLOR : NOT_SELECT_COLOR;
                
                // 修改位置
                rtsAnimRoot.DOPivotX(value?0:0.15f, 0.3f);
            }
        }

        public int TabIndex { get; private set; }

        /// <summary>
        /// 靶场配置
        /// </summary>
        public LevelCfg.DataFiringRange Cfg { get; private set; }

        private Image imageNotSelectBg;
        private GameObject goSelect;
        private TMP_Text textName;
        private Button buttonSelect;
        private RectTransform rtsAnimRoot;
        
        private Action<int> selectAction;
        
        public UI_Tab(GameObject root, int index,Action<int> select) : base(root,false)
        {
            TabIndex = index;
            this.selectAction = select;
            
            imageNotSelectBg = GetComponent<Image>("Root");
            goSelect = FindObj("Root/Select");
            textName = GetComponent<TMP_Text>("Root/TextName");
            buttonSelect = GetComponent<Button>("Root");
            rtsAnimRoot = FindObj("Root").transform as RectTransform;

            // Tabs start unselected; OnTab later marks exactly one as selected.
            IsSelect = false;
            buttonSelect.BindButton(OnSelect);
        }

        public void SetInfo(LevelCfg.DataFiringRange cfg)
        {
            Cfg = cfg;
            IsScaleShow = true;
        }

        /// <summary>
        /// Reports the tab's own index to the window's OnTab.
        /// </summary>
        private void OnSelect() => selectAction?.Invoke(TabIndex);

        protected override void Dispose(bool isDisposing)
        {
            // The callback is dropped so the tab no longer points back into the window.
            selectAction = null;
            base.Dispose(isDisposing);
        }
    }

    /// <summary>
    /// Level picker for one range. Rows under the scroll content are filled in reverse config
    /// order, so row r shows ListLevel[Length - 1 - r], while selectIndex always uses config order.
    /// The GoPlayerLevel marker is parented to the row matching the player's level, and arrows
    /// appear when that marker scrolls past set thresholds. LevelId reads ListlevelId[selectIndex],
    /// so it is valid only after SetInfo.
    /// </summary>
    private sealed class UI_LevelList : UIGameObjectWrapper
    {
        /// <summary>
        /// Both colours are black; only alpha differs, and the level labels fade between the two.
        /// </summary>
        private readonly Color SHOW_COLOR = new(0, 0, 0, 1);
        private readonly Color HIDE_COLOR = new(0, 0, 0, 0);
        
        private Button buttonPlus;
        private Button buttonMinus;

        private Transform tsPlayerLevelParent;
        private Transform tsPlayerLevel;

        private Transform tsTopLevelArrow;
        private Transform tsDownLevelArrow;
        
        private TMP_Text textLevelNow;
        private TMP_Text textLevelNow2;
        private ScrollRect scrollRect;
        private ScrollRect_Adsorb scrollRect_Adsorb;

        /// <summary>
        /// 列表
        /// </summary>
        private List<UI_Level> listLevel;
        
        private LevelCfg.DataFiringRange curCfg;

        /// <summary>
        /// 当前选中的索引
        /// </summary>
        private int selectIndex;

        /// <summary>
        /// 玩家等级
        /// </summary>
        private int playerLevel;

        private Action refreshAction;

        /// <summary>
        /// Flips on each SetCurLevel call to choose which of the two level labels receives the new
        /// text.
        /// </summary>
        private bool isLevelState1;

        /// <summary>
        /// Arrow thresholds in viewport space, captured at the end of SetInfo.
        /// </summary>
        private float topY;
        private float downY;
        
        /// <summary>
        /// 关卡id
        /// </summary>
        public int LevelId => curCfg.ListlevelId[selectIndex];

        public Transform PlayerLevelParent
        {
            set
            {
                // Reparents the marker and zeroes its local position. The marker is shown only
                // when it is off its original parent, so assigning tsPlayerLevelParent hides it.
                tsPlayerLevel.parent = value;
                tsPlayerLevel.gameObject.IsScaleShow(tsPlayerLevel.parent != tsPlayerLevelParent);
                tsPlayerLevel.localPosition = Vector3.zero;            
            } 
        }

        public bool IsShowLevel1
        {
            get => isLevelState1;
            set => isLevelState1 = value;
        }

        public bool IsShowTopLevelArrow
        {
            set => tsTopLevelArrow.gameObject.IsScaleShow(value);
        }

        public bool IsShowDownLevelArrow
        {
            set => tsDownLevelArrow.gameObject.IsScaleShow(value);
        }

        public UI_LevelList(GameObject root,Action refresh) : base(root,false)
        {
            refreshAction = refresh;
            
            buttonPlus = GetComponent<Button>("Button_Plus");
            buttonMinus = GetComponent<Button>("Button_Minus");
            tsPlayerLevel = FindObj("GoPlayerLevel").transform;
            // The original parent is kept so RefreshContent can park and hide the marker there.
            tsPlayerLevelParent = tsPlayerLevel.parent;

            scrollRect = GetComponent<ScrollRect>("Scroll View");
            scrollRect_Adsorb = GetComponent<ScrollRect_Adsorb>("Scroll View");

            textLevelNow = GetComponent<TMP_Text>("Level_Now/Text_Level_Now");
            textLevelNow2 = GetComponent<TMP_Text>("Level_Now/Text_Level_Now2");

            tsDownLevelArrow = FindObj("Button_Minus/PlayerLevel").transform;
            tsTopLevelArrow = FindObj("Button_Plus/PlayerLevel").transform;

            // 获取列表
            listLevel = new List<UI_Level>();
            var tsScrollRoot = scrollRect.content;
            // The scroll content needs at least one child, because SetInfo builds extra rows from
            // listLevel[0].
            for (var i = 0; i < tsScrollRoot.childCount; i++)
                listLevel.Add(new UI_Level(tsScrollRoot.GetChild(i).gameObject));

            // 设置滚动代理事件
            scrollRect_Adsorb.IndexChange += OnIndexChange;

            IsShowLevel1 = false;
            textLevelNow2.color = HIDE_COLOR;
            textLevelNow.color = SHOW_COLOR;

            buttonPlus.BindButton(OnClickPlusButton);
            buttonMinus.BindButton(OnClickMinusButton);
        }

        public void SetInfo(LevelCfg.DataFiringRange cfg,int index = -1)
        {
            curCfg = cfg;
            selectIndex = index;
            // The player level is read again on every SetInfo call, so the marker and the default
            // choice follow the current value.
            playerLevel = (int)Singlenton<Actor>.Instance.Base.GetProp(NORSANIX.ActorProp.Level);
            
            // Rows are added from the first row's root with the next index until there is one row
            // per configured level.
            while (listLevel.Count < curCfg.ListLevel.Length)
                listLevel.Add(new UI_Level(listLevel[0].GoRoot, listLevel.Count));

            for (var i = curCfg.ListLevel.Length - 1; i >= 0; i--)
            {
                // ^(i + 1) counts from the end: with ListLevel [10, 20, 30], row 0 shows 30, row 1
                // shows 20 and row 2 shows 10.
                listLevel[i].SetInfo(cfg.ListLevel[^(i + 1)]);
            }
                
            
            // Extra rows left over from a longer previous config are deactivated.
            for(var i = curCfg.ListLevel.Length;i< listLevel.Count;i++)
                listLevel[i].IsActive = false;
            

            if (selectIndex < 0)
            {
                // With no target, this picks the highest config index whose level the player has
                // reached. With ListLevel [10, 20, 30] and player level 25, index 2 is skipped and
                // index 1 is chosen. If the player is below every level, selectIndex falls to 0
                // below.
                for (var i = curCfg.ListLevel.Length - 1; i >= 0; i--)
                {
                    if (curCfg.ListLevel[i] > playerLevel)
                        continue;

                    selectIndex = i;
                    break;
                }
            }
            
            if (selectIndex < 0)
                selectIndex = 0;

            RefreshContent();
            
            // 设置上下箭头位置
            IsScaleShow = true;
            
            // The thresholds are read after the list is shown, from the arrows' current world
            // positions converted into viewport space.
            topY = scrollRect.viewport.InverseTransformPoint(tsTopLevelArrow.position).y;
            downY = scrollRect.viewport.InverseTransformPoint(tsDownLevelArrow.position).y;
        }

        public void Update()
        {
            // If the marker is at or below topY, the top arrow shows; if it is at or above downY,
            // the down arrow shows; otherwise neither shows.
            var curY = scrollRect.viewport.InverseTransformPoint(tsPlayerLevel.position).y;
            if (curY <= topY)
            {
                IsShowTopLevelArrow = true;
                IsShowDownLevelArrow = false;
            }
            else if (curY >= downY)
            {
                IsShowTopLevelArrow = false;
                IsShowDownLevelArrow = true;
            }
            else
            {
                IsShowTopLevelArrow = false;
                IsShowDownLevelArrow = false;
            }
        }

        private async void RefreshContent()
        {
            // The marker is parked, and so hidden, before a row is chosen; if no row qualifies, it
            // stays hidden.
            PlayerLevelParent = tsPlayerLevelParent;
            
            int level = curCfg.ListLevel.Count() > selectIndex && selectIndex >= 0 ? curCfg.ListLevel[selectIndex] : -1;
            
            // The scan runs from the last row toward row 0. If the last row's level is at least
            // the player level, the marker goes there and the scan stops. Otherwise every row
            // whose level is at most the player level takes the marker, so the lowest-index match
            // keeps it. With rows [30, 20, 10] and player level 25, row 2 and then row 1 take it,
            // and it ends on row 1 (level 20).
            for (var i = listLevel.Count - 1; i >= 0; i--)
            {
                var uiLevel = listLevel[i];
                if (i == listLevel.Count - 1 && playerLevel <= uiLevel.CurLevel)
                {
                    PlayerLevelParent = uiLevel.PlayerLevelNode;
                    break;
                }
                if (playerLevel >= uiLevel.CurLevel)
                    PlayerLevelParent = uiLevel.PlayerLevelNode;
            }

            SetCurLevel();
            // refreshAction is the window's OnRefreshButton, which re-evaluates the change buttons
            // for the new LevelId.
            refreshAction?.Invoke();
            
            // 等待一帧，让内容大小刷新，不然定位会错误
            await UniTask.NextFrame();
            // Converts the config index to a row index: with 5 levels and selectIndex 1, the list
            // snaps to row 3.
            scrollRect_Adsorb.SnapToIndex(curCfg.ListLevel.Length - selectIndex - 1);
        }
        
        /// <summary>
        /// 点击关卡加
        /// </summary>
        private void OnClickPlusButton()
        {
            // Plus moves to the next config index, which is a lower row index, and stops at Length
            // - 1.
            if (!((selectIndex+1) < curCfg.ListLevel.Length))
                return;

            selectIndex++;
            RefreshContent();
        }
        
        /// <summary>
        /// 点击关卡减
        /// </summary>
        private void OnClickMinusButton()
        {
            if (!(selectIndex > 0))
                return;

            selectIndex--;
            RefreshContent();
        }

        /// <summary>
        /// 关卡滚动代理事件
        /// </summary>
        private void OnIndexChange(int index)
        {
            // The scroll snap reports a row index, which is mapped back to a config index: row 3
            // of 5 gives index 1. Only the label and the window buttons are updated here, without
            // RefreshContent, so the list is not snapped again from its own snap event and the
            // marker stays where it is.
            var idx = curCfg.ListLevel.Length - index - 1;
            if (selectIndex == idx)
                return;

            selectIndex = idx;
            SetCurLevel();
                
            refreshAction?.Invoke();
        }

        /// <summary>
        /// 设置当前等级
        /// </summary>
        private void SetCurLevel()
        {
            // The label picked by the flag gets the new text and fades to opaque while the other
            // fades out over 0.3s, and then the flag flips. Starting from false, the first call
            // writes textLevelNow, which is already opaque, and the second call writes
            // textLevelNow2 and crossfades to it.
            if (IsShowLevel1)
            {
                textLevelNow2.text = curCfg.ListLevel[selectIndex].ToString();
                textLevelNow2.DOColor(SHOW_COLOR,0.3f);
                textLevelNow.DOColor(HIDE_COLOR, 0.3f);
                
            }
            else
            {
                textLevelNow.text = curCfg.ListLevel[selectIndex].ToString();
                textLevelNow2.DOColor(HIDE_COLOR,0.3f);
                textLevelNow.DOColor(SHOW_COLOR, 0.3f);
            }

            IsShowLevel1 = !isLevelState1;
        }
        
        protected override void Dispose(bool isDisposing)
        {
            if (listLevel != null)
            {
                foreach (var item in listLevel)
                    item.Dispose();
                
                listLevel.Clear();
                listLevel = null;
            }

            base.Dispose(isDisposing);
        }

        /// <summary>
        /// 关卡
        /// </summary>
        private sealed class UI_Level : UIGameObjectWrapper
        {
            /// <summary>
            /// 等级
            /// </summary>
            public int CurLevel { get; private set; }

            public Transform PlayerLevelNode => tsRoot;
            
            private TMP_Text textNumber;
            private Transform tsRoot;

            /// <summary>
            /// Wraps an existing row; the second constructor takes the template root plus an index
            /// for the rows that SetInfo adds.
            /// </summary>
            public UI_Level(GameObject root) : base(root,true)
            {
                tsRoot = FindObj("Root").transform;
                // The number text sits on the row root itself, and the Root child is where the
                // player-level marker gets parented.
                textNumber = GoRoot.GetComponent<TMP_Text>();
            }
            
            public UI_Level(GameObject root,int index) : base(root,index,true)
            {
                tsRoot = FindObj("Root").transform;
                textNumber = GoRoot.GetComponent<TMP_Text>();
            }

            public void SetInfo(int level)
            {
                CurLevel = level;
                // A non-positive level hides the row and leaves its old text in place.
                if (CurLevel <= 0)
                {
                    IsScaleShow = false;
                    return;
                }

                textNumber.text = CurLevel.ToString();
                IsActive = true;
            }
        } 
    }
}
