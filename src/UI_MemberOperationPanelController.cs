/*
 * Declares the member operation dialog's view fields (name, current and changed job texts, and
 * close, cancel and confirm buttons), which the binder assigns in OnInit.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_MemberOperationPanel window: the fields its binder fills.</summary>
public class UI_MemberOperationPanelController : UIWindow
{
    public Image Image_BG;
    public TMP_Text Text_Desc;
    public Image Image_Bg;
    public TMP_Text Text_MemberName;
    public TMP_Text Text_CurrentJob;
    public TMP_Text Text_ChangeJob;
    public TMP_Text Text_Description;
    public Button Button_Close;
    public Button Button_Cancel;
    public Button Button_Confirm;

    protected override void OnInit()
    {
        // No button handlers are bound here.
        UI_MemberOperationPanelBinder.GetComponents(this);
    }
}
