/*
 * Holds the widget references of a vehicle part tree window, which
 * UI_VehiclePartTreeBinder.GetComponents fills in OnInit; nothing here binds a toggle or a button.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_VehiclePartTree window: the fields its binder fills.</summary>
public class UI_VehiclePartTreeController : UIWindow
{
    public Image Image_Bg;
    public Image Image_TreeBg1;
    public Button Button_back;
    public TMP_Text Text_Back;
    public Button Button_Home;
    public Image Image_TreeBg0;
    public Toggle Toggle_Dev;
    public Toggle Toggle_Reinforce;
    public Toggle Toggle_BlueMap;
    public Toggle Toggle_Repair;
    public PhxhSDK.PhxhScrollView ScrollView_PartsTree;
    public Button Button_Back;

    protected override void OnInit()
    {
        UI_VehiclePartTreeBinder.GetComponents(this);
    }
}
