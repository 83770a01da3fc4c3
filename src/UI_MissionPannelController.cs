/*
 * Drives the mission window, which has daily, weekly and achievement tabs, a side activity panel
 * and a claim-all button. OnInit collects widgets, registers task events and binds the four
 * recycle lists to their item callbacks. Turning a tab toggle on runs _RefreshPage, which loads
 * that tab's TaskMap, rebuilds the filtered and sorted _displayTaskInfos and redraws tabs, lists,
 * buttons and the activity panel. Item callbacks read _displayTaskInfos, _displayAchieveActivity
 * and _srDebuggers, so those must be rebuilt before ShowList runs. Task-update events repeat the
 * same rebuild, and OnRelease disposes cached items and unregisters the events.
 */
using System;
using Framework;
using cfg;
using cfg.ActorCfg;
using cfg.item;
using Cysharp.Threading.Tasks;
using Gameplay;
using Gameplay.Common;
using Gameplay.FunctionLock;
using PhxhSDK;
using PlayerInfoDataExtend;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UI;

public class UI_MissionPannelController : UIWindow
{
    /// <summary>
    /// Holds one activity row's debug object and writes an ID into its Text_ID child. Assigning
    /// IsShowID shows or hides the object stored by the last SetDebug call.
    /// </summary>
    public class SRDebugger
    {
        private GameObject _goSRDebugger;
        private string ShowID;
        public bool IsShowID { set 
            {
                GameObjectEx.SetActiveEx(_goSRDebugger, value);
            } }

        public void SetDebug(GameObject go, int id)
        {
            _goSRDebugger = go;
            // A missing or destroyed object ends the call here, so the text lookup below never
            // runs on it.
            if (!_goSRDebugger) return;
            ShowID = id.ToString();
         
            TMP_Text IDtext = CommonUtils.GetComponent<TMP_Text>(_goSRDebugger, "Text_ID");
            IDtext.text = ShowID;
        }
    }
    public Image Image_MissionBG;
    public Image Image_TopBtnBG;

    public Toggle Toggle_Tab0;
    public TMP_Text Text_Tab0;
    public Toggle Toggle_Tab1;
    public TMP_Text Text_Tab1;
    public Toggle Toggle_Tab2;
    public TMP_Text Text_Tab2;
    public Toggle Toggle_Tab3;
    public TMP_Text Text_Tab3;

    public Image Image_NotMission;
    public TMP_Text Text_NotMission;
    public Button Button_GetAll;
    public TMP_Text Text_GetAll;
    public Button Button_GetAllGray;
    public TMP_Text Text_GetAllGray;
    public Image Image_Left;
    public Button Button_Back;
    public TMP_Text Text_Back;
    public Button Button_Home;
    public TMP_Text Text_Progress;
    public TMP_Text Text_Desc;

    #region private

    /// <summary>
    /// The values double as tab indexes and toggle suffixes: 0, 1 and 2 match Toggle_Tab0 to
    /// Toggle_Tab2. MAX is the loop bound, so Toggle_Tab3 is not collected.
    /// </summary>
    private enum Page
    {
        Daily = 0,
        Weekend = 1,
        Achievement = 2,
        MAX
    }
    private ToggleGroup _toggleGroup;

    private RecycleView _scrollView;
    private RecycleView _scrollActivity;
    private RecycleView _scrollAchievement;
    private RecycleView _scrollSubType;
    /// <summary>
    /// Rows for the achievement-tab side panel: 五一庆典 tasks not yet claimed, followed by claimed
    /// ones. Built by _RefreshActivityAchieveList.
    /// </summary>
    private List<TaskInfo> _displayAchieveActivity = new List<TaskInfo>();
    private List<Image> _imgFillList = new List<Image>(3);
    /// <summary>
    /// GenericItem wrappers keyed by the row GameObject's instance ID, so a recycled row reuses its
    /// wrapper instead of creating another. Every entry is disposed in OnRelease.
    /// </summary>
    private Dictionary<int, GenericItem> _items = new Dictionary<int, GenericItem>(3);
    private List<GameObject> _itemGos = new List<GameObject>(3);
    private TMP_Text _txtActivityName;
    /// <summary>
    /// Maps each page to the FunctionType used to look up its red-point node in OnInit.
    /// _RefreshTaskMap does the same mapping separately, with its own switch.
    /// </summary>
    private Dictionary<Page, FunctionType> _mapping = new Dictionary<Page, FunctionType>
           {
               { Page.Daily, FunctionType.DayTask },
               { Page.Weekend, FunctionType.WeekTask },
               { Page.Achievement, FunctionType.AchievementTask },
           };
    private List<Toggle> _tabList;
    private List<TMP_Text> _tabShowTxt;
    private List<TMP_Text> _tabHideTxt;
    private GameObject _goTipCanGet;
    private GameObject _goTipCantGet;
    private GameObject _goAchievement;

