/*
 * Fills a UI_LoginTipsController's fields with components under an Image_logBG root, through the
 * controller's GetComponent<T>(path). The paths follow a UI_PL phone branch with phone and code
 * inputs and a get-code button nested inside the code input. There is also a log button and a
 * Text_NoLog label.
 */
using Neo.UI;
using UnityEngine.UI;
using TMPro;
using SDLineBox;

public class UI_LoginTipsBinder
{
    public static void GetComponents(UI_LoginTipsController window)
    {
        window.Image_logBG = window.GetComponent<Image>("Image_logBG");
        window.Button_Close = window.GetComponent<Button>("Image_logBG/Button_Close");
        window.Text_PhoneLog = window.GetComponent<TMP_Text>("Image_logBG/UI_PL/Button_PhoneLog/Text_PhoneLog");
        window.InputField_PL = window.GetComponent<TMP_InputField>("Image_logBG/UI_PL/Button_PhoneLog/InputField_PL");
        window.InputField_Code = window.GetComponent<TMP_InputField>("Image_logBG/UI_PL/Button_PhoneLog/InputField_Code");
        window.Button_GetCode = window.GetComponent<Button>("Image_logBG/UI_PL/Button_PhoneLog/InputField_Code/Button_GetCode");
        window.Text_GetCode = window.GetComponent<TMP_Text>("Image_logBG/UI_PL/Button_PhoneLog/InputField_Code/Button_GetCode/Text_GetCode");
        window.Text_Info = window.GetComponent<TMP_Text>("Image_logBG/UI_PL/Button_PhoneLog/Toggle_PL/Background/Text_Info");
        // Here Text_PL sits directly under UI_PL, not under a Button_PL, and no Button_PL field is
        // bound.
        window.Text_PL = window.GetComponent<TMP_Text>("Image_logBG/UI_PL/Text_PL");
        window.Button_Log = window.GetComponent<Button>("Image_logBG/Button_Log");
        window.Text_Log = window.GetComponent<TMP_Text>("Image_logBG/Button_Log/Text_Log");
        window.Text_NoLog = window.GetComponent<TMP_Text>("Image_logBG/Text_NoLog");
    }
}
