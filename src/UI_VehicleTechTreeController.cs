/*
 * Holds the widget references of a vehicle tech tree window, which
 * UI_VehicleTechTreeBinder.GetComponents fills in OnInit; none of its six toggles are bound here.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_VehicleTechTree window: the fields its binder fills.</summary>
public class UI_VehicleTechTreeController : UIWindow
{
    public Image Image_Bg;
    public Image Image_LeftPanelBg;
    public Button Button_Back;
    public Toggle Toggle_0;
    public Toggle Toggle_1;
    public Toggle Toggle_2;
    public Toggle Toggle_3;
    public Toggle Toggle_4;
    public Toggle Toggle_5;
    public Image Image_TitleIcon;
    public TMP_Text Text_Title;
    public TMP_Text Text_TitleEn0;
    public TMP_Text Text_TitleEn1;
    public PhxhSDK.PhxhScrollView ScrollView_TechTree;

    protected override void OnInit()
    {
        UI_VehicleTechTreeBinder.GetComponents(this);
    }
}