    /// <summary>
    /// Current tab index, 0 to 2. _RefreshTaskMap, _RefreshActivity, _RefreshActivityItem and
    /// _RefreshDisplayData all branch on it.
    /// </summary>
    private int _curSelectTab = 0;
    /// <summary>
    /// Index into GLConfig.Inst.Task.DisplayInMissonAchievementTabs for the selected achievement
    /// tag. Reset to 0 whenever the page changes.
    /// </summary>
    private int _curSelectSubTypeIndex = 0;
    private TaskMap _curTaskMap;
    /// <summary>
    /// Stays false until the first _RefreshPage call, so the first call refreshes even when the
    /// requested page equals the default 0.
    /// </summary>
    private bool _isInitTab = false;
    #endregion

    #region unity lifecycle
    /// <summary>
    /// Tasks shown in the main or achievement list. It is replaced, not edited, by
    /// _RefreshDisplayData, and GetCountFunc reads its count.
    /// </summary>
    List<TaskInfo> _displayTaskInfos ;
    List<TaskInfo> _displayActivity;
    UI_CurrencyList _currencyList;
    GameObject _goTaskActivity;
    /// <summary>
    /// Progress of the first 五一庆典 task, set by _RefreshAchieveActivityData and shown as the
    /// achievement-tab progress.
    /// </summary>
    int _achieveTotalVal = 0;
    const int MAX_TASK_ACTIVITY_COUNT = 3;
    private Gameplay.FunctionLock.FunctionLock weeklyFunctionLock;
    private Gameplay.FunctionLock.FunctionLock achievementFunctionLock;

    protected override void OnInit()
    {
        // The binder runs first because the next lines read bound fields such as Toggle_Tab0 and
        // the buttons.
        UI_MissionPannelBinder.GetComponents(this);
        _tabList = new List<Toggle>();
        _tabShowTxt = new List<TMP_Text>();
        _tabHideTxt = new List<TMP_Text>();
        _toggleGroup = Toggle_Tab0.GetComponent<ToggleGroup>();
        _scrollView = GetComponent<RecycleView>("UI_LiuHaiRight/Image_MissionBG/Image_TopBtnBG/PhxhScrollView");
        _scrollActivity = GetComponent<RecycleView>("UI_LiuHaiRight/Image_MissionBG/Left/ScrollView_Active");
        _goTaskActivity = FindObj("UI_LiuHaiRight/Image_MissionBG/Left");
        _goAchievement= FindObj("UI_LiuHaiRight/Image_MissionBG/AchievementAndActivity");
        _scrollAchievement = GetComponent<RecycleView>("UI_LiuHaiRight/Image_MissionBG/AchievementAndActivity/ScrollView_ItemList");
        _scrollSubType= GetComponent<RecycleView>("UI_LiuHaiRight/Image_MissionBG/AchievementAndActivity/ScrollView_Tag");
        _txtActivityName = GetComponent<TMP_Text>("UI_LiuHaiRight/Image_MissionBG/Left/Text_Flag");
        _goTipCanGet = FindObj("UI_LiuHaiRight/Image_MissionBG/DownBtn/ImageTip1");
        _goTipCantGet = FindObj("UI_LiuHaiRight/Image_MissionBG/DownBtn/ImageTip2");
        // For each page, stores its toggle and its two label variants at the same list index,
        // links the tab's red point to the node for the mapped FunctionType and sends toggle
        // changes to _OnToggleStateChange.
        for (Page page = Page.Daily; page < Page.MAX; page++)
        {
            int index = (int)page;
            var toggle = GetComponent<Toggle>("UI_LiuHaiRight/Image_MissionBG/Image_TopBtnBG/Toggle_Tab" + index);
            var tmpText = GetComponent<TMP_Text>("UI_LiuHaiRight/Image_MissionBG/Image_TopBtnBG/Toggle_Tab" + index + "/Background/Text_Tab" + index);
            var tmpShowText = GetComponent<TMP_Text>("UI_LiuHaiRight/Image_MissionBG/Image_TopBtnBG/Toggle_Tab" + index + "/Background/Checkmark/TextTabShow" + index);
            _tabList.Add(toggle);
            _tabShowTxt.Add(tmpShowText);
            _tabHideTxt.Add(tmpText);
            RedPointUIController _redPointController = CommonUtils.GetComponent<RedPointUIController>(toggle.gameObject, "UI_RedPoint");
            RedPointNode _redPointNode = Singlenton<TaskManager>.Instance.RedPointNodes[_mapping[page]];
            _redPointController.SetNode(_redPointNode.ID, _redPointNode.MessageCount);
            toggle.onValueChanged.AddListener(_OnToggleStateChange);
        }

        _currencyList = GetComponent<UI_CurrencyList>("Coins/UI_CurrencyList");

        weeklyFunctionLock = new Gameplay.FunctionLock.FunctionLock(FindObj("UI_LiuHaiRight/Image_MissionBG/Image_TopBtnBG/Toggle_Tab1/FunctionLock"));
        achievementFunctionLock = new Gameplay.FunctionLock.FunctionLock(FindObj("UI_LiuHaiRight/Image_MissionBG/Image_TopBtnBG/Toggle_Tab2/FunctionLock"));


        BindButton(Button_Home, _OnClickHome);
        BindButton(Button_Back, _OnClickBack);
        BindButton(Button_GetAll, _OnClickGetAll);
        _displayTaskInfos = new List<TaskInfo>();
        var eventManager = Singlenton<EventManager<EventManager.EventName>>.Instance;
        // Task updates rebuild the whole page, operation errors are forwarded as TaskMap_Item_Open
        // and finished activities redraw the side panel. OnRelease unregisters these same three
        // handlers.
        eventManager.Register(EventManager.EventName.SdTaskUpdateEnd, _OnTaskUpdateEnd);
        eventManager.Register(EventManager.EventName.SdOpResultError, _OnOpResultError);
        eventManager.Register(EventManager.EventName.sd_OnFinishActivity, _RefreshActivity);

        // Item callbacks must be bound before any ShowList call, including the one just below.
        _CreateScrollView();

        
        // _displayTaskInfos is still empty here, so the tag list starts with zero cells.
        // _RefreshScrollView later shows it with the configured tab count.
        _scrollSubType.ShowList(GetCountFunc(), true);
    }

