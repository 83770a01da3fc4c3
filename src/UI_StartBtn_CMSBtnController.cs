/*
 * Drives the battle HUD: the start button, then three commander skill slots. OnInit subscribes
 * OnStartChange to the warning and battle-start events, which slides the start panel in while the
 * fight list has units, and forwards skill ready, cell and release events to the team's
 * CommonSkillMgr. OnClickStart runs the transition, begins the battle and swaps the panel for the
 * skill nodes, which OnUpdate ticks only while the level is in battle. OnPointUp ends a drag with
 * a release event flagged as cancelled when the pointer is on the cancel zone; OnRelease destroys
 * the nodes and drops OnInit's subscriptions.
 */
using System;
using System.Collections.Generic;
using cfg.ActorCfg;
using cfg.BattleCfg;
using cfg.DialogueCfg;
using cfg.SkillCfg;
using Cysharp.Threading.Tasks;
using Framework;
using DG.Tweening;
using Gameplay;
using Gameplay.Area;
using Gameplay.Audio;
using Gameplay.Battle;
using Gameplay.Battle.Characters;
using Gameplay.Battle.Characters.Humans;
using Gameplay.Common;
using Gameplay.Guide;
using Gameplay.Infinity;
using Gameplay.Level;
using Gameplay.Section;
using Gameplay.Skill;
using RenterelSDK;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Component = UnityEngine.Component;


public class UI_StartBtn_CMSBtnController : UIWindow
{
    public static readonly float PROGRESS_FULL = 0.865f;

    public Image Image_UI_Start_BG;
    public Button Button_StartBtn;
    public TMP_Text Text_Star;
    public TMP_Text Text_Units;
    public TMP_Text Text_UnitsCount;
    public Image Image_CMSkillNormal0;
    public Image Image_SkillProgress0;
    public Button Button_CMSkillPress0;
    public Image Image_CMSkillReady0;
    public Image Image_CMSkillNormal1;
    public Image Image_SkillProgress1;
    public Button Button_CMSkill_Press1;
    public Image Image_CMSkillReady1;
    public Button Button_CMSkillPress2;
    public Image Image_CMSkillReady2;
    public Image Image_CMSkillNormal2;
    public Image Image_SkillProgress2;
    public Button Button_CMSkillMainPress;
    public Image Image_CMSkillPoint0;
    public Image Image_CMSkillPoint1;
    public Image Image_CMSkillPoint2;
    public Button Button_CMSkillMainNormal;
    public Image Image_CMSkillPointNormal0;
    public Image Image_CMSkillPointNormal1;
    public Image Image_CMSkillPointNormal2;
    public Image Image_CMSkillReadyMain;
    public GameObject GoCancelSkill;

    private Transform StartPartTrans;
    
    private List<Image> _skillProgress = new List<Image>();

    /// <summary>
    /// One skill id per slot; an id of 0 or below marks an empty slot whose node stays hidden and
    /// is skipped in updates. Slots 0 to 2 are read, so it needs at least three entries.
    /// </summary>
    private int[] _skillIDs;
    
    /// <summary>
    /// Filled asynchronously by InitCommonSkillsNode; entries stay null until the prefab has
    /// loaded.
    /// </summary>
    private UICommandSkillNode[] _skillNodeArray = new UICommandSkillNode[3];
    private bool _isInCD = false;

    private GameObject _goCommandSkill;

    private bool _isShowNodes;
    private Animator _skillNodesAnim;
    /// <summary>
    /// Set by SetNodesShow and cleared in OnUpdate while _skillNodesAnim is null; OnClickMainPress
    /// ignores presses while it is true.
    /// </summary>
    private bool _isPlayingAnim;
    

