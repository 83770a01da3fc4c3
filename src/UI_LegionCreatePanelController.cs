/*
 * Holds the legion creation window's view references, which the binder fills in OnInit. They cover
 * three input fields for name, join level and manifesto, a tag list and a role list (both
 * RecycleViews), and head and tag images.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_LegionCreatePanel window: the fields its binder fills.</summary>
public class UI_LegionCreatePanelController : UIWindow
{
    public Image Image_BG;
    public Button Button_back;
    public TMP_Text Text_Back;
    public Button Button_Home;
    public Image Image_CreateBtm;
    public Image Image_JoinSetting;
    public Image Image_CorpsTag;
    public Image Image_CorpsManifesto;
    public TMP_InputField InputField_InputName;
    /// <summary>
    /// Join level is a text input field, so its number arrives as a string.
    /// </summary>
    public TMP_InputField InputField_JoinLevel;
    public TMP_InputField InputField_InputManifesto;
    public TMP_Text Text_LevelDisc;
    public PhxhSDK.RecycleView ScrollView_TagChoose;
    public Button Button_ChooseTag;
    public Image Image_ChoosenIcon;
    public Button Button_ReInputManifesto;
    public Image Image_HeadChoose;
    public PhxhSDK.RecycleView ScrollView_RoleChoose;
    public Image Image_HeadBg;
    public Image Image_HeadIcon;
    public Image Image_Choosen;
    public Image Image_TopBlackBar;
    public Image Image_BottomBlackBar;

    protected override void OnInit()
    {
        UI_LegionCreatePanelBinder.GetComponents(this);
    }
}
