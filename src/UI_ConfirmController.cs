/*
 * Holds the confirm window's close, cancel and confirm buttons, a content text and two black bars,
 * all assigned by UI_ConfirmBinder in OnInit.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_Confirm window: the fields its binder fills.</summary>
public class UI_ConfirmController : UIWindow
{
    public Button Button_Close;
    public Button Button_Cancel;
    public Button Button_Confirm;
    public TMP_Text Text_Content;
    public Image Image_TopBlackBar;
    public Image Image_BottomBlackBar;

    protected override void OnInit()
    {
        UI_ConfirmBinder.GetComponents(this);
    }
}
