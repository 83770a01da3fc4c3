using TMPro;
using UnityEngine.UI;

/// <summary>The UI_CameraChange window: the fields its binder fills.</summary>
public class UI_CameraChangeController : UIWindow
{
    public Image Image_BG;
    public TMP_Text Text_Title;
    public Button Button_Close;
    public Button Button_Comfirm;
    public TMP_Text Text_Comfirm;

    protected override void OnInit()
    {
        UI_CameraChangeBinder.GetComponents(this);
    }
}
