/*
 * Shows an age tip in a scroll view and closes the window when Confirm is pressed.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_AgeTip window: the fields its binder fills.</summary>
public class UI_AgeTipController : UIWindow
{
    public Image Image_BG;
    public TMP_Text Text_Title;
    public PhxhSDK.PhxhScrollView ScrollView_AgeTip;
    public TMP_Text Text_Content;
    public Button Button_Confirm;
    public TMP_Text Text_Confirm;

    protected override void OnInit()
    {
        UI_AgeTipBinder.GetComponents(this);
        // This runs after the binder, so Button_Confirm has already been assigned when BindButton
        // receives it.
        BindButton(Button_Confirm, () => CloseWindow());
    }
}
