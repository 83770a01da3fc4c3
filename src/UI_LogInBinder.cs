/*
 * Fills a UI_LogInController's fields with components found by path under Image_Login_BG, using
 * the controller's GetComponent<T>(path). The top-level buttons Play, PlayerCentre and Notice come
 * first. They are followed by the Image_logBG panel and its two subtrees, UI_AL with account and
 * password inputs and UI_PL with phone, code input and a get-code button. Button_Log and
 * Button_Close sit directly under Image_logBG, outside both subtrees. The controller has these
 * references only after this method returns.
 */
using Neo.UI;
using UnityEngine.UI;
using TMPro;
using SDLineBox;

public class UI_LogInBinder
{
    public static void GetComponents(UI_LogInController window)
    {
        window.Image_Login_BG = window.GetComponent<Image>("Image_Login_BG");
        window.Button_Play = window.GetComponent<Button>("Image_Login_BG/Button_Play");
        window.Text_Play = window.GetComponent<TMP_Text>("Image_Login_BG/Button_Play/Text_Play");
        window.Button_PlayerCentre = window.GetComponent<Button>("Image_Login_BG/Button_PlayerCentre");
        window.Text_PlayerCentre = window.GetComponent<TMP_Text>("Image_Login_BG/Button_PlayerCentre/Text_PlayerCentre");
        window.Button_Notice = window.GetComponent<Button>("Image_Login_BG/Button_Notice");
        window.Text_Notice = window.GetComponent<TMP_Text>("Image_Login_BG/Button_Notice/Text_Notice");
        window.Image_logBG = window.GetComponent<Image>("Image_Login_BG/Image_logBG");
        window.Button_Close = window.GetComponent<Button>("Image_Login_BG/Image_logBG/Button_Close");
        // The UI_AL entries bind the account branch; the input fields use TMP_InputField, while
        // labels use TMP_Text.
        window.Text_AccountLog = window.GetComponent<TMP_Text>("Image_Login_BG/Image_logBG/UI_AL/Button_AccountLog/Text_AccountLog");
        window.InputField_AL = window.GetComponent<TMP_InputField>("Image_Login_BG/Image_logBG/UI_AL/Button_AccountLog/InputField_AL");
        window.InputField_Pass = window.GetComponent<TMP_InputField>("Image_Login_BG/Image_logBG/UI_AL/Button_AccountLog/InputField_Pass");
        window.Text_Info = window.GetComponent<TMP_Text>("Image_Login_BG/Image_logBG/UI_AL/Button_AccountLog/Toggle_AL/Background/Text_Info");
        window.Button_AL = window.GetComponent<Button>("Image_Login_BG/Image_logBG/UI_AL/Button_AL");
        window.Text_AL = window.GetComponent<TMP_Text>("Image_Login_BG/Image_logBG/UI_AL/Button_AL/Text_AL");
        // The UI_PL entries bind the phone branch, which has the same shape as UI_AL plus the
        // get-code button.
        window.Text_PhoneLog = window.GetComponent<TMP_Text>("Image_Login_BG/Image_logBG/UI_PL/Button_PhoneLog/Text_PhoneLog");
        window.InputField_PL = window.GetComponent<TMP_InputField>("Image_Login_BG/Image_logBG/UI_PL/Button_PhoneLog/InputField_PL");
        window.InputField_Code = window.GetComponent<TMP_InputField>("Image_Login_BG/Image_logBG/UI_PL/Button_PhoneLog/InputField_Code");
        // The get-code button is nested under InputField_Code, so its path and its label's path
        // both pass through that input field.
        window.Button_GetCode = window.GetComponent<Button>("Image_Login_BG/Image_logBG/UI_PL/Button_PhoneLog/InputField_Code/Button_GetCode");
        window.Text_GetCode = window.GetComponent<TMP_Text>("Image_Login_BG/Image_logBG/UI_PL/Button_PhoneLog/InputField_Code/Button_GetCode/Text_GetCode");
        window.Text_Info = window.GetComponent<TMP_Text>("Image_Login_BG/Image_logBG/UI_PL/Button_PhoneLog/Toggle_PL/Background/Text_Info");
        window.Button_PL = window.GetComponent<Button>("Image_Login_BG/Image_logBG/UI_PL/Button_PL");
        window.Text_PL = window.GetComponent<TMP_Text>("Image_Login_BG/Image_logBG/UI_PL/Button_PL/Text_PL");
        // Button_Log and its label sit directly under Image_logBG, so this button is outside both
        // UI_AL and UI_PL.
        window.Button_Log = window.GetComponent<Button>("Image_Login_BG/Image_logBG/Button_Log");
        window.Text_Log = window.GetComponent<TMP_Text>("Image_Login_BG/Image_logBG/Button_Log/Text_Log");
    }
}