    protected override void OnInit()
    {
        UI_StartBtn_CMSBtnBinder.GetComponents(this);
        StartPartTrans = transform.Find("UIStartBtn");
        BindButton(Button_StartBtn, OnClickStart);
        
        EventManager.Instance.Register(EventManager.EventName.EDBattleWarningTimeStart, OnStartChange);
        EventManager.Instance.Register(EventManager.EventName.EDBattleStart, OnStartChange);
        
        _skillIDs = TeamManager.Instance.CommonSkillMgr.CommandSkillIDs;
        BindButton(Button_CMSkillMainPress, OnClickMainPress);
        var skillMgr = TeamManager.Instance.CommonSkillMgr;
        EventManager.Instance.Register(EventManager.EventName.EVENT_PREP_DRAG_SKILL, OnPrepDragSkill);
        // These handlers belong to CommonSkillMgr, not to this window; OnRelease unregisters the
        // same methods on the manager it reads at that time.
        EventManager.Instance.Register<EDReadyPlayerSkill>(EventManager.EventName.ON_READY_AID_SKILL_PUT, skillMgr.OnReadySkillPut);
        EventManager.Instance.Register<int>(EventManager.EventName.OnClickCellInput, skillMgr.OnCellInput);
        EventManager.Instance.Register<EDReleasePlayerSkill>(EventManager.EventName.EDSkillPlayerRelease, skillMgr.OnReleaseSkill);
        // Not awaited, so OnInit returns while the node prefab is still loading.
        InitCommonSkillsNode();
    }

    protected override void OnUpdate(float dt)
    {
        // Both guards keep UpdateNodes from running before a level and the skill system exist.
        if (Singlenton<LevelManager>.Instance.CurrentLevel == null)
        {
            return;
        }

        if (SkillManager.instance == null)
        {
            return;
        }
        // No show/hide animation of the nodes here: it ends as soon as it starts.
        if (_skillNodesAnim == null) _isPlayingAnim = false;
        UpdateNodes();
    }

    protected override void OnHide()
    {
        GuideManager.Instance.IsFightButtonShow = false;
    }

    protected override void OnRelease()
    {
        for (var i = 0; i < _skillNodeArray.Length; i++)
        {
            // Destroy on these entries removes the UICommandSkillNode components, not the
            // GameObjects they were added to.
            UnityEngine.Object.Destroy(_skillNodeArray[i]);
        }

        EventManager.Instance.Unregister(EventManager.EventName.EDBattleWarningTimeStart, OnStartChange);
        EventManager.Instance.Unregister(EventManager.EventName.EDBattleStart, OnStartChange);
        var skillMgr = TeamManager.Instance.CommonSkillMgr;
        EventManager.Instance.Unregister(EventManager.EventName.EVENT_PREP_DRAG_SKILL, OnPrepDragSkill);
        EventManager.Instance.Unregister<EDReadyPlayerSkill>(EventManager.EventName.ON_READY_AID_SKILL_PUT, skillMgr.OnReadySkillPut);
        EventManager.Instance.Unregister<int>(EventManager.EventName.OnClickCellInput, skillMgr.OnCellInput);
        EventManager.Instance.Unregister<EDReleasePlayerSkill>(EventManager.EventName.EDSkillPlayerRelease, skillMgr.OnReleaseSkill);
    }

    /// <summary>A commander skill is picked up: the cancel zone shows until it is let go.</summary>
    void OnPrepDragSkill() => GoCancelSkill?.SetActive(true);

    public void SetStartBtnState(bool state)
    {
        OnStartDispAnim(state);
    }
    void OnStartChange()
    {
        // A non-empty fight list shows its unit count and slides the panel in; an empty one slides
        // it out.
        var list = TeamManager.Instance.GetFightList();
        if (list.Count > 0)
        {
            Text_UnitsCount.text = TeamManager.Instance.GetFightList().Count.ToString();
            SetStartBtnState(true);
        }
        else
        {
            SetStartBtnState(false);
        }
    }

