/*
 * Holds the mercenary apply window's view references, which the binder fills in OnInit. They cover
 * a top bar, two tab toggles, an apply list with agree and refuse buttons, and a mercenary list.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_LegionBattleMercenaryApply window: the fields its binder fills.</summary>
public class UI_LegionBattleMercenaryApplyController : UIWindow
{
    public Button Button_back;
    public TMP_Text Text_Back;
    public Button Button_Home;
    public Image Image_Money;
    public Button Button_Recharge;
    public Toggle Toggle_Tab0;
    public TMP_Text Text_Tab0;
    public Toggle Toggle_Tab1;
    public TMP_Text Text_Tab1;
    public Image Image_Line;
    public TMP_Text Text_MercenaryName;
    /// <summary>
    /// Text_ID here and Text_Id further down are separate fields that differ only in letter case.
    /// </summary>
    public TMP_Text Text_ID;
    /// <summary>
    /// Both lists use PhxhSDK's RecycleView, written with its namespace because the file has no
    /// using for it.
    /// </summary>
    public PhxhSDK.RecycleView ScrollView_Apply;
    public Button Button_Agree;
    public Button Button_Refuse;
    public PhxhSDK.RecycleView ScrollView_Mercenary;
    public TMP_Text Text_Name;
    public TMP_Text Text_Id;
    public TMP_Text Text_Level;
    public TMP_Text Text_Kill;
    public Image Image_GradeIcon;
    public TMP_Text Text_LimitLevel;
    public TMP_Text Text_PlayerNum;
    public TMP_Text Text_RewardGold;
    public Button Button_Return;
    public Image Image_Return;
    public Image Image_ReturnGary;

    protected override void OnInit()
    {
        UI_LegionBattleMercenaryApplyBinder.GetComponents(this);
    }
}
