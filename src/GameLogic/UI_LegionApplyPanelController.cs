/*
 * Holds the UI_LegionApplyPanel window's widgets, among them a member list and the refuse and
 * agree buttons, as public fields. UI_LegionApplyPanelBinder fills them in OnInit, and the class
 * adds no behaviour.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_LegionApplyPanel window: the fields its binder fills.</summary>
public class UI_LegionApplyPanelController : UIWindow
{
    public Image Image_Bg;
    public Image Image_TopBar;
    public Button Button_Close;
    public TMP_Text Text_MemberInfo;
    public TMP_Text Text_Description;
    public TMP_Text Text_Name;
    public TMP_Text Text_Level;
    public TMP_Text Text_IsOnline;
    /// <summary>
    /// ScrollView_MemberList is a RecycleView, so its rows are drawn through that type's API.
    /// </summary>
    public PhxhSDK.RecycleView ScrollView_MemberList;
    public Image Image_IsdoubleBg;
    public TMP_Text Text_MemberName;
    public TMP_Text Text_MemberLevel;
    public Button Button_Refuse;
    public Button Button_Agree;
    public Image Image_AlreadyAgree;
    public Image Image_TopBlackBar;
    public Image Image_BottomBlackBar;

    protected override void OnInit()
    {
        GameLogic.UI_LegionApplyPanelBinder.GetComponents(this);
    }
}