    void OnStartDispAnim(bool state)
    {
        // The panel moves to local x 0 or 530 over 0.5 s. IsFightButtonShow changes only when the
        // tween completes, and the guide touch image event is sent only on the way in.
        if (state)
        {
            StartPartTrans.DOLocalMoveX(0, 0.5f).OnComplete(() =>
            {
                GuideManager.Instance.IsFightButtonShow = true; 
                EventManager.Instance.Send(EventManager.EventName.EDGuideShowTouchImage);
            });
        }
        else
        {
            StartPartTrans.DOLocalMoveX(530, 0.5f).OnComplete(() =>
            {
                GuideManager.Instance.IsFightButtonShow = false;
            });
        }
    }
    
    private async void OnClickStart()
    {
        // The battle begins only after the awaited transition has finished. ShowCommandSkills then
        // relies on InitCommonSkillsNode having filled every node slot.
        SetStartBtnState(false);
        //移除按钮的选中状态
        EventManager.Instance.Send(EventManager.EventName.EDChangeGridBtnIconSign);
        //显示战斗队伍确认界面,隐藏其他界面
        FightTeamManager.ActiveFightTeamWindow();
        //战斗相机回到起点
        Singlenton<CameraManager>.Instance.MainCamera.GetComponent<CameraController>().ResetToStartPos();
        //开始战斗
        await Singlenton<ShowTransitionMgr>.Instance.ShowLevelTransition
        (UI_LevelTransitionController.OpenType.Start);
        AreaManager.instance.readyAreaManager.HideReadyArea();
        Singlenton<LevelManager>.Instance.CurrentLevel.BeginBattle();
        
        //刷新要选择的英雄id
        TeamManager.Instance.SetSelectID(0);
        
        ShowCommandSkills();
        
        // A null team skips only the dialogue; the battle has already begun.
        var team = Singlenton<TeamEditManager>.Instance.GetSelectTeam(TeamMode.Normal);
        if (team == null)
            return;

        List<uint> listCharacterId = new List<uint>();
        foreach (var characterId in team.GetAllCharacters())
        {
            // Zero ids are empty slots and are left out before the random pick.
            if (characterId == 0)
                continue;

            listCharacterId.Add(characterId);
        }

        if (listCharacterId.Count > 0)
        {
            // The int overload of Random.Range excludes the upper bound, so with 3 ids the index
            // is 0, 1 or 2.
            int index = UnityEngine.Random.Range(0, listCharacterId.Count);
            Singlenton<DialogueManager>.Instance.PlayFightDiaogue((int)listCharacterId[index],
                E_DialogueType.ActiveTogatherAttack);
        }
    }

    public void Refresh()
    {
        // Only the preparing state acts here, by hiding the start panel.
        if (Singlenton<LevelManager>.Instance.CurrentLevel.IsPreparing())
        {
            SetStartBtnState(false);
        }
        else if (Singlenton<LevelManager>.Instance.CurrentLevel.IsInBattle())
        {
        }
    }
    
    //主动技能蓄力状态相关
    private void RefreshMainButton(float cdProgress)
    {
        Button_CMSkillMainNormal.gameObject.SetActive(cdProgress > 0);
        Button_CMSkillMainPress.gameObject.SetActive(cdProgress < 0.01);
    }

    private void OnClickMainPress()
    {
        // Presses are ignored until OnUpdate clears _isPlayingAnim.
        if (_isPlayingAnim)
            return;

        SetNodesShow();
    }

    private void SetNodesShow()
    {
        // Flips _isShowNodes and applies the new value to the node of each slot with a positive
        // id; empty slots keep their state.
        _isShowNodes = !_isShowNodes;
        _isPlayingAnim = true;
        if (_isShowNodes)
        {
            for (var index = 0; index < _skillNodeArray.Length; index++)
            {
                if (_skillIDs[index] > 0)
                {
                    _skillNodeArray[index].gameObject.SetActive(_isShowNodes);
                }
            }
        }
        else
        {
            for (var index = 0; index < _skillNodeArray.Length; index++)
            {
                if (_skillIDs[index] > 0)
                {
                    _skillNodeArray[index].gameObject.SetActive(_isShowNodes);
                }
            }
        }
    }

