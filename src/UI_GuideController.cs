/*
 * Shows a guide overlay that points the player at a UI element, a draggable control or a ground
 * cell. Each static Open method builds a GuideInfo, then either creates the UI_Guide window with
 * it or refreshes the window that is already loaded. OnRefresh dims the background and clones the
 * target transform under ButtonRoot. It wires the clone's input events to forward to the original
 * control, aims the arrow through ArrowItem, and sends GuideOnFinish. Floor guides place a prefab
 * at a grid cell and re-project the arrow every update, while isRuning holds OnAfterShow back
 * until a refresh in progress has finished.
 */
using UnityEngine;
using RenterelSDK;
using UnityEngine.UI;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using TGS;
using UnityEngine.Events;
using TMPro;
using Framework.EventManager;
using Cysharp.Threading.Tasks;
using Gameplay.Unit;
using Gameplay.Character;
using Gameplay.Guide;

/// <summary>
/// 引导管理器，用于UI引导，指向引导
/// </summary>
public class UI_GuideController: UIWindow
{
    #region public
    /// <summary>
    /// Selects which branch OnRefresh takes. None, or any value without its own case, falls to the
    /// default branch, which clears the background and hides the arrow.
    /// </summary>
    public enum E_GuideArrowType
    {
        None,
        UI,
        Button,
        SliderButton,
        Floor,
    }

