/*
 * Binds the team organization window. Each line asks UI_LegionBattleTeamOrganizationController for
 * a component at a path under UI_TeamOrganization and stores it in the field whose name ends that
 * path. Main holds a scroll view whose Item node carries the attribute texts, a top bar with
 * target and time texts, a bottom bar of buttons, and an AddNode with a close button. The team
 * organize binder uses the same root name and several identical paths, so both windows expect the
 * same node names at those spots.
 */
using TMPro;
using PhxhSDK;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI_LegionBattleTeamOrganization 自动生成的绑定类，不要修改此文件
/// </summary>
public class UI_LegionBattleTeamOrganizationBinder
{
    /// <summary>
    /// Runs the lookups in a fixed order with no conditions, so every listed field is assigned on
    /// every call.
    /// </summary>
    public static void GetComponents(UI_LegionBattleTeamOrganizationController window)
    {
        window.Button_back = window.GetComponent<Button>("UI_TeamOrganization/Top/Button_Back/Button_back");
        window.Text_Back = window.GetComponent<TMP_Text>("UI_TeamOrganization/Top/Button_Back/Button_back/Text_Back");
        window.Button_Home = window.GetComponent<Button>("UI_TeamOrganization/Top/Button_Back/Button_Home");
        window.Image_Money = window.GetComponent<Image>("UI_TeamOrganization/Top/Image_Money");
        window.Button_Recharge = window.GetComponent<Button>("UI_TeamOrganization/Top/Image_Money/Button_Recharge");
        // ScrollView_Team is the only RecycleView bound here. The eight texts after it are read
        // from its Content/Item node.
        window.ScrollView_Team = window.GetComponent<RecycleView>("UI_TeamOrganization/Main/ScrollView_Team");
        window.Text_Mercenary = window.GetComponent<TMP_Text>("UI_TeamOrganization/Main/ScrollView_Team/Viewport/Content/Item/ImageMercenary/Text_Mercenary");
        window.Text_Attribute = window.GetComponent<TMP_Text>("UI_TeamOrganization/Main/ScrollView_Team/Viewport/Content/Item/ImageAttribute/Text_Attribute");
        // Each attribute value text sits inside a TextTitle parent with the matching suffix, e.g.
        // TextTitleHp/Text_Hp.
        window.Text_Level = window.GetComponent<TMP_Text>("UI_TeamOrganization/Main/ScrollView_Team/Viewport/Content/Item/AttributeNode/TextTitleLevel/Text_Level");
        window.Text_Hp = window.GetComponent<TMP_Text>("UI_TeamOrganization/Main/ScrollView_Team/Viewport/Content/Item/AttributeNode/TextTitleHp/Text_Hp");
        window.Text_Attack = window.GetComponent<TMP_Text>("UI_TeamOrganization/Main/ScrollView_Team/Viewport/Content/Item/AttributeNode/TextTitleAttack/Text_Attack");
        window.Text_Priority = window.GetComponent<TMP_Text>("UI_TeamOrganization/Main/ScrollView_Team/Viewport/Content/Item/AttributeNode/TextTitlePriority/Text_Priority");
        window.Text_Move = window.GetComponent<TMP_Text>("UI_TeamOrganization/Main/ScrollView_Team/Viewport/Content/Item/AttributeNode/TextTitleMove/Text_Move");
        window.Text_Strongest = window.GetComponent<TMP_Text>("UI_TeamOrganization/Main/ScrollView_Team/Viewport/Content/Item/AttributeNode/TextTitleStrongest/Text_Strongest");
        // The top-bar texts and the watch button are siblings under Main/ImageTopBar.
        window.Text_Target = window.GetComponent<TMP_Text>("UI_TeamOrganization/Main/ImageTopBar/Text_Target");
        window.Text_BattleTime = window.GetComponent<TMP_Text>("UI_TeamOrganization/Main/ImageTopBar/Text_BattleTime");
        window.Text_Time = window.GetComponent<TMP_Text>("UI_TeamOrganization/Main/ImageTopBar/Text_Time");
        window.Button_WatchBattleField = window.GetComponent<Button>("UI_TeamOrganization/Main/ImageTopBar/Button_WatchBattleField");
        // The bottom bar has six buttons. Button_ApplyLock and Button_ApplyStop each have a text
        // child that is also bound, Text_Lock and Text_Stop.
        window.Button_Apply = window.GetComponent<Button>("UI_TeamOrganization/Main/ImageBottomBar/Button_Apply");
        window.Button_ApplyLock = window.GetComponent<Button>("UI_TeamOrganization/Main/ImageBottomBar/Button_ApplyLock");
        window.Text_Lock = window.GetComponent<TMP_Text>("UI_TeamOrganization/Main/ImageBottomBar/Button_ApplyLock/Text_Lock");
        window.Button_ApplyStop = window.GetComponent<Button>("UI_TeamOrganization/Main/ImageBottomBar/Button_ApplyStop");
        window.Text_Stop = window.GetComponent<TMP_Text>("UI_TeamOrganization/Main/ImageBottomBar/Button_ApplyStop/Text_Stop");
        window.Button_Set = window.GetComponent<Button>("UI_TeamOrganization/Main/ImageBottomBar/Button_Set");
        window.Button_SaveSet = window.GetComponent<Button>("UI_TeamOrganization/Main/ImageBottomBar/Button_SaveSet");
        window.Button_SaveLock = window.GetComponent<Button>("UI_TeamOrganization/Main/ImageBottomBar/Button_SaveLock");
        // The close button is the only control bound from AddNode, reached through its ImageBg
        // child.
        window.Button_Close = window.GetComponent<Button>("UI_TeamOrganization/Main/AddNode/ImageBg/Button_Close");
    }
}
