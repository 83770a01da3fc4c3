/*
 * Pre-battle window that shows one team at a time and lets the player page through teams, open
 * team editing, and start the level passed in as show data. OnInit binds the fields and buttons.
 * On show or reload, the level ID is stored, InitTeamInfo resolves the current team index, and
 * Refresh updates the fight button, labels and an asynchronously loaded preview texture.
 * _currTeamIndex indexes the team list held by TeamEditManager, and a non-empty shown team is
 * written back as its selected team. The TeamEditFinished signal reruns init and refresh.
 */
using UnityEngine;
using Framework;
using PhxhSDK;
using UnityEngine.UI;
using TMPro;
using Gameplay.Level;
using Gameplay;
using Cysharp.Threading.Tasks;
using Framework.UI;
using WhaleGameCore;


#region Template

public partial class UI_BeforeFightController : UIWindow
{
	#region Property
	
	//顶部
	public Button Button_Back;
	public TMP_Text Text_Back;
	public Button Button_Home;
	public Image Image_TeamName;
	public Button Button_Arrow;
	public Button Button_Setting;
	public TMP_Text Text_Setting;
	public TMP_Text Text_TeamName;
	
	public Button Button_Right;
	public Button Button_Left;
	
	//扫荡
	public Image Image_SweepBar;
	public Button Button_Plus;
	public Button Button_Minus;
	public TMP_Text Text_SweepNum;
	public Button Button_FightStart;
	public Image Image_MaterialBar;
	public TMP_Text Text_MaterialNum01;
	public TMP_Text Text_MaterialNum02;
	public Image Image_MaterialArrow;
	public TMP_Text Text_FightStart;
	public Button Button_SweepOn;
	public Button Button_SweepOff;
	#endregion

	
    protected override void OnInit()
    {
        // Must run first so that BindEvent receives the looked-up buttons.
        UI_BeforeFightBinder.GetComponents(this);
        BindProperty();
        BindEvent();
		RegisterSignal();
        Init();
    }


	#endregion
	#region Property Info
	/// <summary>
	/// -1 means no index chosen yet; InitTeamInfo then starts from the manager's selected team and
	/// derives its index.
	/// </summary>
	private int _currTeamIndex = -1;
    private int _currLevelID;
    private Team _currTeam;
    /// <summary>
    /// Highest valid team index, Count - 1; with an empty list it is -1.
    /// </summary>
    private int _teamIndexMax;
    /// <summary>
    /// False when no team could be resolved; Refresh then does nothing.
    /// </summary>
    private bool HasTeam => _currTeam != null;

    private RawImage _rawImage;

    #endregion
    #region Life Cycle
    private void Init()
    {

    }
    private void BindProperty()
    {
        _rawImage = GetComponent<RawImage>("Scene_bg");
    }
    private void BindEvent()
    {
        BindButton(Button_Back, OnClickBack, true);
        BindButton(Button_Home, OnClickHome, true);
        BindButton(Button_FightStart, OnClickFight,true);
        BindButton(Button_Right, OnClickRight, true);
        BindButton(Button_Left, OnClickLeft, true);
        BindButton(Button_Setting, OnClickGoToTeamEdit, true);
    }
    private void RegisterSignal()
    {
        Singlenton<EventManager>.Instance.Register(EventManager.EventName.TeamEditFinished, OnTeamEditFinished);
    }
    private void UnRegisterSignal()
    {
        Singlenton<EventManager>.Instance.Unregister(EventManager.EventName.TeamEditFinished, OnTeamEditFinished);
    }
   



    private void InitTeamInfo()
    {

        var teamList = Singlenton<TeamEditManager>.Instance.TeamList;
        _teamIndexMax = teamList.Count - 1;
        // Once an index is set, later calls reload the team at this window's own index instead of
        // the manager's selection. For example, after paging to index 2, an edit refresh reloads
        // teamList[2].
        _currTeam = _currTeamIndex == -1 ? Singlenton<TeamEditManager>.Instance.GetSelectTeam() : teamList[_currTeamIndex];
        if (_currTeam == null)
        {
            DebugUtil.LogError("当前没有任何编队!");
            return;
        }

        _currTeamIndex = teamList.IndexOf(_currTeam);
    }
    private void Refresh()
    {
        if(HasTeam)
        {
            var teamList = Singlenton<TeamEditManager>.Instance.TeamList;
            // The team is read from the list again by index, so a replaced Team object is picked
            // up.
            var team = teamList[_currTeamIndex];
            _currTeam = team;
            // An empty team greys the fight button and leaves the manager's selection unchanged. A
            // non-empty team becomes the selected team.
            if (team.IsMemberEmpty())
            {
                var image = Button_FightStart.GetComponent<Image>();
                if (image)
                {
                    CommonUtils.SetImageGray(image, true);
                }
            }
            else
            {
                var image = Button_FightStart.GetComponent<Image>();
                if (image)
                {
                    CommonUtils.SetImageGray(image, false);
                }
                //切换前设置当前套
                Singlenton<TeamEditManager>.Instance.SetSelectTeam(_currTeamIndex);
            }

            RefreshInfo();
            RefreshScene();
        }
    }
    /// <summary>
    /// 刷新ui label等
    /// </summary>
    private void RefreshInfo()
    {
        Text_TeamName.text = _currTeam.Name;
        // Disables the arrows at the ends. With 3 teams (max 2), index 0 disables Left and index 2
        // disables Right.
        Button_Left.interactable = _currTeamIndex > 0;
        Button_Right.interactable = _currTeamIndex < _teamIndexMax;
    }

