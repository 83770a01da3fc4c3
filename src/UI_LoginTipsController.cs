/*
 * Holds the login tips window's view references: a phone login with number and code fields and a
 * get-code button. The binder fills them in OnInit, and the close button then gets CloseWindow.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_LoginTips window: the fields its binder fills.</summary>
public class UI_LoginTipsController : UIWindow
{
    public Image Image_logBG;
    public Button Button_Close;
    public TMP_Text Text_PhoneLog;
    public TMP_InputField InputField_PL;
    public TMP_InputField InputField_Code;
    public Button Button_GetCode;
    public TMP_Text Text_GetCode;
    public TMP_Text Text_Info;
    public TMP_Text Text_PL;
    public Button Button_Log;
    public TMP_Text Text_Log;
    public TMP_Text Text_NoLog;

    protected override void OnInit()
    {
        UI_LoginTipsBinder.GetComponents(this);
        BindButton(Button_Close, () => CloseWindow());
    }
}
