/*
 * Holds the battle pass level-purchase panel's widgets, which its binder assigns in OnInit. They
 * are a cost icon and text, a reward list, a slider with left and right texts, decrease and add
 * buttons, and confirm and not-confirm buttons.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_BattlePassBuyLevelPanel window: the fields its binder fills.</summary>
public class UI_BattlePassBuyLevelPanelController : UIWindow
{
    public Button Button_Close;
    public TMP_Text Text_upgrade;
    public Image Icon_consume;
    public TMP_Text Text_consume2;
    public PhxhSDK.RecycleView ScrollView_RewardList;
    /// <summary>
    /// The field is named Slider, the same as its type.
    /// </summary>
    public Slider Slider;
    public TMP_Text Text_Left;
    public TMP_Text Text_Right;
    public Button Button_Decrease;
    public Button Button_Add;
    public TMP_Text Text_upgrade3;
    public Button Button_Confirm;
    public Button Button_NotConfirm;

    protected override void OnInit()
    {
        UI_BattlePassBuyLevelPanelBinder.GetComponents(this);
    }
}
