/*
 * Gift-code redemption window: the redeem button sends the input field's text to
 * NetHelper.GiftCode, and the return button closes the window.
 */
using PhxhSDK;
using UnityEngine;
using Cysharp.Threading.Tasks;
using TMPro;
using cfg;
using UnityEngine.UI;
using Gameplay.Net;
public class UIGiftCodeController : UIWindow
{
    /// <summary>
    /// 输入框
    /// </summary>
    public TMP_InputField InputField_LogIn;
    public TMP_Text Text_DuiHuanMaitle;//标题
    protected override void OnInit()
    {
        UIGiftCodeBinder.GetComponents(this);
        BindButton(GetComponent<Button>("bg/DuiHuanBtn"), OnDuiHuanBtnClick);
        BindButton(GetComponent<Button>("ReturnBtn"), OnReturnBtnClick);
    }

    private void OnReturnBtnClick()
    {
        CloseWindow();
    }

    private void OnDuiHuanBtnClick()
    {
        // The text is sent exactly as typed, because no trimming or empty-input check is done
        // here.
        NetHelper.GiftCode(InputField_LogIn.text);
    }

    protected override void OnShow(object data = null)
    {

    }

    protected override void OnRefresh(object data = null)
    {
    }

    protected override void OnHide()
    {

    }
}
