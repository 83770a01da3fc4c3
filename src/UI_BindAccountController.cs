/*
 * Holds the account-binding window's widgets and closes the window on Close. Open creates and
 * opens the window through UIManager by its name constant. OnInit then runs the binder and only
 * after that attaches the close handler to the Button_Close the binder assigned. The mail bind and
 * unbind inputs and buttons get no handlers here.
 */
using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_BindAccount window: the fields its binder fills.</summary>
public class UI_BindAccountController : UIWindow
{
    public Image Image_BG;
    public Button Button_Close;
    public TMP_Text Text_Title;
    public PhxhSDK.RecycleView ScrollView_Item;
    public TMP_Text Text_Info;
    public Button Button_UnLock;
    public Button Button_UnBind;
    public TMP_Text Text_BindTitle;
    public TMP_Text Text_MailBind;
    public TMP_InputField InputField_MailAccount;
    public TMP_InputField InputField_BindVerifyCode;
    public Button Button_BindVerifyCodeGet;
    public TMP_InputField InputField_Pass;
    public TMP_InputField InputField_Pass_Again;
    public Button Button_Confirm;
    public TMP_Text Text_MailUnBind;
    public TMP_Text Text_UnBindInfo;
    public TMP_InputField InputField_UnBindVerifyCode;
    public Button Button_UnBindVerifyCodeGet;
    public Button Button_UnBindConfirm;

    /// <summary>
    /// Returns UIManager's UniTask so callers can await the opened window.
    /// </summary>
    public static UniTask<UIWindow> Open() => UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_BindAccount);

    protected override void OnInit()
    {
        UI_BindAccountBinder.GetComponents(this);
        // The order matters: the button is bound first and given its handler second.
        BindButton(Button_Close, () => CloseWindow());
    }
}
