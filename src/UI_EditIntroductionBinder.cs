/// <summary>
/// Fills six widget fields of a UI_EditIntroductionController through the window's GetComponent,
/// using Image_Bg paths whose last segment equals each field name.
/// </summary>
public class UI_EditIntroductionBinder
{
    public static void GetComponents(UI_EditIntroductionController window)
    {
        window.Image_Bg = window.GetComponent<UnityEngine.UI.Image>("Image_Bg");
        window.Button_Close = window.GetComponent<UnityEngine.UI.Button>("Image_Bg/Button_Close");
        window.Text_Title = window.GetComponent<TMPro.TMP_Text>("Image_Bg/Text_Title");
        // This is the one text-entry widget here, and it is looked up as a TMPro.TMP_InputField.
        window.InputField_Introduction = window.GetComponent<TMPro.TMP_InputField>("Image_Bg/InputField_Introduction");
        window.Text_Tip = window.GetComponent<TMPro.TMP_Text>("Image_Bg/Text_Tip");
        window.Button_Confirm = window.GetComponent<UnityEngine.UI.Button>("Image_Bg/Button_Confirm");
    }
}
