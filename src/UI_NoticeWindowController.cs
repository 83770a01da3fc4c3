/*
 * A plain confirmation window whose fields are filled by UI_NoticeWindowBinder in OnInit.
 * Confirming closes it and opens the real-name identification window. Going back sends the
 * ClosePayToSignatoryMonthCardWindow event before the default back handling.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Framework.Utility;
using Framework.Utility.OC;
using Framework.Utility.RedPoint;
using Gameplay;
using GameWrapper;
using PhxhSDK;
using PhxhSDK.DataGenerator;
using PhxhSDK.RecycleViewComponent;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UI_NoticeWindowController : UIWindow
{
    public Image Image_Bg;
    public TMP_Text Text_Title;
    public TMP_Text Text_Info;
    public Button Button_Confirm;

    public static async UniTask<UIWindow> Open()
    {
        return await UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_NoticeWindow);
    }

    protected override void OnInit()
    {
        UI_NoticeWindowBinder.GetComponents(this);
        BindButton(Button_Confirm, OnClickButton_Confirm);
    }

    /// <summary>
    /// 窗口显示时的回调
    /// </summary>
    /// <param name="data">传入的数据</param>
    protected override void OnShow(object data = null)
    {
    }

    /// <summary>
    /// 窗口刷新时的回调
    /// </summary>
    /// <param name="data">传入的数据</param>
    protected override void OnRefresh(object data = null)
    {
    }

    /// <summary>
    /// 窗口隐藏时的回调
    /// </summary>
    protected override void OnHide()
    {
    }

    private void OnClickButton_Confirm()
    {
        // Closes this window first, then opens the next one without awaiting it.
        CloseWindow(true);
        UI_RealNameIdentifyController.Open().Forget();
    }

    protected override UniTask<bool> OnBack()
    {
        // The event is sent before base.OnBack is called, whatever that call then returns.
        Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.ClosePayToSignatoryMonthCardWindow);
        return base.OnBack();
    }
}