    private void _OnOpenWindow(object data = null)
    {
    
        // Only an int from 0 to 2 changes the tab. Any other data keeps the last selected tab, so
        // reopening returns to it.
        if (data is int page && page >= 0 && page < (int)Page.MAX)
        {
            _curSelectTab = page;
        }
        _currencyList.SetData(GLConfig.Inst.data.DiamondItemId, GLConfig.Inst.data.GoldItemId);
        _currencyList.Refresh();

        // Turning the toggle on raises onValueChanged only when its value changes. That leads to
        // _OnToggleIsOnChange and then _RefreshPage.
        _tabList[_curSelectTab].isOn = true;
        weeklyFunctionLock.SetInfo();
        achievementFunctionLock.SetInfo();
    }
    protected override async void OnShow(object data = null)
    {
        _OnOpenWindow(data);
        // Waits half a second before announcing the window name with UIShopBtnInfo. Because OnShow
        // is async void, OnShow returns to its caller before the event is sent.
        await UniTask.WaitForSeconds(0.5f);
        Singlenton<EventManager<EventManager.EventName>>.Instance.Send(EventManager.EventName.UIShopBtnInfo, WindowName);
    }

    protected override void OnRefresh(object data = null)
    {
    }

    /// <summary>
    /// Releases what OnInit and the item callbacks created: cached GenericItems, the currency list
    /// and the three event registrations.
    /// </summary>
    protected override void OnRelease()
    {
        foreach (var kvp in _items)
        {
            kvp.Value.Dispose();
        }
        if (_currencyList != null)
            _currencyList.Dispose();
        var eventManager = Singlenton<EventManager<EventManager.EventName>>.Instance;
        eventManager.Unregister(EventManager.EventName.SdTaskUpdateEnd, _OnTaskUpdateEnd);
        eventManager.Unregister(EventManager.EventName.SdOpResultError, _OnOpResultError);
        eventManager.Unregister(EventManager.EventName.sd_OnFinishActivity, _RefreshActivity);
    }
    #endregion

    #region private methods
    /// <summary>
    /// Redraw order: tab labels, lists, claim-all button, activity panel. Callers must set
    /// _curTaskMap and _displayTaskInfos first.
    /// </summary>
    private void _Refresh()
    {
        _RefreshTab();
        _RefreshScrollView();
        _RefreshButtons();
        _RefreshActivity();
      
    }

    private void _RefreshTaskMap()
    {
        // Chooses the TaskMap for the current tab. For a tab outside 0 to 2 the previous map
        // stays, and display data is rebuilt from it.
        var taskDic = Singlenton<TaskManager>.Instance.TaskDic;
        switch (_curSelectTab)
        {
            case 0:
                _curTaskMap = taskDic[FunctionType.DayTask];
                break;
            case 1:
                _curTaskMap = taskDic[FunctionType.WeekTask];

                break;
            case 2:
                _curTaskMap = taskDic[FunctionType.AchievementTask];

                break;
        }
        _RefreshDisplayData();
    }

    /// <summary>
    /// 刷新页面 只有页面不同才刷新
    /// </summary>
    /// <param name="page"></param>
    private void _RefreshPage(int page)
    {
        // Does nothing when the page is already shown, so a toggle event and a direct SwitchToPage
        // call for the same page refresh only once. Changing the page also resets the achievement
        // tag to the first one.
        if (!_isInitTab || _curSelectTab != page)
        {
            _curSelectTab = page;
            _curSelectSubTypeIndex = 0;
            _RefreshTaskMap();
            _Refresh();
            
        }
        _isInitTab = true;
    }

