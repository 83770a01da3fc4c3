using TMPro;
using UnityEngine.UI;

/// <summary>The UI_VehicleChoose window: the fields its binder fills.</summary>
public class UI_VehicleChooseController : UIWindow
{
    public Button Button_Back;
    public Button Button_Home;
    public Image Image_BG;
    public TMP_Text Text_AllTerrian;
    public TMP_Text Text_AllType;

    protected override void OnInit()
    {
        UI_VehicleChooseBinder.GetComponents(this);
    }
}
