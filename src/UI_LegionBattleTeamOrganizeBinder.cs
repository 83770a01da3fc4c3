/*
 * Binds the team organize window to UI_LegionBattleTeamOrganizeController. Each control is fetched
 * at a path under UI_TeamOrganization and assigned to the field named after the path's final
 * segment. The top bar has a Normal and a Choose button for both the member team and the legion
 * team. Main splits into MemberTeam, with one RecycleView, and LegionTeam, with waiting and select
 * RecycleViews plus their texts. The back, top-bar and close paths are the same strings the team
 * organization binder uses.
 */
using TMPro;
using PhxhSDK;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI_LegionBattleTeamOrganize 自动生成的绑定类，不要修改此文件
/// </summary>
public class UI_LegionBattleTeamOrganizeBinder
{
    /// <summary>
    /// The lookup order does not strictly follow the tree. Button_JoinTeam, from LegionTeam, is
    /// bound between ScrollView_Team and Button_ChangeTeam, both from MemberTeam.
    /// </summary>
    public static void GetComponents(UI_LegionBattleTeamOrganizeController window)
    {
        window.Button_back = window.GetComponent<Button>("UI_TeamOrganization/Top/Button_Back/Button_back");
        window.Text_Back = window.GetComponent<TMP_Text>("UI_TeamOrganization/Top/Button_Back/Button_back/Text_Back");
        window.Button_Home = window.GetComponent<Button>("UI_TeamOrganization/Top/Button_Back/Button_Home");
        window.Text_Target = window.GetComponent<TMP_Text>("UI_TeamOrganization/Main/ImageTopBar/Text_Target");
        window.Text_BattleTime = window.GetComponent<TMP_Text>("UI_TeamOrganization/Main/ImageTopBar/Text_BattleTime");
        window.Text_Time = window.GetComponent<TMP_Text>("UI_TeamOrganization/Main/ImageTopBar/Text_Time");
        window.Button_WatchBattleField = window.GetComponent<Button>("UI_TeamOrganization/Main/ImageTopBar/Button_WatchBattleField");
        // Each team has a Normal and a Choose button, giving four sibling buttons in the top bar,
        // all bound.
        window.Button_MemberTeamNormal = window.GetComponent<Button>("UI_TeamOrganization/Main/ImageTopBar/Button_MemberTeamNormal");
        window.Button_MemberTeamChoose = window.GetComponent<Button>("UI_TeamOrganization/Main/ImageTopBar/Button_MemberTeamChoose");
        window.Button_LegionTeamNormal = window.GetComponent<Button>("UI_TeamOrganization/Main/ImageTopBar/Button_LegionTeamNormal");
        window.Button_LegionTeamChoose = window.GetComponent<Button>("UI_TeamOrganization/Main/ImageTopBar/Button_LegionTeamChoose");
        // Text_EditorTeamMember and ScrollView_Team belong to MemberTeam. Unlike in the
        // organization window, no Item children of this scroll view are bound.
        window.Text_EditorTeamMember = window.GetComponent<TMP_Text>("UI_TeamOrganization/Main/MemberTeam/Text_EditorTeamMember");
        window.ScrollView_Team = window.GetComponent<RecycleView>("UI_TeamOrganization/Main/MemberTeam/ScrollView_Team");
        window.Button_JoinTeam = window.GetComponent<Button>("UI_TeamOrganization/Main/LegionTeam/ImageBottomBar/Button_JoinTeam");
        window.Button_ChangeTeam = window.GetComponent<Button>("UI_TeamOrganization/Main/MemberTeam/ImageBottomBar/Button_ChangeTeam");
        window.Button_LockTeam = window.GetComponent<Button>("UI_TeamOrganization/Main/MemberTeam/ImageBottomBar/Button_LockTeam");
        // The two LegionTeam scroll views are looked up separately. The area, count and editor
        // texts that follow are their siblings under LegionTeam.
        window.ScrollView_Waiting = window.GetComponent<RecycleView>("UI_TeamOrganization/Main/LegionTeam/ScrollView_Waiting");
        window.ScrollView_Select = window.GetComponent<RecycleView>("UI_TeamOrganization/Main/LegionTeam/ScrollView_Select");
        window.Text_WaitingArea = window.GetComponent<TMP_Text>("UI_TeamOrganization/Main/LegionTeam/Text_WaitingArea");
        window.Text_WaitingNum = window.GetComponent<TMP_Text>("UI_TeamOrganization/Main/LegionTeam/Text_WaitingNum");
        window.Text_SelectNum = window.GetComponent<TMP_Text>("UI_TeamOrganization/Main/LegionTeam/Text_SelectNum");
        window.Text_EditorTeam = window.GetComponent<TMP_Text>("UI_TeamOrganization/Main/LegionTeam/Text_EditorTeam");
        window.Text_SelectArea = window.GetComponent<TMP_Text>("UI_TeamOrganization/Main/LegionTeam/Text_SelectArea");
        // Same AddNode/ImageBg/Button_Close path as in the team organization binder.
        window.Button_Close = window.GetComponent<Button>("UI_TeamOrganization/Main/AddNode/ImageBg/Button_Close");
    }
}
