using TMPro;
using UnityEngine.UI;

/// <summary>The UI_CdkChangePanel window: the fields its binder fills.</summary>
public class UI_CdkChangePanelController : UIWindow
{
    public Image Image_BG;
    public TMP_Text Text_Title;
    public TMP_InputField InputField_CDK;
    public Button Button_Cancel;
    public Button Button_Confirm;
    public Button Button_Close;

    protected override void OnInit()
    {
        UI_CdkChangePanelBinder.GetComponents(this);
    }
}
