/*
 * Holds the widget references of a vehicle skin window, which UI_VehicleSkinBinder.GetComponents
 * fills in OnInit. The code here binds no button and sets no text.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_VehicleSkin window: the fields its binder fills.</summary>
public class UI_VehicleSkinController : UIWindow
{
    public Button Button_back;
    public TMP_Text Text_Back;
    public Button Button_Home;
    public Image Image_DarkLeft;
    public Image Image_DarkLeftTop;
    public Image Image_DarkTop;
    public Image Image_DarkBottom;
    public Image Image_OrganizatioFlag;
    public Image Image_AngularShape0;
    public TMP_Text Text_VehicleType;
    public Image Image_AngularShape1;
    public TMP_Text Text_Level;
    public Image Image_AngularShape2;
    public TMP_Text Text_Organization;
    public TMP_Text Text_VehicleName;
    public Button Button_Part0;
    public Button Button_Part1;
    public Button Button_Part2;
    public Image Image_LineLeft;
    public Image Image_LineBottom;
    public TMP_Text Text_Title;
    public TMP_Text Text_PartName;
    public TMP_Text Text_Count;
    /// <summary>
    /// The skin widgets below, such as the border, icon, name and lock, are single fields beside
    /// this scroll rect, not per-row entries.
    /// </summary>
    public ScrollRect ScrollRect_VehicleSkin;
    public Image Image_Bg;
    public Image Image_SelectedBorder;
    public Image Image_Icon;
    public TMP_Text Text_Name;
    public Image Image_DrakHide;
    public Image Image_Locked;
    public Image Image_CurrentEquipment;
    public Button Button_Equipment;
    public TMP_Text Text_Equipment;
    public TMP_Text Text_Consume;

    protected override void OnInit()
    {
        UI_VehicleSkinBinder.GetComponents(this);
    }
}
