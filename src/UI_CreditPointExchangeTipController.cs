/*
 * Holds the credit point exchange tip's title, description, line image and the cancel and confirm
 * buttons with their labels. Its binder assigns them all in OnInit, and no handlers are attached.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_CreditPointExchangeTip window: the fields its binder fills.</summary>
public class UI_CreditPointExchangeTipController : UIWindow
{
    public Image Image_BG;
    public Image Image_TitleBg;
    public TMP_Text Text_Title;
    public TMP_Text Text_Desc;
    public Image Image_Line;
    public Button Button_Cancel;
    public TMP_Text Text_Cancel;
    public Button Button_Confirm;
    public TMP_Text Text_Confirm;

    protected override void OnInit()
    {
        UI_CreditPointExchangeTipBinder.GetComponents(this);
    }
}
