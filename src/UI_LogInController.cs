/*
 * Holds the login window's view references, filled by the binder in OnInit, and binds the close
 * button to close the window. The fields cover play, player centre and notice buttons, an account
 * login with name and password, and a phone login with number, code and a get-code button.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_LogIn window: the fields its binder fills.</summary>
public class UI_LogInController : UIWindow
{
    public Image Image_Login_BG;
    public Button Button_Play;
    public TMP_Text Text_Play;
    public Button Button_PlayerCentre;
    public TMP_Text Text_PlayerCentre;
    public Button Button_Notice;
    public TMP_Text Text_Notice;
    public Image Image_logBG;
    public Button Button_Close;
    public TMP_Text Text_AccountLog;
    public TMP_InputField InputField_AL;
    public TMP_InputField InputField_Pass;
    public TMP_Text Text_Info;
    public Button Button_AL;
    public TMP_Text Text_AL;
    public TMP_Text Text_PhoneLog;
    public TMP_InputField InputField_PL;
    public TMP_InputField InputField_Code;
    public Button Button_GetCode;
    public TMP_Text Text_GetCode;
    public Button Button_PL;
    public TMP_Text Text_PL;
    public Button Button_Log;
    public TMP_Text Text_Log;

    protected override void OnInit()
    {
        UI_LogInBinder.GetComponents(this);
        // Comes after the binder, which sets Button_Close.
        BindButton(Button_Close, () => CloseWindow());
    }
}
