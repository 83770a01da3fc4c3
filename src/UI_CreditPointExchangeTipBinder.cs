/// <summary>
/// Fills the nine widget fields of a UI_CreditPointExchangeTipController with one GetComponent call
/// on the window per field, using a slash-separated node path whose last segment is always the
/// field's own name.
/// </summary>
public class UI_CreditPointExchangeTipBinder
{
    public static void GetComponents(UI_CreditPointExchangeTipController window)
    {
        window.Image_BG = window.GetComponent<UnityEngine.UI.Image>("Image_BG");
        window.Image_TitleBg = window.GetComponent<UnityEngine.UI.Image>("Image_BG/Image_TitleBg");
        // Text_Title is a sibling of Image_TitleBg under Image_BG rather than its child, so moving
        // the title background in the hierarchy does not carry the title text with it.
        window.Text_Title = window.GetComponent<TMPro.TMP_Text>("Image_BG/Text_Title");
        window.Text_Desc = window.GetComponent<TMPro.TMP_Text>("Image_BG/Text_Desc");
        window.Image_Line = window.GetComponent<UnityEngine.UI.Image>("Image_BG/Image_Line");
        window.Button_Cancel = window.GetComponent<UnityEngine.UI.Button>("Button_Cancel");
        window.Text_Cancel = window.GetComponent<TMPro.TMP_Text>("Button_Cancel/Text_Cancel");
        window.Button_Confirm = window.GetComponent<UnityEngine.UI.Button>("Button_Confirm");
        window.Text_Confirm = window.GetComponent<TMPro.TMP_Text>("Button_Confirm/Text_Confirm");
    }
}
