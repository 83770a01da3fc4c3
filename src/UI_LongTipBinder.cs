/*
 * Binds a UI_LongTipController's background Image and its child Text_Info through the controller's
 * GetComponent<T>(path).
 */
using Neo.UI;
using UnityEngine.UI;
using TMPro;
using SDLineBox;

public class UI_LongTipBinder
{
    public static void GetComponents(UI_LongTipController window)
    {
        window.Image_Bg = window.GetComponent<Image>("Image_Bg");
        window.Text_Info = window.GetComponent<TMP_Text>("Image_Bg/Text_Info");
    }
}