    /// <summary>
    /// 对节点跳转到想要打开的页面
    /// </summary>
    /// <param name="page"></param>
    public void SwitchToPage(int page)
    {
        if (page < 0 || page >= _tabList.Count)
        {
            return;
        }


        // Turning the toggle on may already call _RefreshPage through the listener. The direct
        // call then passes the guard without doing any work.
        _tabList[page].isOn = true;
        _RefreshPage(page);
    }
    private void _RefreshTab()
    {
        for (int i = 0; i < _tabShowTxt.Count; i++)
        {
            // Shows the selected-state label and special icon for the current tab, and the plain
            // label for every other tab.
            var transImageShowTags=   CommonUtils.GetComponent<Image>(_tabList[i].gameObject, "Background/Checkmark/ImageIconSpecial");
            if (_curSelectTab == i)
            {
                _tabShowTxt[i].gameObject.SetActive(true);
                _tabHideTxt[i].gameObject.SetActive(false);
                transImageShowTags.gameObject.SetActiveEx(true);
            }
            else
            {
                _tabShowTxt[i].gameObject.SetActive(false);
                _tabHideTxt[i].gameObject.SetActive(true);
                transImageShowTags.gameObject.SetActiveEx(false);
            }
        }
    }

    private void _RefreshButtons()
    {
        // Shows either the active or the grey claim-all button, with the matching tip, depending
        // on whether the TaskManager reports anything claimable for the current map's
        // FunctionType.
        bool showGetAll = false;
        if (_curSelectTab == 2)
        {
            showGetAll= Singlenton<TaskManager>.Instance.CheckCanGetAll(_curTaskMap.Key); 
        }
        else
        {
            showGetAll = Singlenton<TaskManager>.Instance.CheckCanGetAll(_curTaskMap.Key);
        }
        Button_GetAll.gameObject.SetActive(showGetAll);
        Button_GetAllGray.gameObject.SetActive(!showGetAll);
        _goTipCanGet.SetActiveEx(showGetAll);
        _goTipCantGet.SetActiveEx(!showGetAll);
    }

    private void _CreateScrollView()
    {
        _SetScrollView();
    }

    private void _SetScrollView()
    {
        _scrollView.Init(_RefreshItem);
        _scrollActivity.Init(_RefreshActivityItem);
        _scrollAchievement.Init(_RefreshAchieveItem);
        _scrollSubType.Init(_RefreshAchieveTag);

    }

    /// <summary>
    /// An empty TaskMap hides both lists and shows the no-mission image. Otherwise the achievement
    /// tab shows its item list and tag list, and the other tabs show the single task list.
    /// </summary>
    private void _RefreshScrollView()
    {

        if (_curTaskMap.Count() > 0)
        {
            if (_curSelectTab == 2)
            {
                _scrollView.gameObject.SetActiveEx(false);
                _goAchievement.SetActive(true);
                Image_NotMission.gameObject.SetActiveEx(false);
                _scrollAchievement.ShowList(GetCountFunc(),true);
                _scrollSubType.ShowList(GetCountFuncSubType(),true);
                // UpdateList redraws the existing tag cells so their checkmarks and red points
                // reflect the current selection.
                _scrollSubType.UpdateList();
            }
            else
            {
                _scrollView.gameObject.SetActiveEx(true);
                _goAchievement.SetActive(false);
                Image_NotMission.gameObject.SetActiveEx(false);
                _scrollView.ShowList(GetCountFunc(),true);
            }
        }
        else
        {
            _goAchievement.SetActive(false);
            _scrollView.gameObject.SetActive(false);
            Image_NotMission.gameObject.SetActive(true);
        }
    }

    private void _RefreshItem(GameObject go, int index)
    {
        // Adds the UITaskNodeLogic component the first time a pooled row is used and reuses it
        // afterwards. The index points into _displayTaskInfos.
        UITaskNodeLogic taskNode = go.GetComponent<UITaskNodeLogic>();
        if (!taskNode)
        {
            taskNode = go.AddComponent<UITaskNodeLogic>();
        }
        List<TaskInfo> curTaskInfos = _displayTaskInfos;
        taskNode.Init();
        taskNode.SetButtons();
        taskNode.SetData(new UITaskNodeLogic.TaskOpenData(curTaskInfos[index], true));
    }


    private void _RefreshAchieveItem(GameObject go, int index)
    {

        UIAchievementNodeLogic taskNode = go.GetComponent<UIAchievementNodeLogic>();
        if (!taskNode)
        {
            taskNode = go.AddComponent<UIAchievementNodeLogic>();
        }
        List<TaskInfo> curTaskInfos = _displayTaskInfos;
        taskNode.Init();
        taskNode.SetData(curTaskInfos[index]);
        taskNode.Refresh();
    }

