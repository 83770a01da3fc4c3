/*
 * Holds the mercenary square window's view references, which the binder fills in OnInit. They
 * cover a top bar, two tab toggles, and a mercenary list and a legion list, each with its own
 * buttons.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_LegionBattleMercenarySquare window: the fields its binder fills.</summary>
public class UI_LegionBattleMercenarySquareController : UIWindow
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
    public TMP_Text Text_ID;
    public PhxhSDK.RecycleView ScrollView_Mercenary;
    /// <summary>
    /// Employee and Apply each come as a pair with an Already variant, so there are two separate
    /// buttons per action.
    /// </summary>
    public Button Button_Employee;
    public Button Button_AlreadyEmployee;
    public Button Button_Apply;
    public Button Button_AlreadyApply;
    public Button Button_Search;
    public TMP_Text Text_LegionName;
    public TMP_Text Text_LegionID;
    public PhxhSDK.RecycleView ScrollView_Legion;
    public Button Button_Operate;
    public Button Button_Post;
    public Button Button_Look;

    protected override void OnInit()
    {
        UI_LegionBattleMercenarySquareBinder.GetComponents(this);
    }
}
