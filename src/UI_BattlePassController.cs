/*
 * Holds the battle pass window's widgets, assigned by UI_BattlePassBinder in OnInit. They are tab
 * buttons, and season, level and experience readouts with a slider. There are also purchase,
 * unlock and claim buttons, plus three PhxhScrollView lists for rewards, task tags and tasks. The
 * class binds and does nothing more.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_BattlePass window: the fields its binder fills.</summary>
public class UI_BattlePassController : UIWindow
{
    public Image Image_BG;
    public Button Button_Back;
    public Button Button_Home;
    public Button Button_Search;
    public TMP_Text Text_Tip;
    /// <summary>
    /// Despite the Toggle prefix, both tab fields are typed as Button.
    /// </summary>
    public Button Toggle_ReawrdList;
    public Button Toggle_Task;
    public TMP_Text Text_SeasonEnd;
    public TMP_Text Text_Level;
    public TMP_Text Text_CurrentExp;
    public TMP_Text Text_CurrentMax;
    public Slider Slider_Exp;
    public Button Button_PurchaseLevel;
    public TMP_Text Text_PurchaseLevel;
    public Button Button_AdvanceAccount;
    public Button Button_AlreadyActive;
    public Button Button_Claim;
    public Button Button_Gary;
    public Button Button_UnLockAdvanced;
    public PhxhSDK.PhxhScrollView ScrollView_NormalReward;
    public PhxhSDK.PhxhScrollView ScrollView_TaskTag;
    public PhxhSDK.PhxhScrollView ScrollView_TaskList;
    public TMP_Text Text_Task;
    /// <summary>
    /// Each tab has a selected and an unselected label text.
    /// </summary>
    public TMP_Text Text_TaskUnselected;
    public TMP_Text Text_Reward;
    public TMP_Text Text_RewardUnselected;
    public Button Button_Tip;

    protected override void OnInit()
    {
        UI_BattlePassBinder.GetComponents(this);
    }
}
