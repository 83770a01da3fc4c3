/*
 * Holds the team organization window's view references, which the binder fills in OnInit. They
 * cover a top bar, a team RecycleView, a block of stat and battle time texts, and apply, set and
 * close buttons.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_LegionBattleTeamOrganization window: the fields its binder fills.</summary>
public class UI_LegionBattleTeamOrganizationController : UIWindow
{
    public Button Button_back;
    public TMP_Text Text_Back;
    public Button Button_Home;
    public Image Image_Money;
    public Button Button_Recharge;
    public PhxhSDK.RecycleView ScrollView_Team;
    public TMP_Text Text_Mercenary;
    public TMP_Text Text_Attribute;
    public TMP_Text Text_Level;
    public TMP_Text Text_Hp;
    public TMP_Text Text_Attack;
    public TMP_Text Text_Priority;
    public TMP_Text Text_Move;
    public TMP_Text Text_Strongest;
    public TMP_Text Text_Target;
    public TMP_Text Text_BattleTime;
    public TMP_Text Text_Time;
    public Button Button_WatchBattleField;
    /// <summary>
    /// Apply has two more states as separate buttons, ApplyLock and ApplyStop, each with its own
    /// label text.
    /// </summary>
    public Button Button_Apply;
    public Button Button_ApplyLock;
    public TMP_Text Text_Lock;
    public Button Button_ApplyStop;
    public TMP_Text Text_Stop;
    /// <summary>
    /// Set likewise pairs with SaveSet and SaveLock.
    /// </summary>
    public Button Button_Set;
    public Button Button_SaveSet;
    public Button Button_SaveLock;
    public Button Button_Close;

    protected override void OnInit()
    {
        UI_LegionBattleTeamOrganizationBinder.GetComponents(this);
    }
}
