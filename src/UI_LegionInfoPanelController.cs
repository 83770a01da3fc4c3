/*
 * Holds the legion info window's view references, which the binder fills in OnInit. They cover the
 * legion's head, name, level, experience, member count, description and manifesto texts, and
 * setting and mail buttons. They also cover a member RecycleView with one member's name, level and
 * job, and buttons to force exit, set job, share and create.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_LegionInfoPanel window: the fields its binder fills.</summary>
public class UI_LegionInfoPanelController : UIWindow
{
    public Image Image_BG;
    public Button Button_back;
    public TMP_Text Text_Back;
    public Button Button_Home;
    public Image Image_HeadBg;
    public Image Image_HeadIcon;
    public Image Image_InfoLine;
    public Image Image_InfoLine2;
    public Image Image_CorpsWifi;
    public Image Image_CorpsManifestoBg;
    public TMP_Text Text_CorpsName;
    public TMP_Text Text_CorpsLevel;
    public TMP_Text Text_CorpsExp;
    public TMP_Text Text_CorpsNumber;
    public TMP_Text Text_CorpsDesc;
    public TMP_Text Text_CorpsManifesto;
    public Button Button_CorpsSetting;
    public Button Button_CorpsMail;
    public Image Image_Line;
    public TMP_Text Text_MemberInfo;
    public PhxhSDK.RecycleView ScrollView_MemberList;
    public Image Image_ChooseBg;
    public Image Image_LevelBg;
    public TMP_Text Text_MemberName;
    public TMP_Text Text_MemberLevel;
    public TMP_Text Text_Job;
    public Button Button_ForceExit;
    public Button Button_SetJob;
    public Button Button_Share;
    /// <summary>
    /// Two end texts, a description and a time.
    /// </summary>
    public TMP_Text Text_EndDesc;
    public TMP_Text Text_EndTime;
    public Image Image_Des;
    public Button Button_Create;
    public Image Image_TopBlackBar;
    public Image Image_BottomBlackBar;
    /// <summary>
    /// Declared after the black bars but still a legion text; it is separate from Text_CorpsNumber.
    /// </summary>
    public TMP_Text Text_CorpsCurrentMember;

    protected override void OnInit()
    {
        UI_LegionInfoPanelBinder.GetComponents(this);
    }
}
