/*
 * Drives one commander skill button. SetData takes the skill ID and loads that skill's icon from
 * PlayerSkillConfig onto both the normal image and the press button. Dragging the button starts a
 * skill drag: camera finger movement stops, the drag and ready-to-put events are sent, all UI is
 * hidden through TeamManager, the poster UI opens and the bound window is told. A finger-up
 * handler, registered on InputManager in OnAwake, ends the drag and reverses these steps.
 * BindWindow must be called before any drag.
 */
using DG.Tweening;
using RenterelSDK;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;
using Framework;
using Gameplay.Common;
using Gameplay.Level;

// ReSharper disable once CheckNamespace

public class UICommandSkillNode : UINode
{
    #region 脚本工具生成的代码

    public Image Image_CMSkillNormal;
    public Image Image_SkillProgress;
    public ButtonEx Button_CMSkillPress;
    public Image Image_CMSkillReady;

    #endregion

    private UIWindow _bindWindow;
    /// <summary>
    /// 当前cd进度
    /// </summary>
    private float _curCdProgress;
    
    bool _isInCd;

    private int _skillID;

    /// <summary>
    /// Static, so a single drag flag is shared by every node and exposed through IsDraggingSkill.
    /// </summary>
    private static bool _isDraggingSkill = false;
    
    public static bool IsDraggingSkill => _isDraggingSkill;

    public override void OnAwake()
    {
        Button_CMSkillPress.AddBeginDrag(OnOutDrag);
        var inputMgr = SingletonMono<InputManager>.Instance;
        // Each node adds its own OnPointUp to the finger-up delegate; OnDestroy removes it.
        inputMgr.OnFingerUpUI = inputMgr.OnFingerUpUI + OnPointUp;
        _isDraggingSkill = false;
    }

    public void OnDestroy()
    {
        // InputManager may already be destroyed during teardown; the unsubscribe is skipped then.
        if (SingletonMono<InputManager>.Instance)
        {
            var inputMgr = SingletonMono<InputManager>.Instance;
            inputMgr.OnFingerUpUI = inputMgr.OnFingerUpUI - OnPointUp;
        }
        _bindWindow = null;
        // Because the flag is static, this clears it for every node.
        _isDraggingSkill = false;
    }

    public override void SetData(object data)
    {
        // data must be a boxed int; any other type makes the cast throw.
        _skillID = (int) data;
        Init();
    }

    public override  void OnUpdate()
    {
        if (Singlenton<LevelManager>.Instance.CurrentLevel == null)
        {
            return;
        }
        _curCdProgress = 0;
        
        // State changes only when progress crosses 0.001. Above it, a ready node enters cooldown;
        // at or below it, a cooling node returns to ready. Otherwise the fill is redrawn.
        if (!_isInCd)
        {
            //冷却时间小于0.001 表示可以放技能
            if (_curCdProgress > 0.001f)
            {
                //进入冷却
                ChangeState(true);
            }
        }
        else if (_isInCd)
        {
            if (_curCdProgress <= 0.001f)
            {
                ChangeState(false);
            }
            else
                RefreshNode();
        }
    }


    public void BindWindow(UIWindow window)
    {
        _bindWindow = window;
    }
    public void Init()
    {
        _Init();
    }

    async void _Init()
    {
        // ID 0 means no skill and leaves the node untouched.
        if (_skillID == 0) return;
        Button_CMSkillPress.gameObject.SetActive(true);
        Image_CMSkillNormal.gameObject.SetActive(false);
        
        //技能数据
       var playerData = Singlenton<TableManager>.Instance.Tables.PlayerSkillConfig.Get(_skillID);
       if (playerData == null)
       {
           DebugUtil.LogError($"指挥官技能表ID:{_skillID}不存在！");
       } 
       else 
       {
           string iconPath = "Assets/Art_Out/UI/Texture/Icon/Skills/" + playerData.IconPath+
                             ".png";
           // Init does not await this method, so it returns before these sprite loads finish; the
           // two loads run one after the other.
           Image_CMSkillNormal.sprite = await LoadAssetAsync<Sprite>(iconPath);
           Button_CMSkillPress.GetComponent<Image>().sprite = await LoadAssetAsync<Sprite>(iconPath);
       }
    }
    /// <summary>
    /// 节点刷新
    /// </summary>
    void RefreshNode()
    {
        var playerData = Singlenton<TableManager>.Instance.Tables.PlayerSkillConfig.GetOrDefault(_skillID);
        if (playerData != null)
        {
            // The fill shows elapsed cooldown: progress 0.25 gives 0.75 times PROGRESS_FULL.
            float progress = (1 - _curCdProgress) * UI_StartBtn_CMSBtnController.PROGRESS_FULL;
            Image_SkillProgress.fillAmount = progress;
        }
    }
    /// <summary>
    /// true shows the normal image and hides the press button, so the skill can't be dragged while
    /// cooling; false does the opposite.
    /// </summary>
    void ChangeState(bool state)
    {
        _isInCd = state;
        Image_CMSkillNormal.gameObject.SetActive(state);
        Button_CMSkillPress.gameObject.SetActive(!state);
    }
    /// <summary>
    /// 拖动时命令模块往外层传
    /// </summary>
    /// <param name="eventData"></param>
    private void OnOutDrag(PointerEventData eventData)
    {
        // Exceptions are logged and then rethrown, so they still reach the caller.
        try
        {
            //摄像头停止跟随
            CameraController.FingerMoveEnable = false;
            //广播发射技能
            var data = new Gameplay.Common.EDReadyPlayerSkill(){playerSkillId = _skillID};
            Singlenton<EventManager>.Instance.Send(EventManager.EventName.EVENT_PREP_DRAG_SKILL);
            Singlenton<EventManager>.Instance.Send(EventManager.EventName.ON_READY_AID_SKILL_PUT, data);
            // The bound window must be a UI_StartBtn_CMSBtnController; a window of another type
            // makes this cast throw.
            UI_StartBtn_CMSBtnController fightUIController = (UI_StartBtn_CMSBtnController)_bindWindow;
            
            if (!TeamManager.IsHideAllUI)
            {
                TeamManager.IsHideAllUI = true;
            }
            
            if (!_isDraggingSkill)
            {
                _isDraggingSkill = true;
            }
            // OnPointUp undoes this with CloseFightPosterUI(false).
            TeamManager.Instance.OpenFightPosterUI();
            fightUIController.OnOutDragNode();
            
        }
        catch (System.Exception e)
        {
            DebugUtil.LogError(e);
            throw;
        }
    }

    void OnPointUp(Vector2 pos)
    {
        // Finger-up outside a drag is ignored. The first node to handle it clears the shared flag,
        // so the drag ends once even with several nodes subscribed.
        if (_isDraggingSkill)
        {
            //恢复摄像机跟随
            CameraController.FingerMoveEnable = true;
            UI_StartBtn_CMSBtnController fightUIController = (UI_StartBtn_CMSBtnController)_bindWindow;
            TeamManager.Instance.CloseFightPosterUI(false);
            // Camera and poster UI are restored even if no window is bound.
            if (fightUIController != null)
            {
                fightUIController.OnPointUp();
            }
            _isDraggingSkill = false;
        }
    }
}
