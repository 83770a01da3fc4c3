using TMPro;
using UnityEngine.UI;

/// <summary>The start screen: the fields its binder fills.</summary>
public class UI_StartGameInterfaceController : UIWindow
{
    public Image Image_BgDark;
    public Button Button_StartGame;
    public Image Image_LoginBg;
    public Button Button_LoginClose;
    public TMP_Text Text_AccountLogin;
    public Button Button_AccountLogin;
    public TMP_Text Text_VerifyCodeLogin;
    public Button Button_PhoneCodeLogin;
    public TMP_Text Text_EmailLogin;
    public Button Button_EmailLogin;
    public Button Button_Debug;
    public TMP_InputField InputField_Account;
    public Image Image_AccountIcon;
    public TMP_InputField InputField_Password;
    public Image Image_PasswordIcon;
    public Toggle Toggle_RememberPassword;
    public TMP_Text Text_RememberPassword;
    public Toggle Toggle_Agreement_1;
    public TMP_Text Text_Agreement_1;
    public Button Button_UnLogin_1;
    public Button Button_Login_1;
    public TMP_InputField InputField_PhoneNumber;
    public Image Image_PhoneIcon;
    public TMP_InputField InputField_VerifyCode;
    public Image Image_VerifyCodeIcon;
    public Button Button_GetVerifyCode;
    public Button Button_GetVerifyCodeCooling;
    public Toggle Toggle_Agreement_2;
    public TMP_Text Text_Agreement_2;
    public Button Button_UnLogin_2;
    public Button Button_Login_2;
    public TMP_InputField InputField_Email;
    public TMP_InputField InputField_EmailCode;
    public Button Button_ResetPass;
    public Button Button_Register;
    public Button Button_Login;
    public Button Button_AppleClick;
    public Button Button_FacebookClick;
    public Button Button_GoogleClick;
    public TMP_Text Text_MailReset;
    public TMP_InputField InputField_MailAccount;
    public TMP_InputField InputField_EmailVerifyCode;
    public Button Button_VerifyCodeRequest;
    public TMP_InputField InputField_OldPass;
    public TMP_InputField InputField_Pass;
    public TMP_InputField InputField_PassAgain;
    public TMP_Text Text_MailBind;
    public TMP_InputField InputField_RegisterMailAccount;
    public TMP_InputField InputField_RegisterVerifyCode;
    public Button Button_VerifyCodeGet;
    public TMP_InputField InputField_RegistPass;
    public TMP_InputField InputField_RegistPassAgain;
    public Button Button_EmailConfirm;
    public Image Image_UpdateBg;
    public Button Button_Confirm;
    public Button Button_Cancle;
    public Image Image_BottomLine;
    public Button Button_KeFu;
    public Button Button_UserCenter;
    public Button Button_Notice;
    public TMP_Text Text_UID;
    public TMP_Text Text_Version;
    public Button Button_AgeTip;

    protected override void OnInit()
    {
        UI_StartGameInterfaceBinder.GetComponents(this);
    }
}
