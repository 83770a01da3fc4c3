/*
 * Assigns the dialog's widgets by path: a background, a title, a description and three buttons
 * (confirm, cancel and wait). Each button is followed by the label nested inside it. All paths
 * after the first start with Image_BG.
 */
using UnityEngine.UI;

/// <summary>
/// Fills the two-button confirm dialog.
/// </summary>
public class UINoticeTwoBinder
{
    public static void GetComponents(UINoticeTwoController window)
    {
        window.Image_BG = window.GetComponent<Image>("Image_BG");
        window.Text_Title = window.GetComponent<TMPro.TMP_Text>("Image_BG/Text_Title");
        window.Text_Desc = window.GetComponent<TMPro.TMP_Text>("Image_BG/Text_Desc");
        window.Button_Confirm = window.GetComponent<Button>("Image_BG/Button_Confirm");
        window.Text_Confirm = window.GetComponent<TMPro.TMP_Text>("Image_BG/Button_Confirm/Text_Confirm");
        window.Button_Cancel = window.GetComponent<Button>("Image_BG/Button_Cancel");
        window.Text_Cancel = window.GetComponent<TMPro.TMP_Text>("Image_BG/Button_Cancel/Text_Cancel");
        // Wait follows the same button-then-label nesting as confirm and cancel.
        window.Button_Wait = window.GetComponent<Button>("Image_BG/Button_Wait");
        window.Text_Wait = window.GetComponent<TMPro.TMP_Text>("Image_BG/Button_Wait/Text_Wait");
    }
}
