/*
 * Holds the team organize window's view references, which the binder fills in OnInit. They cover a
 * top bar, battle time texts, team tab buttons, three RecycleViews for the team, waiting and
 * select areas, and join, change, lock and close buttons.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_LegionBattleTeamOrganize window: the fields its binder fills.</summary>
public class UI_LegionBattleTeamOrganizeController : UIWindow
{
    public Button Button_back;
    public TMP_Text Text_Back;
    public Button Button_Home;
    public TMP_Text Text_Target;
    public TMP_Text Text_BattleTime;
    public TMP_Text Text_Time;
    public Button Button_WatchBattleField;
    /// <summary>
    /// Each team tab is two buttons, a Normal and a Choose variant, one pair for members and one
    /// for the legion.
    /// </summary>
    public Button Button_MemberTeamNormal;
    public Button Button_MemberTeamChoose;
    public Button Button_LegionTeamNormal;
    public Button Button_LegionTeamChoose;
    public TMP_Text Text_EditorTeamMember;
    public PhxhSDK.RecycleView ScrollView_Team;
    public Button Button_JoinTeam;
    public Button Button_ChangeTeam;
    public Button Button_LockTeam;
    public PhxhSDK.RecycleView ScrollView_Waiting;
    public PhxhSDK.RecycleView ScrollView_Select;
    public TMP_Text Text_WaitingArea;
    public TMP_Text Text_WaitingNum;
    public TMP_Text Text_SelectNum;
    public TMP_Text Text_EditorTeam;
    public TMP_Text Text_SelectArea;
    public Button Button_Close;

    protected override void OnInit()
    {
        UI_LegionBattleTeamOrganizeBinder.GetComponents(this);
    }
}
