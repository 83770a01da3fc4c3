/*
 * Static entry points for transient UI: short tips, a click shield, and one- and two-button
 * confirm dialogs, each opened through UIManager by window name. Static fields remember the open
 * confirm of each kind, so a request made while one is open is dropped until the matching Close
 * call clears the field. Tips reuse a single air-view window. Each ShowTips plays a sound, resets
 * a 1.5 second timer and reshows the window; Update counts the timer down and hides the window
 * when it runs out.
 */
using RenterelSDK;
using System.Threading.Tasks;
using UnityEngine;

public class UITipsManager : Singlenton<UITipsManager>, IUpdatable
{
    private struct TipInfo
    {
        public int ID;
        public UIWindow Window;

        public TipInfo(int id, UIWindow window)
        {
            ID = id;
            Window = window;
        }
    };

    private static UIWindow _oneConfirm;

    private static UIWindow _twoConfirm;

    private static UIWindow _curTipWindow;

    private static TipInfo _tipInfo;

    private static int _tipID;

    /// <summary>
    /// Seconds left before the tip hides; a negative value means no countdown is running.
    /// </summary>
    private static float _leftTime;

    private const float DURATION = 1.5f;

    public void Update(float dt)
    {
        // Example: after a tip, frames of 0.5 s take 1.5 to 1.0, 0.5 and 0.0; at 0.0 the tip hides
        // and the timer is set to -1, which stops the countdown. The initial value of 0 also
        // passes this check once, goes negative and then stays idle.
        if (_leftTime >= 0)
        {
            _leftTime -= dt;
            if (_leftTime <= 0)
            {
                _DoHideTip();
            }
        }
    }

    public static async void ShowTips(string content, EShowTipType showType, int position = 0)
    {
        string audioKey = ""; 
        if (showType == EShowTipType.Error)
        {
            if (Singlenton<Gameplay.Level.LevelManager>.Instance.IsInLevel)
                audioKey = "SE_ui_click_errorfight";
            else
                audioKey = "SE_ui_click_errorui";

            // An error sound stops the claim and click sounds so they do not play over it.
            AudioManager.Instance.StopByKey("SE_ui_common_claim");
            AudioManager.Instance.StopByKey("SE_ui_common_click");
        }
        
        if(showType == EShowTipType.Correct)
        {
            audioKey = "SE_ui_common_claim";
        }
        AudioManager.Instance.PlayAudio(audioKey, EAudioType.UIAudio);
        Instance._DoShowTip(content, position);
    }

    public static async Task ShowClickShield(int time)
    {
        var window = await UIManager.Instance.CreateAndOpenWindow(UINameConst.UIClickSheild, null);
        // time is in milliseconds for UniTask.Delay; zero or less leaves the shield open until
        // CloseClickShield is called.
        if (time > 0)
        {
            await Cysharp.Threading.Tasks.UniTask.Delay(time);
            window.CloseWindow();
        }
    }

    public static void CloseClickShield()
    {
        UIManager.Instance.CloseWindow(UINameConst.UIClickSheild);
    }

    public static async void ShowConfirmOne(string title, string desc, System.Delegate func)
    {
        if (_oneConfirm == null)
        {
            _oneConfirm = await UIManager.Instance.CreateAndOpenWindow(UINameConst.UINoticeOne,
            new UINoticeOneController.Data()
            {
                Title = title,
                Desc = desc,
                Func = func,
            });
        }
    }

    public static void CloseConfirmOne()
    {
        _oneConfirm.CloseWindow();
        _oneConfirm = null;
    }

    public static async void ShowConfirmTwo(string title, string desc, string buttonOkText, string buttonCancelText, System.Action okFunc = null, System.Action cancelFunc = null,UICanvasLayer canvasLayer = UICanvasLayer.Layer4)
    {
        // A destroyed Unity object compares equal to null, so a window destroyed without
        // CloseConfirmTwo can still be opened again.
        if (_twoConfirm == null || _twoConfirm.gameObject == null)
        {
            var showData = new UINoticeTwoController.ShowData()
            {
                Title = title,
                Content = desc,
                button1 = buttonOkText,
                button2 = buttonCancelText
            };
            showData.OkFunc = okFunc;
            showData.CancelFunc = cancelFunc;
            _twoConfirm = await UIManager.Instance.CreateAndOpenWindow(UINameConst.UINoticeTwo, showData);
            UICanvasLayerManager.Instance.RegisterWindow(_twoConfirm, canvasLayer);
        }
    }
    public static async void ShowConfirmTwo(UINoticeTwoController.ShowData showData, UICanvasLayer canvasLayer = UICanvasLayer.Layer4)
    {
        if (_twoConfirm == null || _twoConfirm.gameObject == null)
        {
            _twoConfirm = await UIManager.Instance.CreateAndOpenWindow(UINameConst.UINoticeTwo, showData);
            UICanvasLayerManager.Instance.RegisterWindow(_twoConfirm, canvasLayer);
        }
    }

    public static void CloseConfirmTwo()
    {
        if (_twoConfirm == null)
            return;
        _twoConfirm.CloseWindow();
        _twoConfirm = null;
    }

    private async void _DoShowTip(string content, int position)
    {
        // The timer is reset before any await, so each call gives the tip a full 1.5 seconds from
        // the latest request.
        _leftTime = DURATION;
        if (_curTipWindow == null || _curTipWindow.gameObject == false)
        {
            // The first creation passes only the text, which UIAirViewController places at anchor
            // 0.
            var curTipWindow = await UIManager.Instance.CreateAndOpenWindow(UINameConst.UIAirView, content);
            if (curTipWindow == null || curTipWindow.gameObject == null) return;
            _curTipWindow = curTipWindow; 
        }
        else
        {
            if (_curTipWindow.IsShow())
            {
                // The object[] of position then text is the form that
                // UIAirViewController.OnBeforeShow unpacks.
                _curTipWindow.CloseWindow(false);
                _curTipWindow?.ShowWindow(new object[] { position, content });
            }
            else
            {
                _curTipWindow?.ShowWindow(new object[] { position, content });
            }
        }
    }

    private void _DoHideTip()
    {
        if (_curTipWindow != null && _curTipWindow.gameObject != null)
        {
            _curTipWindow.CloseWindow(false);
            // The timer is only set here after a real hide; with no window it is already negative
            // from Update, so it stays idle.
            _leftTime = -1;
        }
    }
}
