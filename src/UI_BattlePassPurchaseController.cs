/*
 * Holds the battle pass purchase window's widgets, which its binder assigns in OnInit. They are
 * two reward lists, normal and advanced purchase buttons with labels, and end-time readouts.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The UI_BattlePassPurchase window: the fields its binder fills.</summary>
public class UI_BattlePassPurchaseController : UIWindow
{
    public Image Image_BG;
    public Button Button_Back;
    public Button Button_Home;
    public PhxhSDK.PhxhScrollView ScrollView_NormalRewardList;
    public PhxhSDK.PhxhScrollView ScrollView_AdvancedRewardList;
    public Button Button_NormalPurchase;
    public TMP_Text Text_NormalPurchase;
    public Button Button_AdvancedPurchase;
    public TMP_Text Text_AdvancedPurchase;
    public TMP_Text Text_LeftEndTime;
    public TMP_Text Text_RightEndTime;
    /// <summary>
    /// These two are GameObjects rather than components, so each end-time block can be activated or
    /// deactivated as a whole, separately from its text.
    /// </summary>
    public GameObject LeftEndTime;
    public GameObject RightEndTime;

    protected override void OnInit()
    {
        UI_BattlePassPurchaseBinder.GetComponents(this);
    }
}
