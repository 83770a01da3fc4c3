/*
 * A one-button notice window. OnShow copies the title and description from a Data value and keeps
 * its delegate. A click on Confirm or Cancel runs that delegate, then asks UITipsManager to close
 * the window.
 */
using UnityEngine;
using UnityEngine.UI;
using static Gameplay.TestColocated;

public class UINoticeOneController : UIWindow
{
    public Image Image_BG;
    public TMPro.TMP_Text Text_Title;
    public TMPro.TMP_Text Text_Desc;
    public Button Button_Confirm;
    public TMPro.TMP_Text Text_Confirm;
    public Button Button_Cancel;

    /// <summary>
    /// Held as a Delegate, but OnClickOk only invokes it when it is a parameterless System.Action.
    /// </summary>
    System.Delegate _okFunc;

    public struct Data
    {
        public System.Delegate Func;
        public string Title;
        public string Desc;
    }

    #region 生命周期相关
    protected override void OnInit()
    {
        UINoticeOneBinder.GetComponents(this);
        BindButton(Button_Confirm, OnClickOk);
        BindButton(Button_Cancel, OnClickOk);
    }

    // 自定义 show。打开窗口的时候会调用
    protected override void OnShow(object data = null)
    {
        if (data is Data info)
        {
            _okFunc = info.Func;
            Text_Title.text = info.Title;
            Text_Desc.text = info.Desc;
        }
    }

    protected override void OnRefresh(object data = null)
    {
    }
    #endregion

    protected override void OnHide()
    {
    }


    void OnClickOk()
    {
        if (_okFunc is System.Action action)
        {
            action();
        }
        UITipsManager.CloseConfirmOne();
    }
}
