/*
 * A two-button confirm dialog with an optional countdown button. OnShow copies a ShowData value
 * into _data and the labels, and seeds _waitTime from WaitTime. In Wait mode, OnUpdate counts that
 * time down each frame and rewrites the countdown label, then hides the wait button once it
 * reaches zero. Confirm and Cancel invoke their callbacks and close through
 * UITipsManager.CloseConfirmTwo; the wait button only invokes its own callback.
 */
using UnityEngine;
using UnityEngine.UI;
using static Gameplay.TestColocated;

public class UINoticeTwoController : UIWindow
{
    public enum ShowMode
    {
        Normal = 0,
        Wait = 1,
    }
    public struct ShowData
    {
        public string Title;
        public string Content;
        public string button1;
        public string button2;
        public string buttonWait;//倒计时按钮
        public System.Action OkFunc;
        public System.Action CancelFunc;
        public float WaitTime;
        public System.Action WaitFunc;
        public ShowMode Mode;
    }

    public Image Image_BG;
    public TMPro.TMP_Text Text_Title;
    public TMPro.TMP_Text Text_Desc;
    public Button Button_Confirm;
    public TMPro.TMP_Text Text_Confirm;
    public Button Button_Cancel;
    public Button Button_Wait;
    public TMPro.TMP_Text Text_Wait;
    public TMPro.TMP_Text Text_Cancel;

    private ShowData _data;
    private float _waitTime;


    #region 生命周期相关

    // 因为这是每个窗口都有的函数，所以这里放的是生成的代码。而自定义的代码放在了 OnShow 里
    protected override void OnInit()
    {
        UINoticeTwoBinder.GetComponents(this);
        BindButton(Button_Confirm, _OnClickOk);
        BindButton(Button_Cancel, _OnClickCancel);
        BindButton(Button_Wait, _OnClickWait);
    }

    // 自定义 show。打开窗口的时候会调用
    protected override void OnShow(object data = null)
    {
        // With null data the previous _data is kept, so showing again without data repeats the
        // last texts; non-null data must be a boxed ShowData for the cast to succeed.
        if (data != null)
        {
            _data = (ShowData)data;
        }

        Text_Title.text = _data.Title;
        Text_Desc.text = _data.Content;
        Text_Confirm.text = _data.button1;
        Text_Cancel.text = _data.button2;
        _waitTime = _data.WaitTime;
        // The seconds shown are rounded up: 2.1 s left displays 3, and 0.4 s displays 1.
        Text_Wait.text = string.Format(CommonUtils.GetLocalizeText("set_delete_wait"), Mathf.CeilToInt(_waitTime).ToString());
        if(_data.Mode == ShowMode.Wait)
        {
            Button_Wait.gameObject.SetActive(true);
        }
        else
        {
            Button_Wait.gameObject.SetActive(false);
        }
    }



    // 不是必须的函数，需要时才决定实现【更新】
    protected override void OnUpdate(float dt)
    {
        if(_data.Mode == ShowMode.Wait)
        {
            // Once the remaining time is zero or below, the label stops updating and the wait
            // button is hidden on every frame.
            if (_waitTime > 0)
            {
                _waitTime -= dt;
                Text_Wait.text = string.Format(CommonUtils.GetLocalizeText("set_delete_wait"), Mathf.CeilToInt(_waitTime).ToString());
            }
            else
            {
                Button_Wait.gameObject.SetActive(false);
            }   
        }
    }
    #endregion

    private void _OnClickOk()
    {
        _data.OkFunc?.Invoke();
        UITipsManager.CloseConfirmTwo();
    }

    private void _OnClickCancel()
    {
        _data.CancelFunc?.Invoke();
        UITipsManager.CloseConfirmTwo();
    }

    private void _OnClickWait()
    {
        _data.WaitFunc?.Invoke();
    }
}
