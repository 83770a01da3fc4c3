/*
 * Unlock popup that shows one tap for each function-lock config passed to Open, filling the
 * prefab's pre-built taps in order and hiding unused ones. It closes itself after SHOW_TIME
 * seconds of accumulated update time. It also closes when any tap is clicked, and that click then
 * jumps to the tap's configured function.
 */
using System.Collections.Generic;
using PhxhSDK;
using UnityEngine;
using cfg;
using Gameplay;
using UnityEngine.UI;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using TMPro;

/// <summary>
/// 功能解锁界面
/// </summary>
public sealed class UI_FunctionLockController : UIWindow 
{
    public static async UniTask<UIWindow> Open(FunctionLockCfg.DataFunctionLock[] cfgs)
    {
        return await UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_FunctionLock,cfgs);
    }

    private List<FunctionUnlockTap> listTap;

    protected override void OnInit()
    {
        var tsListRoot = FindObj("List").transform;
        listTap = new List<FunctionUnlockTap>();
        for (var i = 0; i < tsListRoot.childCount; i++)
        {
            listTap.Add(new FunctionUnlockTap(tsListRoot.GetChild(i).gameObject,OnClose));
        }
    }

    protected override void OnShow(object data)
    {
        // Data that is not a config array leaves the taps as they were and does not reset the
        // timer.
        if (data is not FunctionLockCfg.DataFunctionLock[] cfgs) return;
        
        for (var i = 0; i < listTap.Count; i++)
        {
            // Configs beyond the number of taps are not shown.
            if (cfgs.Length > i)
                listTap[i].SetInfo(cfgs[i]);
            else
                listTap[i].IsScaleShow = false;
        }

        // The timer restarts on every show, so each popup gets the full five seconds.
        timer = 0f;
    }

    private const float SHOW_TIME = 5.0f;
    private float timer;
    protected override void OnUpdate(float dt)
    {
        // Time accumulates only while the window is visible; at 0.016s frames, it closes after
        // about 313 updates.
        if (IsHide())
            return;

        timer += dt;
        if (timer >= SHOW_TIME)
        {
            timer = 0;
            CloseWindow(false);
        }
    }

    protected override void OnRelease()
    {
        if (listTap != null)
        {
            foreach(var item in listTap)
                item.Dispose();
            
            listTap.Clear();
            listTap = null;
        }
    }

    private void OnClose()
    {
        CloseWindow();
    }

    /// <summary>
    /// 页签
    /// </summary>
    private sealed class FunctionUnlockTap : UIGameObjectWrapper
    {
        private Image imageIcon;
        private TMP_Text textName;
        private Button button;
        private RectTransform rtsRoot;
        
        private readonly System.Action clickAction;
        
        private FunctionLockCfg.DataFunctionLock cfg;
        public FunctionUnlockTap(GameObject root, System.Action click) : base(root,false)
        {
            this.clickAction = click;

            imageIcon = GetComponent<Image>("ImageIcon");
            textName = GetComponent<TMP_Text>("TextName");
            button = GetComponent<Button>("Button");
            rtsRoot = GoRoot.GetComponent<RectTransform>();
            button.BindButton(OnClick);
        }

        public async void SetInfo(FunctionLockCfg.DataFunctionLock functionLockCfg)
        {
            this.cfg = functionLockCfg;

            textName.text = CommonUtils.GetLocalizeText(E_LocalizePrefix.FunctionLockName, this.cfg.Id);
            // With a null icon path, the error is logged and the previous sprite is kept.
            if (this.cfg.IconPath == null)
                DebugUtil.LogError($"功能锁图标路径空，配置id:{functionLockCfg.Id}");
            else
                imageIcon.sprite = await LoadAssetAsync<Sprite>(this.cfg.IconPath);
            
            // These steps run only after the icon load returns. The pivot is then reset to 0 and
            // tweened to X 1 over one second, and clicks are blocked until the tween completes.
            rtsRoot.pivot = Vector3.zero;
            button.interactable = false;
            rtsRoot.DOPivotX(1.0f, 1.0f).OnComplete(() =>
            {
                button.interactable = true;
            });

            IsScaleShow = true;
        }

        private void OnClick()
        {
            // The window is closed first, and then the jump for this tap's JumpType is made.
            clickAction?.Invoke();
            
            // 调用跳转接口
            JumpToManager.JumpFunc(this.cfg.JumpType);
        }
    }
}
