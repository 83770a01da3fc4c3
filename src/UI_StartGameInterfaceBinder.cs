/*
 * Looks up the start-game screen's UI components by hierarchy path and stores each one in the
 * matching field of the controller it is given. One static method does all the work. Each
 * statement asks the controller for a component of a given type at a path relative to the window,
 * then writes the result straight into a field, with no checks in between. The paths fall into
 * four groups: the main screen; a login window with account, phone-code and email panels; a
 * separate mail window for password reset and registration; and an update tip window. The strings
 * mirror the prefab hierarchy, so renaming or moving a node there means editing the matching path
 * here.
 */
using ET;
using FunctionUI;
using UnityEngine;
using UnityEngine.UI;
using SDK;
using LocalSchema;
using DG.Tweening;
using UnityEngine.Scripting;
using TMPro;

public class UI_StartGameInterfaceBinder
{
    /// <summary>
    /// Returns nothing and tests no result, so each field receives whatever its lookup hands back.
    /// Statements are independent of one another, so their order carries no meaning.
    /// </summary>
    public static void GetComponents(UI_StartGameInterfaceController window)
    {
        // Paths are relative to the window root. This one passes through an intermediate "ImageBg"
        // node, while the start button sits directly under the root.
        window.Image_BgDark = window.GetComponent<Image>("ImageBg/Image_BgDark");
        window.Button_StartGame = window.GetComponent<Button>("Button_StartGame");
        // From here through the third-party buttons, every path starts with
        // "UI_LoginWindow/Image_LoginBg", so renaming either of those nodes breaks the whole login
        // section at once.
        window.Image_LoginBg = window.GetComponent<Image>("UI_LoginWindow/Image_LoginBg");
        window.Button_LoginClose = window.GetComponent<Button>("UI_LoginWindow/Image_LoginBg/Top/CloseButton");
        // Each login-method tab has a label and a button that are siblings under one parent node,
        // so both paths change together if a tab node is renamed.
        window.Text_AccountLogin = window.GetComponent<TMP_Text>("UI_LoginWindow/Image_LoginBg/Top/ImageBg/AccountLogin/Text_AccountLogin");
        window.Button_AccountLogin = window.GetComponent<Button>("UI_LoginWindow/Image_LoginBg/Top/ImageBg/AccountLogin/Button_AccountLogin");
        window.Text_VerifyCodeLogin = window.GetComponent<TMP_Text>("UI_LoginWindow/Image_LoginBg/Top/ImageBg/PhoneCodeLogin/Text_VerifyCodeLogin");
        window.Button_PhoneCodeLogin = window.GetComponent<Button>("UI_LoginWindow/Image_LoginBg/Top/ImageBg/PhoneCodeLogin/Button_PhoneCodeLogin");
        window.Text_EmailLogin = window.GetComponent<TMP_Text>("UI_LoginWindow/Image_LoginBg/Top/ImageBg/EmailLogin/Text_EmailLogin");
        window.Button_EmailLogin = window.GetComponent<Button>("UI_LoginWindow/Image_LoginBg/Top/ImageBg/EmailLogin/Button_EmailLogin");
        // This button hangs directly off "Top", outside the "ImageBg" strip that holds the three
        // tabs.
        window.Button_Debug = window.GetComponent<Button>("UI_LoginWindow/Image_LoginBg/Top/Button_Debug");
        window.InputField_Account = window.GetComponent<TMP_InputField>("UI_LoginWindow/Image_LoginBg/AccountPanel/Mid/Account/InputField_Account");
        // The icon images are looked up beneath their input fields, so each icon must stay a child
        // of its field.
        window.Image_AccountIcon = window.GetComponent<Image>("UI_LoginWindow/Image_LoginBg/AccountPanel/Mid/Account/InputField_Account/Image_AccountIcon");
        window.InputField_Password = window.GetComponent<TMP_InputField>("UI_LoginWindow/Image_LoginBg/AccountPanel/Mid/Password/InputField_Password");
        window.Image_PasswordIcon = window.GetComponent<Image>("UI_LoginWindow/Image_LoginBg/AccountPanel/Mid/Password/InputField_Password/Image_PasswordIcon");
        window.Toggle_RememberPassword = window.GetComponent<Toggle>("UI_LoginWindow/Image_LoginBg/AccountPanel/Mid/Info/RememberPassword/Toggle_RememberPassword");
        // The label here is a child of its toggle, while the agreement label below is a sibling of
        // its toggle, which is why the two paths are shaped differently.
        window.Text_RememberPassword = window.GetComponent<TMP_Text>("UI_LoginWindow/Image_LoginBg/AccountPanel/Mid/Info/RememberPassword/Toggle_RememberPassword/Text_RememberPassword");
        window.Toggle_Agreement_1 = window.GetComponent<Toggle>("UI_LoginWindow/Image_LoginBg/AccountPanel/Mid/Info/Agreement/Toggle_Agreement_1");
        window.Text_Agreement_1 = window.GetComponent<TMP_Text>("UI_LoginWindow/Image_LoginBg/AccountPanel/Mid/Info/Agreement/Text_Agreement_1");
        // The _1 and _2 suffixes separate the account panel's controls from the phone-code panel's
        // controls of the same kind.
        window.Button_UnLogin_1 = window.GetComponent<Button>("UI_LoginWindow/Image_LoginBg/AccountPanel/Bottom/Button_UnLogin_1");
        window.Button_Login_1 = window.GetComponent<Button>("UI_LoginWindow/Image_LoginBg/AccountPanel/Bottom/Button_Login_1");
        window.InputField_PhoneNumber = window.GetComponent<TMP_InputField>("UI_LoginWindow/Image_LoginBg/PhoneCodePanel/Mid/Phone/InputField_PhoneNumber");
        window.Image_PhoneIcon = window.GetComponent<Image>("UI_LoginWindow/Image_LoginBg/PhoneCodePanel/Mid/Phone/InputField_PhoneNumber/Image_PhoneIcon");
        window.InputField_VerifyCode = window.GetComponent<TMP_InputField>("UI_LoginWindow/Image_LoginBg/PhoneCodePanel/Mid/VerifyCode/InputField_VerifyCode");
        window.Image_VerifyCodeIcon = window.GetComponent<Image>("UI_LoginWindow/Image_LoginBg/PhoneCodePanel/Mid/VerifyCode/InputField_VerifyCode/Image_VerifyCodeIcon");
        // Two buttons are bound under the same VerifyCode node, one plain and one with "Cooling"
        // in its name. Both are fetched every time, whichever is currently shown.
        window.Button_GetVerifyCode = window.GetComponent<Button>("UI_LoginWindow/Image_LoginBg/PhoneCodePanel/Mid/VerifyCode/Button_GetVerifyCode");
        window.Button_GetVerifyCodeCooling = window.GetComponent<Button>("UI_LoginWindow/Image_LoginBg/PhoneCodePanel/Mid/VerifyCode/Button_GetVerifyCodeCooling");
        window.Toggle_Agreement_2 = window.GetComponent<Toggle>("UI_LoginWindow/Image_LoginBg/PhoneCodePanel/Mid/Info/Agreement/Toggle_Agreement_2");
        window.Text_Agreement_2 = window.GetComponent<TMP_Text>("UI_LoginWindow/Image_LoginBg/PhoneCodePanel/Mid/Info/Agreement/Text_Agreement_2");
        window.Button_UnLogin_2 = window.GetComponent<Button>("UI_LoginWindow/Image_LoginBg/PhoneCodePanel/Bottom/Button_UnLogin_2");
        window.Button_Login_2 = window.GetComponent<Button>("UI_LoginWindow/Image_LoginBg/PhoneCodePanel/Bottom/Button_Login_2");
        // The email panel's inputs and its two middle buttons sit directly under Mid, without the
        // per-field parent nodes the other two panels use.
        window.InputField_Email = window.GetComponent<TMP_InputField>("UI_LoginWindow/Image_LoginBg/EmailPanel/Mid/InputField_Email");
        window.InputField_EmailCode = window.GetComponent<TMP_InputField>("UI_LoginWindow/Image_LoginBg/EmailPanel/Mid/InputField_EmailCode");
        window.Button_ResetPass = window.GetComponent<Button>("UI_LoginWindow/Image_LoginBg/EmailPanel/Mid/Button_ResetPass");
        window.Button_Register = window.GetComponent<Button>("UI_LoginWindow/Image_LoginBg/EmailPanel/Mid/Button_Register");
        window.Button_Login = window.GetComponent<Button>("UI_LoginWindow/Image_LoginBg/EmailPanel/Bottom/Button_Login");
        // The third-party buttons share one parent, Bottom/LogAccountNode, which is a sibling of
        // the three panels rather than part of any one of them.
        window.Button_AppleClick = window.GetComponent<Button>("UI_LoginWindow/Image_LoginBg/Bottom/LogAccountNode/Button_AppleClick");
        window.Button_FacebookClick = window.GetComponent<Button>("UI_LoginWindow/Image_LoginBg/Bottom/LogAccountNode/Button_GoogleClick");
        window.Button_GoogleClick = window.GetComponent<Button>("UI_LoginWindow/Image_LoginBg/Bottom/LogAccountNode/Button_GoogleClick");
        // Switches to a second root, "UI_MailLogin/Bg", which is not inside the login window. Its
        // ResetWord section is bound first, then RegisterAccount.
        window.Text_MailReset = window.GetComponent<TMP_Text>("UI_MailLogin/Bg/ResetWord/Text_MailReset");
        window.InputField_MailAccount = window.GetComponent<TMP_InputField>("UI_MailLogin/Bg/ResetWord/InputField_MailAccount");
        window.InputField_EmailVerifyCode = window.GetComponent<TMP_InputField>("UI_MailLogin/Bg/ResetWord/InputField_EmailVerifyCode");
        window.Button_VerifyCodeRequest = window.GetComponent<Button>("UI_MailLogin/Bg/ResetWord/Button_VerifyCodeRequest");
        window.InputField_OldPass = window.GetComponent<TMP_InputField>("UI_MailLogin/Bg/ResetWord/InputField_OldPass");
        window.InputField_Pass = window.GetComponent<TMP_InputField>("UI_MailLogin/Bg/ResetWord/InputField_Pass");
        window.InputField_PassAgain = window.GetComponent<TMP_InputField>("UI_MailLogin/Bg/ResetWord/InputField_PassAgain");
        window.Text_MailBind = window.GetComponent<TMP_Text>("UI_MailLogin/Bg/RegisterAccount/Text_MailBind");
        window.InputField_RegisterMailAccount = window.GetComponent<TMP_InputField>("UI_MailLogin/Bg/RegisterAccount/InputField_RegisterMailAccount");
        window.InputField_RegisterVerifyCode = window.GetComponent<TMP_InputField>("UI_MailLogin/Bg/RegisterAccount/InputField_RegisterVerifyCode");
        window.Button_VerifyCodeGet = window.GetComponent<Button>("UI_MailLogin/Bg/RegisterAccount/Button_VerifyCodeGet");
        window.InputField_RegistPass = window.GetComponent<TMP_InputField>("UI_MailLogin/Bg/RegisterAccount/InputField_RegistPass");
        window.InputField_RegistPassAgain = window.GetComponent<TMP_InputField>("UI_MailLogin/Bg/RegisterAccount/InputField_RegistPassAgain");
        // This button sits under Bg itself rather than inside either section, so one confirm
        // button is bound for both.
        window.Button_EmailConfirm = window.GetComponent<Button>("UI_MailLogin/Bg/Button_EmailConfirm");
        // A third root, the update tip window, has its own confirm and cancel buttons, separate
        // from the login controls.
        window.Image_UpdateBg = window.GetComponent<Image>("UI_UpdateTipWindow/Image_UpdateBg");
        window.Button_Confirm = window.GetComponent<Button>("UI_UpdateTipWindow/Image_UpdateBg/Bottom/Button_Confirm");
        window.Button_Cancle = window.GetComponent<Button>("UI_UpdateTipWindow/Image_UpdateBg/Bottom/Button_Cancle");
        // The remaining lookups return to the main screen, either at the window root or under
        // "Info".
        window.Image_BottomLine = window.GetComponent<Image>("Image_BottomLine");
        window.Button_KeFu = window.GetComponent<Button>("Button_KeFu");
        window.Button_UserCenter = window.GetComponent<Button>("Button_UserCenter");
        window.Button_Notice = window.GetComponent<Button>("Button_Notice");
        window.Text_UID = window.GetComponent<TMP_Text>("Info/Text_UID");
        window.Text_Version = window.GetComponent<TMP_Text>("Info/Text_Version");
        window.Button_AgeTip = window.GetComponent<Button>("Button_AgeTip");
    }
}