    /// <summary>
    /// 刷新场景：生成scenenode展示队伍
    /// </summary>
    private async void RefreshScene()
    {
        // Hidden while loading so the previous team's texture is not shown for the new team.
        _rawImage.enabled = false;

        // The await is followed by an IsCreated check, so UI is touched only if the window still
        // exists after loading.
        await Singlenton<TeamEditManager>.Instance.LoadTeamPreviewNode(_currTeamIndex, UINameConst.UI_BeforeFight);
        //加载完后打开面板

        if (IsCreated())
        {
            _rawImage.enabled = true;
            TeamPreviewNode previewNode = Singlenton<TeamEditManager>.Instance.TeamPreviewNode;
            _rawImage.texture = previewNode.RTexture;
        }
    }
    #endregion

    #region Events

    /// <summary>
    /// 点击返回键
    /// </summary>
    private void OnClickBack()
    {
        CloseWindow(UIWindowCloseType.Normal, 0, true);
    }

    /// <summary>
    /// 点击主页按钮
    /// </summary>
    private void OnClickHome()
    {
        // Forces the preview node to be released before closing every normal window except the
        // main panel.
        Singlenton<TeamEditManager>.Instance.CompulsoryReleasePreviewNode();
        Singlenton<UIManager>.Instance.CloseAllNormalExcept(UINameConst.UI_MainPanel);
    }
    
    private async void OnClickFight()
    {
        //人数为0时进入关卡需要弹出提示
        var teamList = Singlenton<TeamEditManager>.Instance.TeamList;
        var team = teamList[_currTeamIndex];
        // A greyed button still receives clicks; an empty team simply returns here.
        if (team.IsMemberEmpty()) return;

        // Closes level select and its scene first; this window closes itself in
        // OnEnterLevelFinished once level entry completes.
        await CommonUtils.CloseUIWithScene(UINameConst.UI_LevelSelect);
        Singlenton<LevelManager>.Instance.TryEnterLevel(_currLevelID,OnEnterLevelFinished);
    }
    
    /// <summary>
    /// 点击右部按钮
    /// </summary>
    private void OnClickRight()
    {
        // No bounds check here; it relies on RefreshInfo disabling the arrow at each end.
        _currTeamIndex++;
        Refresh();
    }
    
    /// <summary>
    /// 点击左部按钮
    /// </summary>
    void OnClickLeft()
    {
        _currTeamIndex--;
        Refresh();
    }

    private void OnClickGoToTeamEdit()
    {
        var teamList = Singlenton<TeamEditManager>.Instance.TeamList;
        // The current Team object is passed as the edit window's data.
        var teamInfo = teamList[_currTeamIndex];
        Singlenton<UIManager>.Instance
                                .CreateAndOpenWindow(UINameConst.UITeamInfo,teamInfo,
                                                        UIManager.ECanvasRoot.Middle);
    }

    private void OnEnterLevelFinished()
    {
        CloseWindow(UIWindowCloseType.Normal, 0, true);
    }

   
    private void OnTeamEditFinished()
    {
        // Editing may change the list, so the maximum index and the team are recomputed before
        // refreshing.
        InitTeamInfo();
        Refresh();
    }
    #endregion

    #region Window Life Cycle
    protected override void OnShowWindow(object data = null)
    {
        RegisterSignal();
        OnReloadWindow(data);
    }
    protected override void OnReloadWindow(object data = null)
    {
        if(data != null)
        {
            // data must be a boxed int level ID; null data keeps the previous level and team and
            // skips the refresh.
            _currLevelID = (int)data;
            InitTeamInfo();
            Refresh();
        }
    }
    protected override void OnHideWindow()
    {
       // The signal is registered on every show and removed on every hide.
       UnRegisterSignal();
    }

    private void OnDestroy()
    {
        // Releases the preview node registered under this window's name; the null-conditional
        // skips the call when Instance is null.
        Singlenton<TeamEditManager>.Instance?.ReleaseTeamPreviewNode(UINameConst.UI_BeforeFight);
    }

    #endregion
}