    /// <summary>
    /// True when any Available task in the achievement map has the given subtype. The None subtype
    /// matches any Available task, and a missing map gives false.
    /// </summary>
    private bool _CheckAchieveSubTypeHasAvailable(TaskSubType subType)
    {
        var activeList = Singlenton<TaskManager>.Instance.GetTaskMap(FunctionType.AchievementTask);
        if (activeList == null)
            return false;


        foreach (var task in activeList.List)
        {
            if(task.Status == TaskState.Available)
            {
                if (subType == TaskSubType.None || task.Cfg.SubType == subType)
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Sets up one subtype tag cell. Its label is the localized "Task_SubType_" key plus the enum
    /// value, and its red point shows when that subtype has a claimable task.
    /// </summary>
    private void _RefreshAchieveTag(GameObject go, int index)
    {


        var subType = GLConfig.Inst.Task.DisplayInMissonAchievementTabs[index];
        int type = (int)subType;
        Toggle toggle = go.transform.GetComponent<Toggle>();
        Button selButton = CommonUtils.GetComponent<Button>(go, "Button");
        GameObject red = CommonUtils.GetGameObject(go, "UI_RedPoint");
        red.SetActiveEx(_CheckAchieveSubTypeHasAvailable(subType));
        TMP_Text tag1 = CommonUtils.GetComponent<TMP_Text>(go, "Background/Checkmark/TextTabShow");
        TMP_Text tag2 = CommonUtils.GetComponent<TMP_Text>(go, "Background/TextTab");
        tag1.text= CommonUtils.GetLocalizeText("Task_SubType_" + type);
        tag2.text = CommonUtils.GetLocalizeText("Task_SubType_" + type);
        tag1.gameObject.SetActiveEx(_curSelectSubTypeIndex == index);
        // Recycled cells are bound again on every redraw, so old listeners are removed first to
        // avoid stacking them.
        toggle.onValueChanged.RemoveAllListeners();
        toggle.onValueChanged.AddListener(_OnAchieveActivityToggleClick);
        toggle.isOn = _curSelectSubTypeIndex == index;

        // Clicking a tag saves its index, then rebuilds the filtered display data and claim button
        // before redrawing the item list. It finally redraws the tags so the checkmark label
        // follows the selection.
        BindButton(selButton, () =>
        {
            toggle.isOn = true;
            _curSelectSubTypeIndex = index;
            _RefreshDisplayData();
            _RefreshButtons();

            _scrollAchievement.ShowList(GetCountFunc(),true);
            _scrollSubType.UpdateList();



        });
    }

    /// <summary>
    /// Both the main list and the achievement item list are sized from _displayTaskInfos.
    /// </summary>
    private int GetCountFunc()
    {
        List<TaskInfo> curTaskInfos = _displayTaskInfos;
        return curTaskInfos.Count;
    }
    private int GetCountFuncSubType()
    {
        return GLConfig.Inst.Task.DisplayInMissonAchievementTabs.Count;
    }

    /// <summary>
    /// 刷新活动
    /// </summary>
    private void _RefreshActivity()
    {
        // Tabs 0 and 1 use daily or weekly challenge activities with their configured item IDs,
        // and tab 2 uses the 五一庆典 achievement list. The type stays None only if the tab is outside
        // 0 to 2.
        var activityType = TaskActivityType.None;
        int itemid = 0;
        // A new debugger list is created on every refresh, and _RefreshDebug adds one entry per
        // row before ShowList. _RefreshActivityItem indexes it by row, so this order must be kept.
        _InitDebug();
        switch (_curSelectTab)
        {
            case 0:
                _goTaskActivity.SetActiveEx(true);
                itemid = GLConfig.Inst.data.DailyTaskActivityItem;
                activityType = TaskActivityType.DayChallenge;
                break;
            case 1:
                _goTaskActivity.SetActiveEx(true);
                itemid = GLConfig.Inst.data.WeeklyTaskActivityItem;
                activityType = TaskActivityType.WeekChallenge;
                break;
            case 2:
                _goTaskActivity.SetActiveEx(true);
                activityType = TaskActivityType.AchievementChallenge;
                break;
        }
        var activityList = Singlenton<TaskManager>.Instance.GetActivityList(activityType);
        if (activityType == TaskActivityType.None)
        {

            _scrollActivity.gameObject.SetActiveEx(false);
            Text_Progress.text = "<size=60><color=#E7EB06>" + 0 + "</color></size>/" + 0;

        }
        else
        {
            var scrollRect = _scrollActivity.GetComponent<ScrollRect>();
            // The achievement tab takes its rows and progress from _displayAchieveActivity and
            // _achieveTotalVal, not from activityList.
            if (activityType == TaskActivityType.AchievementChallenge)
            {
                _scrollActivity.gameObject.SetActiveEx(true);
                _RefreshAchieveActivityData();
                Text_Progress.text = "<size=60><color=#E7EB06>" + (_achieveTotalVal);
                _RefreshActivityAchieveList();
                _RefreshDebug(_displayAchieveActivity.Count);
                _scrollActivity.ShowList(_displayAchieveActivity.Count,true);
                _txtActivityName.text = CommonUtils.GetLocalizeText("Task_Achievement_Title");
                Text_Desc.text = CommonUtils.GetLocalizeText("Task_Achievement_Title_1");
            }

            else if (activityList.Count == 0)
            {
                _scrollActivity.gameObject.SetActiveEx(false);
                Text_Progress.text = "<size=60><color=#E7EB06>" + 0 + "</color></size>/" + 0;
                DebugUtil.LogError($"{activityType}类型任务缺失");

            }
            else
            {
                _scrollActivity.gameObject.SetActiveEx(true);
                scrollRect = _scrollActivity.GetComponent<ScrollRect>();
                scrollRect.vertical = true;
                _RefreshDebug(activityList.Count);
                _scrollActivity.ShowList(activityList.Count,true);
                int curScore = Singlenton<TaskManager>.Instance.GetCurTaskActivity(activityType);
                string curScoreStr = "<size=60><color=#E7EB06>" + curScore + "</color></size>";
                // The last activity entry's Score is shown as the maximum. For example, current 40
                // and last Score 100 give "40/100", with 40 enlarged and colored.
                int maxScore = activityList[activityList.Count - 1].Score;
                // The panel title is set only when the activity item is in the item table.
                // Otherwise the title from before stays.
                DataItem itemCount = Singlenton<TableManager>.Instance.Tables.Item.GetOrDefault(itemid);
                if (itemCount != null)
                {
                    if (activityType == TaskActivityType.DayChallenge)
                    {
                        _txtActivityName.text = CommonUtils.GetLocalizeText("Task_activity_Daily");
                    }

                    if (activityType == TaskActivityType.WeekChallenge)
                    {
                        _txtActivityName.text = CommonUtils.GetLocalizeText("Task_activity_Weekly");
                    }
                }

                Text_Progress.text = curScoreStr+"/"+maxScore;

                Text_Desc.text = CommonUtils.GetLocalizeText("Task_Achievement_Title_0");
            }
        }
    }

    /// <summary>
    /// Fills one bar per reward stage between cumulative thresholds. With thresholds 30, 60 and 100
    /// and a current value of 45: bar 0 gets 45/30, which Unity clamps to full; bar 1 gets
    /// (45-30)/30 = 0.5; bar 2 stays 0 because 45 is below 60.
    /// </summary>
    private void _RefreshActivityFill(TaskActivityType taskActivityType)
    {

        var curVal = Singlenton<TaskManager>.Instance.GetCurTaskActivity(taskActivityType);
        List<int> height=new List<int>(){0,0,0};
        for (int i = 0; i < _imgFillList.Count; i++)
        {
            var itemCount = Singlenton<TaskManager>.Instance.GetTaskActivityRewardItem(taskActivityType, i);
            _items[i].SetInfo(itemCount.Id, itemCount.Count);
            height[i] = Singlenton<TaskManager>.Instance.GetMaxTaskActivity(taskActivityType, i);
            var perHeight = height[i];
            int curCount = curVal;
            if (i>0)
            {
               perHeight -= height[i-1];
                curCount = curVal- height[i - 1];
                if (curVal < height[i - 1])
                {
                    _imgFillList[i].fillAmount = 0;
                    continue;
                }
            }
            curCount= curCount<0?0: curCount;
            _imgFillList[i].fillAmount = (float)curCount / (float)perHeight;
           
        }

    }

    /// <summary>
    /// Fills one side-panel row. On tab 2 the row is a 五一庆典 task from _displayAchieveActivity and
    /// the method returns early. On tabs 0 and 1 the row is the activity stage at that index.
    /// </summary>
    private void _RefreshActivityItem(GameObject go, int index)
    {

        GameObject imgNoBg = CommonUtils.GetGameObject(go, "Image_NormalBg");
        GameObject goButtonClaim = CommonUtils.GetGameObject(go, "Button_Claim");
        GameObject imageClaim = CommonUtils.GetGameObject(go, "ImageClaim");
        GameObject goYellow = CommonUtils.GetGameObject(go, "Image_ClaimBg");
        GameObject imgIconNon= CommonUtils.GetGameObject(go, "ImageReward0/ImageRewardNon0");
        GameObject imgIconActive = CommonUtils.GetGameObject(go, "ImageReward0/GenericItem");
        TMP_Text txtDesc = CommonUtils.GetComponent<TMP_Text>(go, "TextActiveDesc");
        TMP_Text numText= CommonUtils.GetComponent<TMP_Text>(go, "Text_ActiveNum");
        TaskActivityType taskActivityType = TaskActivityType.None;
        Button btnClaim = CommonUtils.GetComponent<Button>(go, "Button_Claim");


        var goSRDebugger = CommonUtils.GetGameObject(go, "SRDebugger");


        int itemId = 0;
        switch (_curSelectTab)
        {
            case 0:
                taskActivityType = TaskActivityType.DayChallenge;
                itemId = GLConfig.Inst.data.DailyTaskActivityItem;
                txtDesc.text = CommonUtils.GetLocalizeText("Task_activity_Condition");
                imgIconNon.IsScaleShow(false);
                break;
            case 1:
                taskActivityType = TaskActivityType.WeekChallenge;
                itemId = GLConfig.Inst.data.WeeklyTaskActivityItem;
                txtDesc.text = CommonUtils.GetLocalizeText("Task_activity_Condition");
                imgIconNon.IsScaleShow(false);
                break;
            case 2:
                TaskInfo task = _displayAchieveActivity[index];
                uint progress, target;
                // Reads the task's progress and target. Reaching the target switches the row to
                // its claimable look, with the claim button, highlighted background and black
                // text.
                Singlenton<TaskManager>.Instance.SetTaskRequestCount(task, out progress, out target);
                imgNoBg.SetActiveEx(progress < target);
                goButtonClaim.SetActiveEx(progress >= target);
                imageClaim.SetActiveEx(task.Status == TaskState.Claimed);
                goYellow.SetActiveEx(progress >= target);
                RewardItem rewardItem = task.ItemList[0];
                if (progress < target)
                {
                    txtDesc.color = Color.white;
                    numText.color = Color.white;
                }
                else
                {
                    txtDesc.color = Color.black;
                    numText.color = Color.black;
                }
               
                txtDesc.text = CommonUtils.GetLocalizeText(task.Cfg.Describe, task.Cfg.CheckParam1, task.Cfg.CheckParam2, task.Cfg.CheckParam3);
                numText.text = task.Cfg.CheckParam1.ToString();
                GenericItem genItem;
                if (!_items.TryGetValue(go.GetInstanceID(), out genItem))
                {
                    genItem= new GenericItem(imgIconActive);
                    _items.Add(go.GetInstanceID(), genItem);
                }
                // Shows the first reward in the task's item list. Tapping the icon opens item info
                // for that reward ID.
                genItem.SetInfo(rewardItem.Data, rewardItem.Count,()=>GenericItemEx.OpenItemInfoNew(genItem, rewardItem.ID));
                BindButton(btnClaim, () =>
                {

                    // Claims by task ID. The list redraws when the TaskManager raises
                    // SdTaskUpdateEnd.
                    Singlenton<TaskManager>.Instance.ClaimTaskReward(task.TaskID);




                });
                _srDebuggers[index].SetDebug(goSRDebugger, task.TaskID);
                _srDebuggers[index].IsShowID = DisplayIDForCeHua.IsDisplayID;
                return;
        }

        var itemCount = Singlenton<TaskManager>.Instance.GetTaskActivityRewardItem(taskActivityType, index);
        var curVal = Singlenton<TaskManager>.Instance.GetCurTaskActivity(taskActivityType);
        var maxVal = Singlenton<TaskManager>.Instance.GetMaxTaskActivity(taskActivityType, index);
        // For daily and weekly stages, a row counts as reached once the current activity equals or
        // exceeds that stage's maximum value. The claim button and claimed image then both show.
        imgNoBg.SetActiveEx(curVal < maxVal);
        goYellow.SetActiveEx(curVal >= maxVal);
        goButtonClaim.SetActiveEx(curVal >= maxVal);
        imageClaim.SetActiveEx( curVal >= maxVal);
        if (curVal < maxVal)
        {
            txtDesc.color = Color.white;
            numText.color = Color.white;
        }
        else
        {
            txtDesc.color = Color.black;
            numText.color = Color.black;
        }

        GenericItem item = null;
        if (!_items.TryGetValue(go.GetInstanceID(), out item))
        {
            item = new GenericItem(imgIconActive);
            _items.Add(go.GetInstanceID(), item);
            // The count text color is set only when the wrapper is first created, so recycled rows
            // keep it.
            item.TextCount.color = new Color(0.90234375f,0.91796875f,0.0234375f);

        }
        item.SetInfo(itemCount.Id, itemCount.Count, () => GenericItemEx.OpenItemInfoNew(item,itemCount.Id) );
        numText.text =  maxVal.ToString();
        _srDebuggers[index].SetDebug(goSRDebugger, Singlenton<TaskManager>.Instance.GetActivityID(taskActivityType, index));
        _srDebuggers[index].IsShowID = DisplayIDForCeHua.IsDisplayID;
    }

    private void _OnAchieveActivityToggleClick(bool isOn)
    {
        if (isOn)
        {
        }
    }

    #endregion

    #region service

    /// <summary>
    /// Rebuilds _displayTaskInfos from _curTaskMap. On the achievement tab, the selected tag
    /// filters by subtype, and a None tag keeps all remaining subtypes.
    /// </summary>
    private void _RefreshDisplayData()
    {
        // Invalid tasks are dropped. On the achievement tab, tasks with subtype None or 五一庆典
        // are also dropped. 五一庆典 tasks appear only in the side panel.
        List<TaskInfo> curDisplayTaskInfos = new List<TaskInfo>();
        List<TaskInfo> allTaskInfos = _curTaskMap.List;
        for (int i = 0; i < allTaskInfos.Count; i++)
        {

            if (allTaskInfos[i].Status == TaskState.InValid)
            {
                continue;
            }
            if (_curSelectTab == 2)
            {
                TaskSubType curSubType = allTaskInfos[i].Cfg.SubType;
                if (curSubType == TaskSubType.None||curSubType== TaskSubType.五一庆典)
                    continue;
                var curSelect = GLConfig.Inst.Task.DisplayInMissonAchievementTabs[_curSelectSubTypeIndex];
                if (curSelect == TaskSubType.None)
                {
                    curDisplayTaskInfos.Add(allTaskInfos[i]);
                }
                else
                {
                    if (curSubType == curSelect)
                    {
                        curDisplayTaskInfos.Add(allTaskInfos[i]);
                    }
                }

            }
            else
                curDisplayTaskInfos.Add(allTaskInfos[i]);
        }
        // Orders Available tasks first, then Uncompleted, then every other state, each group by
        // ascending TaskID. For example, Claimed 5, Uncompleted 2, Available 9 and Available 1 end
        // up as 1, 9, 2, 5.
        curDisplayTaskInfos.Sort((TaskInfo a, TaskInfo b) => {
            if (a.Status == TaskState.Available)
            {
                if (b.Status == TaskState.Available)
                    return a.TaskID.CompareTo(b.TaskID);
                else
                    return -1;
            }
            else if (b.Status == TaskState.Available)
            {
                return 1;
            }
            else if (a.Status == TaskState.Uncompleted)
            {
                if (b.Status == TaskState.Uncompleted)
                    return a.TaskID.CompareTo(b.TaskID);
                else
                    return -1;
            }
            else if (b.Status == TaskState.Uncompleted)
            {
                return 1;
            }
            else
                return a.TaskID.CompareTo(b.TaskID);
        });
        _displayTaskInfos = curDisplayTaskInfos;
    }
    /// <summary>
    /// 成就活动
    /// </summary>
    private void _RefreshActivityAchieveList()
    {
        // Keeps only 五一庆典 tasks and moves claimed ones after the rest, keeping source order within
        // each group. For example, A claimed, B open, C claimed becomes B, A, C.
        var list = Singlenton<TaskManager>.Instance.GetActivityAchieveList();
        _displayAchieveActivity.Clear();
        List<TaskInfo> lis = new List<TaskInfo>();
        foreach (TaskInfo taskInfo in list)
        {
            if (taskInfo.Cfg.SubType != TaskSubType.五一庆典)
                continue;
            if (taskInfo.Status == TaskState.Claimed)
            {
                lis.Add(taskInfo);
            }
            else
            {
                _displayAchieveActivity.Add(taskInfo);
            }
        }
        _displayAchieveActivity.AddRange(lis);
    }

    private void _RefreshAchieveActivityData()
    {
        // Reads the FunctionType.Achievement map, not AchievementTask, and uses the progress of
        // its first 五一庆典 task as the panel total. With no such task the total stays 0.
        var achieveList = Singlenton<TaskManager>.Instance.GetTaskMap(FunctionType.Achievement).List;
        _achieveTotalVal = 0;
        List<TaskInfo> workTotalList = new List<TaskInfo>();
        for (int i = 0; i < achieveList.Count; i++)
        {
            if (achieveList[i].Cfg.SubType == TaskSubType.五一庆典)
                 workTotalList.Add(achieveList[i]);
        }
        if (workTotalList.Count > 0)
        {
            uint curVal, maxVal;
            Singlenton<TaskManager>.Instance.SetTaskRequestCount(workTotalList[0], out curVal, out maxVal);
            _achieveTotalVal = (int)curVal;
        } 
    }
    #region UI事件
    private void _OnToggleStateChange(bool state)
    {
        _OnToggleIsOnChange();
    }
    /// <summary>
    /// Refreshes each tab whose toggle is on. With the toggle group this is normally just the
    /// selected one.
    /// </summary>
    private void _OnToggleIsOnChange()
    {
        for (int i = 0; i < _tabList.Count; i++)
        {
            Toggle toggle = _tabList[i];
            if (toggle.isOn)
            {
                _RefreshPage(i);
            }
        }
    }

    private async void _OnClickBack()
    {
        CloseWindow();
    }
    private async void _OnClickHome()
    {
        CommonUtils.HomeToMain();
    }
    /// <summary>
    /// Checks again that something is claimable before claiming all. The achievement tab also
    /// passes FunctionType.Achievement to the claim call.
    /// </summary>
    private void _OnClickGetAll()
    {
        var taskManager = Singlenton<TaskManager>.Instance;
        FunctionType type = _curTaskMap.Key;
        bool ok = taskManager.CheckCanGetAll(type);
        if (ok)
        {
            if (type == FunctionType.AchievementTask)
                taskManager.ClaimTaskTypeRewards(type, FunctionType.Achievement);
            else
                taskManager.ClaimTaskTypeRewards(type);
        }
    }
    /// <summary>
    /// Rebuilds the display data from the current map before redrawing, so the lists show the
    /// updated task states.
    /// </summary>
    private void _OnTaskUpdateEnd()
    {
        _RefreshDisplayData();
        _Refresh();
    }
    private void _OnOpResultError()
    {
        Singlenton<EventManager<EventManager.EventName>>.Instance.Send(EventManager.EventName.TaskMap_Item_Open);
    }
    private void _OnClickActivityItem(Toggle toggle)
    {
        toggle.isOn = true;
        _scrollAchievement.ShowList(GetCountFunc(),true);

    }

    #endregion
    #endregion

    private List<SRDebugger> _srDebuggers;
    private void _InitDebug()
    {
        _srDebuggers = new List<SRDebugger>();
    }
    /// <summary>
    /// Adds one debugger per row about to be shown, so that _RefreshActivityItem can index
    /// _srDebuggers by row. Does nothing if _InitDebug has not run.
    /// </summary>
    private void _RefreshDebug(int count)
    {
        if (_srDebuggers == null) return;
        for (int i = 0; i < count; i++)
        {
            _srDebuggers.Add(new SRDebugger());
        }
    }
}