    private async void ShowCommandSkills()
    {
        // Hides the start panel and loads the slot data; _isShowNodes is set true so that the next
        // main press hides the nodes.
        StartPartTrans.gameObject.SetActive(false);
        SetNodesData();
        _isShowNodes = true;
    }
    
    private async void InitCommonSkillsNode()
    {
        var view = await LoadAssetAsync<GameObject>("UI/Fight/UICommandSkillNode");
        for (var index = 0; index < _skillNodeArray.Length; index++)
        {
            // Each instance is parented under the UICMSBtn/Skill0 to Skill2 child that matches its
            // slot and is bound back to this window.
            var go = UnityEngine.Object.Instantiate(view, transform.Find("UICMSBtn/Skill" + index));
            go.name = "UICommandSkillNode";
            _skillNodeArray[index] = go.AddComponent<UICommandSkillNode>();
            _skillNodeArray[index].BindWindow(this);
        }
    }

    private void SetNodesData()
    {
        for (var index = 0; index < 3; index++)
        {
            // Every node receives its id even when the slot is empty, but only slots with an id
            // above 0 are shown.
            _skillNodeArray[index].SetData(_skillIDs[index]);
            _skillNodeArray[index].gameObject.SetActive(_skillIDs[index] > 0);
        }
    }
    private void UpdateNodes()
    {
        if (Singlenton<LevelManager>.Instance.CurrentLevel == null)
            return;
        var lv = Singlenton<LevelManager>.Instance.CurrentLevel;
        if (!lv.IsInBattle())
            return;
        for (int i = 0; i < 3; i++)
        {
            // Empty slots are skipped, so their nodes are never ticked.
            if (_skillIDs[i] <= 0) continue;
            _skillNodeArray[i].OnUpdate();
        }
    }

    public void OnOutDragNode()
    {
    }

    public void OnPointUp()
    {
        // This form takes the cancel decision from TeamManager and restores hidden UI whatever the
        // level state.
        bool isCancel = TeamManager.Instance.CheckIsOnCancel();
        EDReleasePlayerSkill info = new EDReleasePlayerSkill();
        info.isCancel = isCancel;
        if (TeamManager.IsHideAllUI)
        {
            TeamManager.IsHideAllUI = false;
            TeamManager.Instance.CloseFightPosterUI();
        }
        EventManager.Instance.Send(EventManager.EventName.EDSkillPlayerRelease, info);
        GoCancelSkill?.SetActive(false);
    }

    
    /// <summary>
    /// 松手释放指挥技能
    /// </summary>
    public void OnPointUp(Vector2 pos)
    {
        try
        {
            RectTransform goCancelUIRectTransform = GoCancelSkill.GetComponent<RectTransform>();
            // Cancel requires the current touch to lie inside the cancel zone's rect as seen by
            // the UI camera.
            bool isCanCel = RectTransformUtility.RectangleContainsScreenPoint
                (goCancelUIRectTransform, InputManager.Instance.GetTouchPosition(), CameraManager.Instance.UICamera);

            // A zone that is not active in the hierarchy never cancels, even if the touch lies
            // inside its rect.
            if (GoCancelSkill.activeInHierarchy == false)
            {
                isCanCel = false;
            }

            EDReleasePlayerSkill info = new EDReleasePlayerSkill
            {
                isCancel = isCanCel
            };
            // Unlike the parameterless form, hidden UI is restored here only during battle.
            if (Singlenton<LevelManager>.Instance.CurrentLevel.IsInBattle())
            {
                if (TeamManager.IsHideAllUI)
                {
                    TeamManager.IsHideAllUI = false;
                    TeamManager.Instance.CloseFightPosterUI();
                }
            }

            EventManager.Instance.Send(EventManager.EventName.EDSkillPlayerRelease, info);
            GoCancelSkill.SetActive(false);
        }
        catch (Exception e)
        {
            // The exception is logged and then rethrown unchanged to the caller.
            Console.WriteLine(e);
            throw;
        }
    }
}
