/*
 * The PVP defence-team screen: it shows a preview render of the defend team and lets the player
 * edit the team, start defence preparation, return to the PVP main window or go home. OnInit binds
 * the team buttons, preloads job icons, registers for team-change and window open/close events,
 * and shows the current team; OnRelease undoes the preloads and registrations.
 * UI_PVPMainController.IsEnteringDefense blocks the close, start and home handlers once Start has
 * begun. When the team-info window opens and closes, the team panel slides out and back through
 * IsCover.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Gameplay;
using Gameplay.Common;
using Gameplay.TeamEdit;
using RenterelSDK;
using Framework;
using cfg;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Gameplay.TestColocated;
using Gameplay.Net;

public class UI_TeamSelectController : UIWindow
{
    public Image Image_Cover;
    public Image Image_01;
    public Image Image_Document;
    public Image Image_Rect;
    public Image Image_TeamLogo;
    public RawImage RawImage_Scene;
    public Image Image_Cover2;
    public GameObject Button_Back;
    public Button Button_back;
    public TMPro.TMP_Text Text_Back;
    public Button Button_Home;
    public Button Button_Skill01;
    public Button Button_Skill02;
    public Button Button_Skill03;
    public Button Button_Start;
    public Image Image_physicalBG;
    public Image Image_Physical;
    public TMPro.TMP_Text Text_PhysicalNum;
    public TMPro.TMP_Text Text_StartSweep;
    public Button Button_Normal;
    public Button Button_Legion;
    public Image Image_TopBlackBar;
    public Image Image_BottomBlackBar;

    private GameObject _goLeft;
    private GameObject _goRight;
    private Transform _teamRoot;
    private List<Button> _btnTeams;
    private List<Button> _btnTeamEdits;
    private List<string> preLoadPath;
    /// <summary>
    /// False until the first OnShow, so the preview that OnInit already loaded is not refreshed
    /// again on that first show.
    /// </summary>
    private bool isInit = false;

    private VehicleSound _vehicleSound;

    /// <summary>
    /// Format path; {0} is filled with the configured PVP team icon name.
    /// </summary>
    const string teamMarkPath = "Assets/Art_Out/UI/Texture/Icon/TeamMark/{0}.png";
    #region 自动绑定

    /// <summary>
    /// Each path is relative to the window root, so moving or renaming a node in the prefab means
    /// changing the matching path here.
    /// </summary>
    protected override void AutoBindField()
    {

        Image_Cover = GetComponent<Image>("ImageBG/Image_Cover");
        Image_01 = GetComponent<Image>("ImageBG/Line/Image_01");
        Image_Document = GetComponent<Image>("ImageBG/Image_Document");
        Image_Rect = GetComponent<Image>("ImageBG/Image_Rect");
        Image_TeamLogo = GetComponent<Image>("ImageBG/Image_TeamLogo");
        RawImage_Scene = GetComponent<RawImage>("ImageBG/RawImage_Scene");
        Image_Cover2 = GetComponent<Image>("ImageBG/Image_Cover2");
        Button_back = GetComponent<Button>("Button_Back/Pivot/Button_back");
        // Button_Back is the container GameObject, hidden as a whole by ForceHide and IsCover;
        // Button_back is the button inside it.
        Button_Back = FindObj("Button_Back");
        Text_Back = GetComponent<TMPro.TMP_Text>("Button_Back/Pivot/Button_back/Text_Back");
        Button_Home = GetComponent<Button>("Button_Back/Pivot/Button_Home");
        Button_Skill01 = GetComponent<Button>("UI_LiuHaiRight/SkillAndFight/CommandSkills/Button_Skill01");
        Button_Skill02 = GetComponent<Button>("UI_LiuHaiRight/SkillAndFight/CommandSkills/Button_Skill02");
        Button_Skill03 = GetComponent<Button>("UI_LiuHaiRight/SkillAndFight/CommandSkills/Button_Skill03");
        Button_Start = GetComponent<Button>("UI_LiuHaiRight/SkillAndFight/Button_Start");
        Image_physicalBG = GetComponent<Image>("UI_LiuHaiRight/SkillAndFight/Button_Start/Image_physicalBG");
        Image_Physical = GetComponent<Image>("UI_LiuHaiRight/SkillAndFight/Button_Start/Image_physicalBG/Image_Physical");
        Text_PhysicalNum = GetComponent<TMPro.TMP_Text>("UI_LiuHaiRight/SkillAndFight/Button_Start/Image_physicalBG/Text_PhysicalNum");
        Text_StartSweep = GetComponent<TMPro.TMP_Text>("UI_LiuHaiRight/SkillAndFight/Button_Start/Text_StartSweep");
        Button_Normal = GetComponent<Button>("UI_LiuHaiRight/Button_Normal");
        Button_Legion = GetComponent<Button>("UI_LiuHaiRight/Button_Legion");
        Image_TopBlackBar = GetComponent<Image>("Image_TopBlackBar");
        Image_BottomBlackBar = GetComponent<Image>("Image_BottomBlackBar");
    }
    #endregion
    public static async UniTask<UIWindow> Open()
    {
        UIWindow win = await UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_TeamSelect, null);
        return win;
    }

    protected override void OnInit()
    {
        _goLeft = FindObj("UI_LiuHaiLeft");
        _goRight = FindObj("UI_LiuHaiRight");
        _btnTeams = new List<Button>();
        _btnTeamEdits = new List<Button>();

        var goRoot = FindObj("UI_LiuHaiLeft/Teams");

        _teamRoot = goRoot.transform;

        // There is one entry per child of Teams, in child order; each child must carry a Button
        // with ImageTeamName/ButtonEdit and ImageTeamName/TextName beneath it.
        for (int i = 0; i < goRoot.transform.childCount; ++i)
        {
            var btnTeam = goRoot.transform.GetChild(i).GetComponent<Button>();
            var btnTeamEdit = btnTeam.gameObject.GetComponent<Button>("ImageTeamName/ButtonEdit");
            var textName = btnTeam.gameObject.GetComponent<TMPro.TMP_Text>("ImageTeamName/TextName");

            // Every team label gets the same localized text.
            textName.text = CommonUtils.GetLocalizeText("PVP_defentteam");
            
            // i is passed as the bound argument, giving each edit button its own index.
            BindButton(btnTeamEdit, (index) => _OnClickEditTeam(index), i);
            _btnTeams.Add(btnTeam);
            _btnTeamEdits.Add(btnTeamEdit);
        }
        LoadTeamMark();
        BindButton(Button_back, () => _OnClickClose());
        BindButton(Button_Start, () => _OnClickStart());
        BindButton(Button_Home, () => _OnClickHome());

       

        // The shared team-edit vehicle sound, played in PVP defend mode and closed in OnRelease.
        _vehicleSound = VehicleSound.TeamEditVehicleSound;
        PreLoadIcons();
        // Each registration here has a matching Unregister in OnRelease, so any new registration
        // needs a removal there too.
        EventManager.Instance.Register(Framework.EventManager.EventName.TeamModified, RefreshModel);
        EventManager.Instance.Register<string>(EventManager.EventName.UIWindowOpen, _OnTeamInfoOpen);
        EventManager.Instance.Register<string>(EventManager.EventName.UIWindowClose, _OnTeamInfoClose);
        // Loads the first preview and may start the vehicle sound before the window is shown.
        _OnSelectTeam();
    }
    async void LoadTeamMark()
    {
        // Any exception from the config read or the load is logged, and the existing logo is kept.
        try
        {
            string teammark = GLConfig.Inst.data.PvpTeamIcon;
            string path = string.Format(teamMarkPath, teammark);

            if (!string.IsNullOrEmpty(path))
            {
                var sp = await this.LoadAssetAsync<Sprite>(path);
                // A null sprite leaves the current logo in place.
                if (sp != null)
                    Image_TeamLogo.sprite = sp;
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex);
        }
    }
    protected override async void OnShow(object data)
    {
        // Input is blocked for 0.2 s while the window opens; after that UIWindowOpened is sent and
        // input is enabled again.
        GraphicRaycasterManager.IsEnableGraphicRaycaster = false;
        if (isInit)
        {
            // Only later shows refresh here; the first preview comes from _OnSelectTeam in OnInit.
            RefreshModel();
        }
        isInit = true;
        await UniTask.WaitForSeconds(0.2f);
        EventManager.Instance.Send<string>(EventManager.EventName.UIWindowOpened, WindowName);
        if(GraphicRaycasterManager!=null)
        GraphicRaycasterManager.IsEnableGraphicRaycaster = true;
    }
    protected override void OnRelease()
    {
        // preLoadPath is filled by PreLoadIcons in OnInit, and every path preloaded there is
        // unloaded here.
        foreach (var path in preLoadPath)
        {
            AssetManager.Instance.Unload(path);
        }
        isInit = false;
        // Releases the preview node under this window's name, the same key RefreshModel loads it
        // with.
        TeamEditManager.Instance.ReleaseTeamPreviewNode(UINameConst.UI_TeamSelect);

        EventManager.Instance.Unregister(Framework.EventManager.EventName.TeamModified, RefreshModel);
        EventManager.Instance.Unregister<string>(EventManager.EventName.UIWindowOpen, _OnTeamInfoOpen);
        EventManager.Instance.Unregister<string>(EventManager.EventName.UIWindowClose, _OnTeamInfoClose);

        _vehicleSound.CloseVehicleSound();
    }

    void PreLoadIcons()
    {
        preLoadPath = new List<string>();

        // Walks every ProvideJob value; a job with no icon or name-icon path falls back to the
        // Command art.
        foreach (cfg.CharacterCfg.ProvideJob job in System.Enum.GetValues(typeof(cfg.CharacterCfg.ProvideJob)))
        {
            string path = TeamEditManager.GetIconPath(job);
            string iconpath = TeamEditManager.GetProNameIconPath(job);
            path = string.IsNullOrEmpty(path) ? string.Format("Assets/Art_Out/UI/Texture/Icon/Job/Icon_{0}_01.png", "Command") : path;
            iconpath = string.IsNullOrEmpty(iconpath) ? string.Format("Assets/Art_Out/UI/Texture/Icon/UI_LegionTeam/UI_font_{0}.png","Command") : iconpath;

            // Jobs that share a path, such as several falling back to Command, are preloaded and
            // recorded once, so OnRelease unloads each path once.
            if (!preLoadPath.Contains(path))
            {
                // Forget starts the preload without awaiting it, so OnInit carries on before the
                // sprites arrive.
                AssetManager.Instance.PostPreload<Sprite>(path).Forget();
                preLoadPath.Add(path);
            }
            if(!preLoadPath.Contains(iconpath))
            {
                AssetManager.Instance.PostPreload<Sprite>(iconpath).Forget();
                preLoadPath.Add(iconpath);
            }
        }
    }

    async void RefreshModel()
    {
        // The scene image is hidden while loading and shown again only once a preview node exists;
        // if there is none, it stays hidden.
        RawImage_Scene.gameObject.IsScaleShow(false);

        Team teamNew = TeamEditManager.Instance.PvpDefendTeam;
        // With no defend team, the last loaded preview node, if any, is shown.
        if (teamNew != null)
            await TeamEditManager.Instance.LoadTeamPreviewNode(teamNew.TeamIndex, UINameConst.UI_TeamSelect);
        var teamPreNode = TeamEditManager.Instance.TeamPreviewNode;

        if (teamPreNode == null)
            return;

        RawImage_Scene.texture = teamPreNode.RTexture;
        RawImage_Scene.gameObject.IsScaleShow(true);
    }
    async void _OnClickClose()
    {
        // Close, Start and Home all return early once Start has set this flag.
        if(UI_PVPMainController.IsEnteringDefense)
            return;
        // A non-zero commander returns to the PVP main window, opening it if it was not yet
        // created; a zero commander closes the PVP main window as well as this one.
        uint commanderID = Singlenton<Actor>.Instance.Pvp.CommanderID;

        //如果已经设置指挥官
        if (commanderID != 0)
        {
            UI_PVPMainController.IsShowLowTip = true;
            //检查界面是否已创建
            if (!UIManager.Instance.CheckWindowCreated(UINameConst.UI_PVPMain))
                await UI_PVPMainController.Open();
            else
            {
                //重新显示
                var pvpMainWin = UIManager.Instance.GetLoadedWindowByPath(UINameConst.UI_PVPMain);
                pvpMainWin?.ShowWindow();
            }
            CloseWindow(true);
        }
        else
        {
            UIManager.Instance.CloseWindow(UINameConst.UI_PVPMain, true);
            CloseWindow(true);
        }
        
    }

    void _OnClickStart()
    {
        if(UI_PVPMainController.IsEnteringDefense)
            return;
        // Without a commander in the defend team, an error tip is shown and nothing starts.
        if (TeamEditManager.Instance.PvpDefendTeam.Commander == 0)
        {
            var str = CommonUtils.GetLocalizeText("pvp_defend_limit");
            UITipsManager.ShowTips(str, EShowTipType.Error);
            return;
        }
        // The flag is set before preparation begins, so repeated clicks during the transition do
        // nothing; this class never clears it.
        UI_PVPMainController.IsEnteringDefense = true;
        PrepareTeamManager.Instance.InitUnitInfos();
        PVPManager.Instance.EnterDefendPrepare();
    }

    async void _OnClickHome()
    {
        if (UI_PVPMainController.IsEnteringDefense)
            return;
        // The team-edit camera is restored before going to the main screen.
        TeamEditManager.Instance.RestoreCamera();
        CommonUtils.HomeToMain();
    }
    async void _OnClickEditTeam(int index)
    {
        await UI_TeamInfoController.Open(TeamMode.PVPDefend, E_UIOriginator.None);
    }

    void _OnSelectTeam()
    {
        Team teamNew = TeamEditManager.Instance.PvpDefendTeam;

        RefreshModel();
        // The vehicle sound starts only when the defend team contains a vehicle.
        if (teamNew.IsContainsVehicle())
        {
            _vehicleSound.PlayVehicleSound(TeamMode.PVPDefend);
        }
    }

    /// <summary>
    /// Set when any other window closes and cleared when team info closes; it decides whether
    /// opening team info slides the panel out or hides it at once.
    /// </summary>
    bool isOtherUIBack = false;
    void _OnTeamInfoOpen(string windowName)
    {
        if (windowName == UINameConst.UITeamInfo)
        {
            // Example: if another window closed (isOtherUIBack true) and then team info opens, the
            // panel is hidden at once with no slide.
            if (!isOtherUIBack)
            {
                IsCover = true;
            }
            else
            {
                ForceHide();
            }
        }
    }
    void _OnTeamInfoClose(string windowName)
    {
        if (windowName == UINameConst.UITeamInfo)
        {
            isOtherUIBack = false;
            IsCover = false;
            // Unlike _OnSelectTeam, this plays the sound without checking for a vehicle.
            _vehicleSound.PlayVehicleSound(TeamMode.PVPDefend);
        }
        else
        {
            isOtherUIBack = true;
        }
    }

    /// <summary>
    /// Hides the team list, Start and the back group immediately, without the IsCover tween; only
    /// IsCover = false shows them again.
    /// </summary>
    void ForceHide()
    {
        _teamRoot.gameObject.SetActive(false);
        Button_Start.gameObject.SetActiveEx(false);
        Button_Back.SetActiveEx(false);
    }

    /// <summary>
    /// Write-only. true tweens the team panel's pivot x to 1 and its local x to -100 over 0.3 s,
    /// deactivating the panel when the pivot tween ends, and hides Start and back. false
    /// reactivates the panel first so the reverse tween is visible, then shows the buttons.
    /// </summary>
    public bool IsCover
    {
        set
        {
            RectTransform trans = _teamRoot.GetComponent<RectTransform>();


            if (value)
            {
                trans.DOPivotX(1f, 0.3f).OnComplete(() =>
                {
                    // Deactivation waits for the tween so the slide finishes on screen.
                    trans.gameObject.SetActive(false);
                });
                trans.DOLocalMoveX(-100f, 0.3f);
                Button_Start.gameObject.SetActiveEx(false);
                Button_Back.SetActiveEx(false);
            }
            else
            {
                trans.gameObject.SetActive(true);
                trans.DOPivotX(0f, 0.3f);
                trans.DOLocalMoveX(0, 0.3f);
                Button_Start.gameObject.SetActiveEx(trans);
                Button_Back.SetActiveEx(true);
            }
        }
    }
}