    /// <summary>
    /// 打开指向按钮类型引导窗口
    /// </summary>
    /// <param name="uiPath">引导组件所位于的UI根路径</param>
    /// <param name="buttonPath">要引导的按钮组件路径</param>
    /// <param name="buttonTargetAlpha">克隆按钮的目标Alpha，小于0表示不替换（保持原始Alpha）</param>
    public static async UniTask<UIWindow> OpenByButton(string uiPath, string buttonPath, float buttonTargetAlpha, cfg.GuideCfg.DataGuideCfg cfg, bool isFullMask = true)
    {
        // Stays null when either path is empty. The Button branch of OnRefresh then retries its
        // lookup until the timeout and logs an error.
        UIWindow uiWindow = null;
        if (!string.IsNullOrEmpty(uiPath) && !string.IsNullOrEmpty(buttonPath))
        {
            uiWindow = UIManager.Instance.GetLoadedWindowByPath(uiPath);
        }

        // The floor index is unused for this type, so -1 is passed. The alpha travels with the
        // info so the clone can be recoloured after it is instantiated.
        GuideInfo guideInfo = new GuideInfo(E_GuideArrowType.Button, -1, uiWindow, buttonPath, cfg, isFullMask, buttonTargetAlpha);
        // Only one guide window is kept. When it is already loaded it is refreshed with the new
        // info rather than opened a second time.
        UIWindow uiGuideWindow = UIManager.Instance.GetLoadedWindowByPath(UINameConst.UI_Guide);
        if (uiGuideWindow == null)
        {
            return await UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_Guide, guideInfo);
        }
        else 
        {
            uiGuideWindow.Refresh(guideInfo);
            return uiGuideWindow;
        }
    }

    /// <summary>
    /// Same flow as OpenByButton, but with the UI type: the target is cloned for display only and
    /// none of its controls are wired. No alpha is passed, so the default of -1 keeps the clone's
    /// original colours.
    /// </summary>
    public static async UniTask<UIWindow> OpenByArrowUITip(string uiPath, string subUIPath, cfg.GuideCfg.DataGuideCfg cfg, bool isFullMask = true)
    {
        UIWindow uiWindow = null;
        if (!string.IsNullOrEmpty(uiPath) && !string.IsNullOrEmpty(subUIPath))
        {
            uiWindow = UIManager.Instance.GetLoadedWindowByPath(uiPath);
        }

        GuideInfo guideInfo = new GuideInfo(E_GuideArrowType.UI, -1, uiWindow, subUIPath, cfg, isFullMask);
        UIWindow uiGuideWindow = UIManager.Instance.GetLoadedWindowByPath(UINameConst.UI_Guide);
        if (uiGuideWindow == null)
        {
            return await UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_Guide, guideInfo);
        }
        else
        {
            uiGuideWindow.Refresh(guideInfo);
            return uiGuideWindow;
        }
    }
    
    public static async UniTask<UIWindow> OpenByClickFloor(int floorIndex, cfg.GuideCfg.DataGuideCfg cfg)
    {
        // Passes isFullMask as false, so the background does not block raycasts and taps reach the
        // scene where the marked cell is.
        GuideInfo guideInfo = new GuideInfo(E_GuideArrowType.Floor, floorIndex, null, string.Empty, cfg, false);
        UIWindow uiWindow = UIManager.Instance.GetLoadedWindowByPath(UINameConst.UI_Guide);
        if (uiWindow == null)
        {
            return await UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_Guide, guideInfo);
        }
        else 
        {
            uiWindow.Refresh(guideInfo);
            return uiWindow;
        }
    }
    
    public static async UniTask<UIWindow> Open(cfg.GuideCfg.DataGuideCfg cfg, bool isFullMask = true)
    {
        // The None type takes the default branch in OnRefresh. Only the mask setting and the
        // config for the skip button take effect.
        GuideInfo guideInfo = new GuideInfo(E_GuideArrowType.None, -1, null, string.Empty, cfg, isFullMask);
        UIWindow uiWindow = UIManager.Instance.GetLoadedWindowByPath(UINameConst.UI_Guide);
        if (uiWindow == null)
        {
            return await UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_Guide, guideInfo);
        }
        else 
        {
            uiWindow.Refresh(guideInfo);
            return uiWindow;
        }
    }
    
    public static async UniTask<UIWindow> Open(bool isFullMask = true)
    {
        // Carries no config, so any step that reads guideInfo.Cfg has nothing to read while this
        // info is current.
        GuideInfo guideInfo = new GuideInfo(E_GuideArrowType.None, -1, null, string.Empty,null, isFullMask);
        UIWindow uiWindow = UIManager.Instance.GetLoadedWindowByPath(UINameConst.UI_Guide);
        if (uiWindow == null)
        {
            return await UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_Guide, guideInfo);
        }
        else 
        {
            uiWindow.Refresh(guideInfo);
            return uiWindow;
        }
    }

    /// <summary>
    /// Write-only. It scales the tip object in or out through IsScaleShow.
    /// </summary>
    public bool IsShowGuideTip
    {
        set
        { 
            goTip.IsScaleShow(value);
        }
    }

    // 当前正在由引导系统调用的原始按钮
    public static Button InvokingButton { get; private set; }
    #endregion

    protected override void OnInit()
    {
        // Caches children by their paths under the window root. The arrow and the tip start hidden
        // until the first refresh shows them.
        imageBg = GetComponent<Image>("ImageBg");
        textTip = GetComponent<TMP_Text>("ImageTip/TextTip");
        buttonSkip = GetComponent<Button>("Arrow/ImageArrow/ImageArrowTip/ButtonSkip");
        goTip = FindObj("ImageTip");
        goButtonRoot = FindObj("ButtonRoot");
        arrowItem = new ArrowItem(FindObj("Arrow"));
        arrowItem.IsScaleShow = false;
        goTip.IsScaleShow(false);
        
        CommonUtils.BindButton(buttonSkip, OnSkipCurGuideGroup);
    }

    protected override async void OnAfterShow(object data)
    {
        // Waits until no refresh is in progress before refreshing with the open data, so two runs
        // of OnRefresh do not interleave their awaits.
        await UniTask.WaitUntil(() => !isRuning);
        base.Refresh(data);
    }

    protected override async void OnRefresh(object data)
    {
        // A non-GuideInfo or null payload resets the window to idle. It still sends GuideOnFinish
        // so listeners are not left waiting.
        GuideInfo info = data as GuideInfo;
        if(info == null)
        {
            imageBg.color = BG_IDLE_COLOR;
            arrowItem.IsScaleShow = false;
            IsShowGuideTip = false;
            goTip.IsScaleShow(false);
            isRuning = false;

            EventManager.Instance.Send(EventName.GuideOnFinish, WindowName);
            return;
        }
        // Set before the first await and cleared near the end. OnAfterShow polls it to serialise
        // refreshes.
        isRuning = true;
        
        IsShowGuideTip = false;
        // Removes the clones made for the previous guide, so only the current target appears above
        // the dim background.
        goButtonRoot.DestoryAllChildGameObject();
        goFloor?.IsScaleShow(false);
        // Queues the floor prefab on every refresh. The Floor and SliderButton branches later wait
        // for all preloads and fetch the result.
        await AssetManager.Instance.PostPreload<GameObject>(FLOOR_PATH);
        guideInfo = info;
        
        //特殊处理
        switch (guideInfo.GuideArrowType)
        {
            case E_GuideArrowType.UI:
            {
                imageBg.color = BG_GUIDE_COLOR;
                
                // Passing a null target makes UI_Arrow.SetInfo see no RectTransform and fall back
                // to its centred layout. The guide is then reported finished early.
                if (guideInfo.UIWindow == null)
                {
                    arrowItem.SetInfo(null, guideInfo.Cfg);
                    isRuning = false;
                    EventManager.Instance.Send(EventName.GuideOnFinish, WindowName);
                    return;
                }
                
                // Resolves placeholders such as {CharacterID:...} in the path to runtime unit ids
                // before searching the target window's hierarchy.
                string uiPath = GetUIPath(guideInfo.Path);
                Transform ts = guideInfo.UIWindow.gameObject.transform.Find(uiPath);
                if (null != ts)
                {
                    // The clone sits under ButtonRoot, which is drawn over the dimmed background.
                    // The original stays where it is and is not wired to the clone in this branch.
                    Transform tsNew = GameObject.Instantiate(ts, goButtonRoot.transform);
                    SetClonedButtonAlpha(tsNew, guideInfo.ButtonTargetAlpha);
                    arrowItem.SetInfo(tsNew, guideInfo.Cfg);
                }
                else
                {
                    DebugUtil.LogError(string.Format("引导id：{0}的引导UI找不到，配置路径{1},实际路径{2}", guideInfo.Cfg.Id, guideInfo.Path, uiPath));
                }
            }break;

            case E_GuideArrowType.Button:
            {
                imageBg.color = BG_GUIDE_COLOR;
                // Retries Find every 0.1 s until FIND_BUTTON_TIMER (2 s) elapses, about 20 tries,
                // for a target that is not built yet. The null-conditional operators make a
                // missing window behave like a missing node.
                findButtonTimer = 0;
                string path = GetUIPath(guideInfo.Path);
                Transform ts = guideInfo.UIWindow?.gameObject?.transform.Find(path);
                while (null == ts && findButtonTimer < FIND_BUTTON_TIMER)
                {
                    await UniTask.WaitForSeconds(0.1f);
                    ts = guideInfo.UIWindow?.gameObject?.transform.Find(path);
                    findButtonTimer += 0.1f;
                }
                if (null != ts)
                {
                    goButtonRoot.IsScaleShow(true);
                    Transform tsNew = GameObject.Instantiate(ts, goButtonRoot.transform);
                    SetClonedButtonAlpha(tsNew, guideInfo.ButtonTargetAlpha);
                    arrowItem.SetInfo(tsNew, guideInfo.Cfg);
                    
                    // Old and new components are paired by index. This relies on Instantiate
                    // copying the hierarchy, so GetComponentsInChildren returns the same count in
                    // the same order for both.
                    Toggle[] oldToggle = ts.GetComponentsInChildren<Toggle>();
                    Toggle[] newToggle = tsNew.GetComponentsInChildren<Toggle>();
                    for (int i = 0; i < oldToggle.Length; i++)
                    {
                        BindToggle(oldToggle[i], newToggle[i]);
                    }

                    ButtonEx[] oldButtonExs = ts.GetComponentsInChildren<ButtonEx>();
                    ButtonEx[] newButtonExs = tsNew.GetComponentsInChildren<ButtonEx>();
                    for (int i = 0; i < oldButtonExs.Length; i++)
                    {
                        BindButtonEx(oldButtonExs[i], newButtonExs[i]);
                    }

                    // Plain Buttons are bound only when the target has no ButtonEx at all. If any
                    // ButtonEx exists, the Button components under the target stay unbound.
                    if (oldButtonExs.Length == 0)
                    {
                        Button[] oldButton = ts.GetComponentsInChildren<Button>();
                        Button[] newButton = tsNew.GetComponentsInChildren<Button>();
                        for (int i = 0; i < oldButton.Length; i++)
                        {
                            BindButton(oldButton[i], newButton[i]);
                        }
                    }
                    
                    // Long-press components are wired on top of whichever click binding was chosen
                    // above.
                    UIButtonLongPress[] oldUIButtonLongPress = ts.GetComponentsInChildren<UIButtonLongPress>();
                    UIButtonLongPress[] newUIButtonLongPress = tsNew.GetComponentsInChildren<UIButtonLongPress>();
                    for (int i = 0; i < oldUIButtonLongPress.Length; i++)
                    {
                        BindUIButtonLongPress(oldUIButtonLongPress[i], newUIButtonLongPress[i]);
                    }
                }
                else
                {
                    DebugUtil.LogError(string.Format("引导id：{0}的引导按钮找不到，path{1}", guideInfo.Cfg.Id, guideInfo.Path));
                }
            }break;

            case E_GuideArrowType.SliderButton:
            {
                // Like the Button branch, but this one also places the floor marker at FloorIndex
                // and aims the arrow from the clone's anchored position toward that cell on
                // screen.
                imageBg.color = BG_GUIDE_COLOR;
                findButtonTimer = 0;
                string path = GetUIPath(guideInfo.Path);
                // There is no null-conditional here, so the caller must supply a loaded window.
                Transform ts = guideInfo.UIWindow.gameObject.transform.Find(path);
                while (null == ts && findButtonTimer < FIND_BUTTON_TIMER)
                {
                    await UniTask.WaitForSeconds(0.1f);
                    ts = guideInfo.UIWindow.gameObject.transform.Find(path);
                    findButtonTimer += 0.1f;
                }
                if (null != ts)
                {
                    goButtonRoot.IsScaleShow(true);
                    Transform tsNew = GameObject.Instantiate(ts, goButtonRoot.transform);
                    // The cell's world position drives both the marker placement and the screen
                    // projection further down.
                    Vector3 worldPos = TerrainGridSystem.instance.CellGetPosition(guideInfo.FloorIndex);
                    if (null == goFloor)
                    {
                        // Waits for the preload queued at the start of the refresh. The marker is
                        // instantiated once and reused on later refreshes.
                        await AssetManager.Instance.WaitAllPreloads();
                        GameObject goTemp = GetPreLoadResult<GameObject>(FLOOR_PATH);
                        goFloor = GameObject.Instantiate(goTemp);
                    }
                    goFloor.IsScaleShow(true);
                    goFloor.transform.position = worldPos;
                    goFloor.SetLayerEx(Constants.Layer.DEFAULT);
                    // Projects the cell into UI coordinates using the main camera and the UI
                    // canvas size.
                    Vector3 pos = UIUtils.WorldToUIScreen(worldPos, CameraManager.Instance.MainCamera, UIManager.Instance.Size);
                    arrowItem.SetInfo((tsNew as RectTransform).anchoredPosition, pos, guideInfo.Cfg);
                    
                    // Each component kind is forwarded separately, because each exposes different
                    // drag and pointer events.
                    ButtonEx[] oldButtonExs = ts.GetComponentsInChildren<ButtonEx>();
                    ButtonEx[] newButtonExs = tsNew.GetComponentsInChildren<ButtonEx>();
                    for (int i = 0; i < oldButtonExs.Length; i++)
                    {
                        BindButtonEx(oldButtonExs[i], newButtonExs[i]);
                    }
                    
                    ButtonUpDrag[] oldButtonUpDrags = ts.GetComponentsInChildren<ButtonUpDrag>();
                    ButtonUpDrag[] newButtonUpDrags = tsNew.GetComponentsInChildren<ButtonUpDrag>();
                    for (int i = 0; i < oldButtonUpDrags.Length; i++)
                    {
                        BindButtonUpDrag(oldButtonUpDrags[i], newButtonUpDrags[i]);
                    }
                    
                    UIButtonEx[] oldUIButtonExs = ts.GetComponentsInChildren<UIButtonEx>();
                    UIButtonEx[] newUIButtonExs = tsNew.GetComponentsInChildren<UIButtonEx>();
                    for (int i = 0; i < oldUIButtonExs.Length; i++)
                    {
                        BindUIButtonEx(oldUIButtonExs[i], newUIButtonExs[i]);
                    }
                }
                else
                {
                    DebugUtil.LogError(string.Format("引导id：{0}的引导按钮找不到，path{1}", guideInfo.Cfg.Id, guideInfo.Path));
                }
            }break;
            
            case E_GuideArrowType.Floor:
            {
                // The marker is created lazily, as in the SliderButton branch. It is instantiated
                // without a parent, so it lives in the scene rather than under the window.
                if (null == goFloor)
                {
                    await AssetManager.Instance.WaitAllPreloads();
                    GameObject goTemp = GetPreLoadResult<GameObject>(FLOOR_PATH);
                    goFloor = GameObject.Instantiate(goTemp);
                }
                Vector3 worldPos = TerrainGridSystem.instance.CellGetPosition(guideInfo.FloorIndex);
                goFloor.IsScaleShow(true);
                goFloor.transform.position = worldPos;
                goFloor.SetLayerEx(Constants.Layer.DEFAULT);
                // Positions the arrow immediately. OnUpdate then keeps it tracking the cell.
                UpdateFloorArrowPos();
            }break;
            
            default:
            {
                imageBg.color = BG_IDLE_COLOR;
                arrowItem.IsScaleShow = false;
            }break;
        }
        
        // With a full mask the dim background swallows taps outside the clone. Without one, taps
        // pass through to whatever is beneath it.
        imageBg.raycastTarget = guideInfo.IsFullMask;
        // GuideInfo.IsShowTip returns false, so the else branch runs and the tip stays hidden.
        if (guideInfo.IsShowTip)
        {
            imageBg.color = BG_IDLE_COLOR;
            IsShowGuideTip = true;
        }
        else
        {
            IsShowGuideTip = false;
        }
        // Cleared before the delay, so a waiting OnAfterShow can proceed while GuideOnFinish is
        // still 0.3 s away.
        isRuning = false;
        await UniTask.WaitForSeconds(0.3f);
        EventManager.Instance.Send(EventName.GuideOnFinish, WindowName);
    }

    protected override void OnUpdate(float dt)
    {
        // Nothing to track before the first successful refresh.
        if (guideInfo == null) return;

        // Only floor guides move with the camera. Every other arrow type is positioned once, in
        // OnRefresh.
        if (E_GuideArrowType.Floor == guideInfo.GuideArrowType)
        {
            UpdateFloorArrowPos();
        }
    }

    protected override void OnRelease()
    {
        // The marker is not part of the window hierarchy, so it has to be destroyed here
        // explicitly.
        GameObjectUtils.Destroy(goFloor, false);
        UnLoad();
    }
    
    private void OnSkipCurGuideGroup()
    {
        // Asks for confirmation first. Only the confirm callback skips anything, passing the group
        // ids listed in the current guide's config.
        UITipsManager.ShowConfirmTwo(CommonUtils.GetLocalizeText("Guide_SkipGroupTitle"),
            CommonUtils.GetLocalizeText("Guide_SkipGroupContent"),
            CommonUtils.GetLocalizeText("Guide_Skip"),
            CommonUtils.GetLocalizeText("Guide_Not"),
            () =>
            {
                GuideManager.Instance.SkipCurGuideGroup(guideInfo.Cfg.SkipGroupIds);
            });
    }
    
    /// <summary>
    /// 更新地板指引UI的位置
    /// </summary>
    private void UpdateFloorArrowPos()
    {
        // Converts cell to world position, then world to UI position, then hands the point to the
        // overload of ArrowItem.SetInfo that anchors at the lower-left corner and shows the floor
        // arrow.
        Vector3 pos2 = TerrainGridSystem.instance.CellGetPosition(guideInfo.FloorIndex);
        Vector3 pos = UIUtils.WorldToUIScreen(pos2, CameraManager.Instance.MainCamera, UIManager.Instance.Size);
        arrowItem.SetInfo(pos, guideInfo.Cfg);
    }
    
    /// <summary>
    /// 设置克隆按钮的子节点 Alpha
    /// </summary>
    private void SetClonedButtonAlpha(Transform cloneRoot, float targetAlpha)
    {
        // A negative alpha keeps the clone's colours. For 0.5, every Graphic keeps its RGB and
        // gets alpha 0.5, inactive children included because of the true argument.
        if (targetAlpha < 0) return;

        Graphic[] graphics = cloneRoot.GetComponentsInChildren<Graphic>(true);
        for (int i = 0; i < graphics.Length; i++)
        {
            Graphic graphic = graphics[i];
            Color color = graphic.color;
            color.a = targetAlpha;
            graphic.color = color;
        }
    }
    
    /// <summary>
    /// 绑定Toggle
    /// </summary>
    /// <param name="oldToggle">原始按钮</param>
    /// <param name="newToggle">克隆按钮</param>
    private void BindToggle(Toggle oldToggle, Toggle newToggle)
    {
        // Both must exist, otherwise nothing is wired.
        if (null == oldToggle) return;
        if (null == newToggle) return;
        // The listener waits one frame, hides the overlay, sets the original on, and passes the
        // clone's new value to the original's listeners. It then reports the click to GuideManager
        // and broadcasts UpdateGuideState.
        newToggle.onValueChanged.AddListener(async (bool isOn) => 
        {
            await UniTask.DelayFrame(1);
            imageBg.color = BG_IDLE_COLOR;
            arrowItem.IsScaleShow = false;
            oldToggle.isOn = true;
            oldToggle.onValueChanged?.Invoke(isOn);
            
            // 系统引导按钮点击状态刷新
            GuideManager.Instance.SetClickButtonState();
            EventManager.Instance.Send(EventName.UpdateGuideState);
        });
    }

    /// <summary>
    /// 绑定按钮
    /// </summary>
    /// <param name="oldButton">原始按钮</param>
    /// <param name="newButton">克隆按钮</param>
    private void BindButton(Button oldButton, Button newButton)
    { 
        // Both must exist, otherwise the clone stays inert.
        if (null == oldButton) return;
        if (null == newButton) return;
        // The clone hides the arrow and notifies the guide system first. It waits another frame
        // before clicking the original, so guide-state listeners run before the original's
        // handlers.
        newButton.onClick.AddListener(async () =>
        {
            await UniTask.DelayFrame(1);
            arrowItem.IsScaleShow = false;
            
            // 系统引导按钮点击状态刷新
            GuideManager.Instance.SetClickButtonState();
            EventManager.Instance.Send(EventName.UpdateGuideState);
            
            await UniTask.NextFrame();
            // The original may have been destroyed during the two frame waits. Unity's null check
            // skips the invoke in that case.
            if (oldButton != null)
            {
                // Set only for the synchronous duration of the original's onClick, so its
                // listeners can tell that the guide triggered the call.
                InvokingButton = oldButton;
                oldButton.onClick?.Invoke();
                InvokingButton = null;
            }
        });
    }

    private void BindUIButtonLongPress(UIButtonLongPress oldUIButtonLongPress, UIButtonLongPress newUIButtonLongPress)
    {
        if (null == oldUIButtonLongPress) return;
        if (null == newUIButtonLongPress) return;
        
        newUIButtonLongPress.longPressThreshold = 100000000;
        // The clone shares the original's click delegate itself. A tap runs the original's handler
        // directly, without hiding the overlay or notifying the guide.
        newUIButtonLongPress.onClick = oldUIButtonLongPress.onClick;
        // A long press clears the background and hides the arrow before forwarding to the original
        // and reporting the step to the guide system.
        newUIButtonLongPress.onLongPress = () =>
        {
            imageBg.color = BG_IDLE_COLOR;
            arrowItem.IsScaleShow = false;
            oldUIButtonLongPress.onLongPress?.Invoke();
            // 系统引导按钮点击状态刷新
            GuideManager.Instance.SetClickButtonState();
            EventManager.Instance.Send(EventName.UpdateGuideState);
        };
    }
    
    private void BindButtonEx(ButtonEx oldButtonEx, ButtonEx newButtonEx)
    {
        if (null == oldButtonEx) return;
        if (null == newButtonEx) return;
        // Forwarders are added only for events that already have a handler on the original at bind
        // time. Each forwarder reads the original's delegate when it fires, so later changes to a
        // non-null delegate are still honoured.
        if (oldButtonEx.onClick != null)
        {
            newButtonEx.AddClick(() =>
            {
                imageBg.color = BG_IDLE_COLOR;
                arrowItem.IsScaleShow = false;
                // Hides the whole clone root on the first interaction, so the cloned control
                // disappears from above the original.
                goButtonRoot.IsScaleShow(false);
                oldButtonEx.onClick?.Invoke();
                
                // 系统引导按钮点击状态刷新
                GuideManager.Instance.SetClickButtonState();
                EventManager.Instance.Send(EventName.UpdateGuideState);
            });
        }

        if (oldButtonEx.beginDrag != null)
        {
            newButtonEx.AddBeginDrag(a =>
            {
                imageBg.color = BG_IDLE_COLOR;
                arrowItem.IsScaleShow = false;
                goButtonRoot.IsScaleShow(false);
                oldButtonEx.beginDrag?.Invoke(a);
            });
        }

        if (oldButtonEx.onDragging != null)
        {
            newButtonEx.AddOnDrag(a =>
            {
                imageBg.color = BG_IDLE_COLOR;
                arrowItem.IsScaleShow = false;
                goButtonRoot.IsScaleShow(false);
                oldButtonEx.onDragging?.Invoke(a);
            });
        }

        if (oldButtonEx.onUpDrag != null)
        {
            newButtonEx.AddUpDrag(() =>
            {
                imageBg.color = BG_IDLE_COLOR;
                arrowItem.IsScaleShow = false;
                goButtonRoot.IsScaleShow(false);
                oldButtonEx.onUpDrag?.Invoke();
            });
        }
        
        if (oldButtonEx.endDrag != null)
        {
            newButtonEx.AddEndDrag(a =>
            {
                imageBg.color = BG_IDLE_COLOR;
                arrowItem.IsScaleShow = false;
                goButtonRoot.IsScaleShow(false);
                oldButtonEx.endDrag?.Invoke(a);
            });
        }
        
        if (oldButtonEx.onPointUp != null)
        {
            newButtonEx.AddPointerUp(a =>
            {
                imageBg.color = BG_IDLE_COLOR;
                arrowItem.IsScaleShow = false;
                goButtonRoot.IsScaleShow(false);
                oldButtonEx.onPointUp?.Invoke(a);
            });
        }
    }
    
    private void BindUIButtonEx(UIButtonEx oldUIButtonEx, UIButtonEx newUIButtonEx)
    {
        if (null == oldUIButtonEx) return;
        if (null == newUIButtonEx) return;
        
        // These forwarders hide the overlay and call the original, but never notify GuideManager.
        // Completing the step must come from elsewhere.
        if (oldUIButtonEx.PointUp != null)
        {
            newUIButtonEx.AddPointUpListener(() =>
            {
                imageBg.color = BG_IDLE_COLOR;
                arrowItem.IsScaleShow = false;
                goButtonRoot.IsScaleShow(false);
                oldUIButtonEx.PointUp?.Invoke();
            });
        }

        if (oldUIButtonEx.UpDrag != null)
        {
            newUIButtonEx.AddUpDragListener(() =>
            {
                imageBg.color = BG_IDLE_COLOR;
                arrowItem.IsScaleShow = false;
                goButtonRoot.IsScaleShow(false);
                oldUIButtonEx.UpDrag?.Invoke();
            });
        }
    }
    
    private void BindButtonUpDrag(ButtonUpDrag oldButtonUpDrag, ButtonUpDrag newButtonUpDrag)
    {
        if (null == oldButtonUpDrag) return;
        if (null == newButtonUpDrag) return;
        
        // Same pattern for the up-drag, pointer-up and long-press events. None of them reports to
        // the guide system.
        if (oldButtonUpDrag.onUpDrag != null)
        {
            newButtonUpDrag.AddUpDrag(() =>
            {
                imageBg.color = BG_IDLE_COLOR;
                arrowItem.IsScaleShow = false;
                goButtonRoot.IsScaleShow(false);
                oldButtonUpDrag.onUpDrag?.Invoke();
            });
        }

        if (oldButtonUpDrag.onPointUp != null)
        {
            newButtonUpDrag.AddPointerUp(() =>
            {
                imageBg.color = BG_IDLE_COLOR;
                arrowItem.IsScaleShow = false;
                goButtonRoot.IsScaleShow(false);
                oldButtonUpDrag.onPointUp?.Invoke();
            });
        }
        
        if (oldButtonUpDrag.onLongPress != null)
        {
            newButtonUpDrag.AddLongPress(() =>
            {
                imageBg.color = BG_IDLE_COLOR;
                arrowItem.IsScaleShow = false;
                goButtonRoot.IsScaleShow(false);
                oldButtonUpDrag.onLongPress?.Invoke();
            });
        }
    }

    /// <summary>
    /// Placeholders take the form {Key:args}. For "Root/{CharacterID:1001}/Btn", the key is
    /// CharacterID and the args are ["1001"]. The placeholder is replaced by the id of the
    /// player-troop character whose ConfigId is 1001. Unknown keys are left untouched, and a path
    /// without braces is returned unchanged.
    /// </summary>
    private string GetUIPath(string originalPath)
    {
        MatchCollection matches = Regex.Matches(originalPath, @"\{([^\}]+)\}");
        foreach (Match match in matches.Cast<Match>())
        {
            // Splits at the colon: the part before it, minus "{", is the key, and the part after
            // it, minus "}", is the comma-separated arguments.
            string[] cfgStr = match.Value.Split(":");
            string key = cfgStr[0].Replace("{", string.Empty);
            string[] strs = cfgStr[1].Replace("}", string.Empty).Split(",");
            switch (key)
            {
                case "CharacterID":
                {
                    if (strs.Length == 0)
                    {
                        DebugUtil.LogError("引导路径通配符，角色id参数配置错误");
                        continue;
                    }
                    if (!int.TryParse(strs[0], out int id))
                    {
                        DebugUtil.LogError("引导路径通配符，角色id参数配置错误");
                        continue;
                    }

                    // Only in-fight units count, so a character that is not currently fighting
                    // leaves the placeholder in place and the later Find fails.
                    foreach (GameUnit unit in GameUnitManager.instance.infightUnits.unitList)
                    {
                        if (unit.commonData.troopId != (int)E_TroopId.Player)
                        {
                            continue;
                        }

                        if ((unit is UnitCharacter unitCharacter) == false)
                        {
                            continue;
                        }

                        if (unitCharacter.ConfigId != id)
                        {
                            continue;
                        }

                        // If several units match, the first replacement consumes the placeholder
                        // and later Replace calls find nothing to change.
                        originalPath = originalPath.Replace(match.Value, unit.GetID().ToString());
                    }
                }break;
                default:
                    break;
            }
        }
        return originalPath;
    }

    /// <summary>
    /// Idle is fully transparent. The guide colour is black at alpha 200 of 255, about 78% opaque.
    /// </summary>
    private readonly Color BG_IDLE_COLOR = new Color32(0, 0, 0, 0);
    private readonly Color BG_GUIDE_COLOR = new Color32(0, 0, 0, 200);
    
    private GameObject goButtonRoot;
    private GameObject goTip;
    private Image imageBg;
    private TMP_Text textTip;
    private Button buttonSkip;
    private const string FLOOR_PATH = "Assets/Art_Out/Other/ReadyArea/ready_area_guide_notice.prefab";
    /// <summary>
    /// In seconds. The Button and SliderButton branches use it to bound their 0.1 s lookup retries.
    /// </summary>
    private const float FIND_BUTTON_TIMER = 2;
    private GameObject goFloor;
    private ArrowItem arrowItem;
    private GuideInfo guideInfo;
    private float findButtonTimer;
    /// <summary>
    /// True while OnRefresh is setting up a guide. It is reset on every exit path of OnRefresh,
    /// including the early returns.
    /// </summary>
    private bool isRuning;
    private Vector3 cameraPos;
    private Quaternion cameraRotation;
    private Matrix4x4 projectionMatrix;

    /// <summary>
    /// Wraps the "Arrow" node, which holds two arrow styles chosen by cfg.IsNormalStyle, along with
    /// a floor arrow and a slider arrow. SetInfo with a Transform points at a UI target. SetInfo
    /// with a Vector3 places the arrow at a screen point.
    /// </summary>
    private sealed class ArrowItem : UIGameObjectWrapper
    {
        private readonly RectTransform rtsArrowRoot;
        private readonly RectTransform rtsFloorArrow;
        private readonly RectTransform rtsSliderArrow;
        private readonly RectTransform rtsSliderArrowFinger;
        private readonly Image imageSlider;
        private UI_Arrow uiNormalArrow;
        private UI_Arrow uiLevelArrow;

        public bool IsShowFloorArrow { set { rtsFloorArrow.gameObject.IsScaleShow(value); } }

        public bool IsShowUIFinger
        { 
            set
            {
                uiNormalArrow.IsShowUIFinger = value;
                uiLevelArrow.IsShowUIFinger = value;
            }
        }

        public bool IsShowSlider { set { rtsSliderArrow.gameObject.IsScaleShow(value); } }
        
        public ArrowItem(GameObject root) : base(root,false)
        {
            rtsArrowRoot = GoRoot.transform as RectTransform;

            imageSlider = GetComponent<Image>("ImageSliderArrow");
            rtsFloorArrow = FindObj("ImageArrow/ImageFloorArrow").transform as RectTransform;
            rtsSliderArrow = imageSlider.transform as RectTransform;
            rtsSliderArrowFinger = FindObj("ImageSliderArrow/ImageFinger").transform as RectTransform;
            uiNormalArrow = new UI_Arrow(FindObj("ImageArrow"));
            uiLevelArrow = new UI_Arrow(FindObj("ImageArrowNew"));

        }
        
        public void SetInfo(Transform tsTarger, cfg.GuideCfg.DataGuideCfg cfg)
        {
            // In target mode the finger shows and the floor and slider pieces hide, reversing any
            // earlier floor guide.
            IsShowUIFinger = true;
            IsShowFloorArrow = false;
            IsShowSlider = false;

            // 设置Anchors：AB为(0.5, 0.5)（大小和位置不一样）, 底部箭头父节点需要
            rtsArrowRoot.anchorMin = new Vector2(0.5f, 0.5f);
            rtsArrowRoot.anchorMax = new Vector2(0.5f, 0.5f);
            // The root is re-centred so the child arrow's anchoredPosition, copied from the clone,
            // is measured from the centre.
            rtsArrowRoot.transform.localPosition = Vector2.zero;

            // Only one style is visible at a time. The other is hidden with IsScaleShow.
            if (cfg.IsNormalStyle)
            {
                uiNormalArrow.SetInfo(tsTarger, cfg);
                uiLevelArrow.IsScaleShow = false;
            }
            else
            {
                uiNormalArrow.IsScaleShow = false;
                uiLevelArrow.SetInfo(tsTarger, cfg);
            }
            
            IsScaleShow = true;
        }
        
        public void SetInfo(Vector3 uiScreenPos, cfg.GuideCfg.DataGuideCfg cfg)
        {
            if (cfg.IsNormalStyle)
            {
                uiNormalArrow.SetInfo(cfg);
                uiLevelArrow.IsScaleShow = false;
            }
            else
            {
                uiNormalArrow.IsScaleShow = false;
                uiLevelArrow.SetInfo(cfg);
            }

            // With both anchors at zero, anchoredPosition is measured from the parent's lower-left
            // corner, where the projected screen point is placed.
            rtsArrowRoot.anchorMin = Vector2.zero;
            rtsArrowRoot.anchorMax = Vector2.zero;
            rtsArrowRoot.anchoredPosition = uiScreenPos;
            IsShowUIFinger = false;
            IsShowFloorArrow = true;
            IsShowSlider = false;
            IsScaleShow = true;
        }
        
        public void SetInfo(Vector2 beginPos, Vector3 screenPos, cfg.GuideCfg.DataGuideCfg cfg, bool isSetTipText = true)
        {
        }

        private void ChangePivot(RectTransform rectTransform, Vector2 newPivot)
        {
            // Moves the pivot while shifting anchoredPosition by the same amount, so the rect does
            // not move. Example: width 100, pivot x from 0.5 to 1 gives deltaPivotX 50, added to
            // x.
            float deltaPivotX = rectTransform.rect.width * (newPivot.x - rectTransform.pivot.x);
            float deltaPivotY = rectTransform.rect.height * (newPivot.y - rectTransform.pivot.y);
            rectTransform.pivot = newPivot;
            rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x + deltaPivotX, rectTransform.anchoredPosition.y + deltaPivotY);
        }
        
        private void SetAnchor(RectTransform rtsTarget, Vector2 anchorMin, Vector2 anchorMax)
        {
            // Rebases anchoredPosition across an anchor change. Both anchor offsets are anchorMin
            // scaled by the rect's own width and height. Example: size 200x100 with anchorMin
            // going from (0,0) to (1,1) adds (200,100) to the rebased position.
            Vector2 oldPivotPos = rtsTarget.pivot * rtsTarget.rect.size;
            Vector2 oldAnchorPos = new Vector2(rtsTarget.anchorMin.x * rtsTarget.rect.width, rtsTarget.anchorMin.y * rtsTarget.rect.height);
            Vector2 oldLocalPos = rtsTarget.anchoredPosition + oldPivotPos - oldAnchorPos;

            rtsTarget.anchorMin = anchorMin;
            rtsTarget.anchorMax = anchorMax;
        
            Vector2 newAnchorPos = new Vector2(anchorMin.x * rtsTarget.rect.width, anchorMin.y * rtsTarget.rect.height);
            rtsTarget.anchoredPosition = oldLocalPos - oldPivotPos + newAnchorPos;
        }

        protected override void Dispose(bool isDisposing)
        {
            // Disposes the nested arrows before the base wrapper. The fields are nulled so a
            // second Dispose skips them.
            if (uiNormalArrow != null)
            {
                uiNormalArrow.Dispose();
                uiNormalArrow = null;
            }
            
            if (uiLevelArrow  != null)
            {
                uiLevelArrow .Dispose();
                uiLevelArrow  = null;
            }
            base.Dispose(isDisposing);
        }

        /// <summary>
        /// One arrow style, made of the arrow itself, a tip with localized text, and a finger. Both
        /// the tip and the finger are counter-rotated so they stay upright whatever way the arrow
        /// turns.
        /// </summary>
        private sealed class UI_Arrow : UIGameObjectWrapper
        {
            private RectTransform rtsArrow;
            private RectTransform rtsTip;
            private RectTransform rtsUIFinger;
            private TMP_Text textTip;

            public bool IsShowUIFinger { set { rtsUIFinger.gameObject.IsScaleShow(value); } }
            
            public UI_Arrow(GameObject root) : base(root,false)
            {
                rtsArrow = GoRoot.transform as RectTransform;
                rtsTip = FindObj("ImageArrowTip").transform as RectTransform;
                rtsUIFinger = FindObj("ImageFinger").transform as RectTransform;
                textTip = GetComponent<TMP_Text>("ImageArrowTip/TextArrowTip");
            }

            public void SetInfo(Transform tsTarger, cfg.GuideCfg.DataGuideCfg cfg)
            {
                RectTransform rts = tsTarger as RectTransform;
                // A null target, or one without a RectTransform, falls back to the centred layout.
                if (rts == null)
                {
                    SetInfo(cfg);
                    return;
                }
                textTip.text = CommonUtils.GetLocalizeText(E_LocalizePrefix.Guide, cfg.Id);

                // The direction from the parent origin to the target sets the rotation. For a
                // target at (0,300), the normalized vector is (0,1), atan2 gives 90°, and the +90
                // makes it 180°. A zero position normalizes to zero, giving 90° and a centred tip
                // pivot.
                Vector3 normalizedPos = ((Vector3)rts.anchoredPosition).normalized;
                rtsArrow.anchoredPosition = rts.anchoredPosition;
                rtsArrow.localEulerAngles = new Vector3(0, 0, Mathf.Atan2(normalizedPos.y, normalizedPos.x) * Mathf.Rad2Deg + 90);
                rtsUIFinger.localEulerAngles = -rtsArrow.localEulerAngles;
                rtsTip.localEulerAngles = -rtsArrow.localEulerAngles;
                // Maps direction to a pivot in the 0..1 range. For (0,1) the pivot is (0.5,1), so
                // the tip hangs below its anchor, toward the screen centre.
                rtsTip.pivot = new Vector2((normalizedPos.x + 1) * 0.5f, (normalizedPos.y + 1) * 0.5f);
                // The configured offset is applied after rotating, in the parent's space, so it
                // shifts the arrow without changing its angle.
                rtsArrow.anchoredPosition = new Vector2(rtsArrow.anchoredPosition.x + cfg.TipOffset.X, rtsArrow.anchoredPosition.y + cfg.TipOffset.Y);
                IsScaleShow = true;
            }

            public void SetInfo(cfg.GuideCfg.DataGuideCfg cfg)
            {
                textTip.text = CommonUtils.GetLocalizeText(E_LocalizePrefix.Guide, cfg.Id);

                // The centred layout resets position and rotation, so counter-rotating the tip and
                // finger leaves them unrotated. Only the config offset moves the arrow.
                rtsArrow.transform.localPosition = Vector3.zero;
                rtsArrow.localEulerAngles = Vector3.zero;
                rtsUIFinger.localEulerAngles = -rtsArrow.localEulerAngles;
                rtsTip.localEulerAngles = -rtsArrow.localEulerAngles;
                rtsTip.pivot = new Vector2(0.5f, 0.5f);
                rtsArrow.anchoredPosition = new Vector2(rtsArrow.anchoredPosition.x + cfg.TipOffset.X, rtsArrow.anchoredPosition.y + cfg.TipOffset.Y);
                IsScaleShow = true;
            }
        }
    }
    
    /// <summary>
    /// Holds everything one refresh needs. Its properties are set only in the constructor.
    /// </summary>
    private sealed class GuideInfo
    {
        public E_GuideArrowType GuideArrowType { get; private set; }
        
        public int FloorIndex { get; private set; }
        
        public UIWindow UIWindow { get; private set; }
        
        public string Path { get; private set; }
        
        /// <summary>
        /// 克隆按钮的目标Alpha，小于0表示不替换（保持原始Alpha）
        /// </summary>
        public float ButtonTargetAlpha { get; private set; }
        public cfg.GuideCfg.DataGuideCfg Cfg { get; private set; }
        public bool IsFullMask { get; private set; }
        /// <summary>
        /// Returns false, so OnRefresh never shows the tip.
        /// </summary>
        public bool IsShowTip => false;

        /// <summary>
        /// True only when a config exists and lists at least one group to skip.
        /// </summary>
        public bool IsShowSkip
        {
            get
            {
                if (Cfg == null) return false;
                if (Cfg.SkipGroupIds.Length == 0) return false;
                return true;
            }
        }

        /// <summary>
        /// The alpha defaults to -1, which makes SetClonedButtonAlpha leave the clone's colours
        /// unchanged.
        /// </summary>
        public GuideInfo(E_GuideArrowType guideArrowType, int floorIndex, UIWindow uiWindow, string path, cfg.GuideCfg.DataGuideCfg cfg, bool isFullMask, float buttonTargetAlpha = -1)
        {
            GuideArrowType = guideArrowType;
            FloorIndex = floorIndex;
            UIWindow = uiWindow;
            Path = path;
            ButtonTargetAlpha = buttonTargetAlpha;
            Cfg = cfg;
            IsFullMask = isFullMask;
        }
    }
}
