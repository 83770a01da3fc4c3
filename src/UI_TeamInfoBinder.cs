/*
 * Looks up the team info screen's controls by hierarchy path and stores each in the matching field
 * of the controller it is given, with no checks on the results. Most paths pass through
 * "UI_AllChoose". The back and home buttons share the "Button_Back/Pivot" prefix, and the scroll
 * view is the one lookup under "UI_LiuHaiLeft".
 */
using ET;
using FunctionUI;
using UnityEngine;
using UnityEngine.UI;
using SDK;
using LocalSchema;
using DG.Tweening;
using UnityEngine.Scripting;
using TMPro;
using Luban;

public class UI_TeamInfoBinder
{
    public static void GetComponents(UI_TeamInfoController window)
    {
        window.Button_Back = window.GetComponent<Button>("Button_Back/Pivot/Button_back");
        window.Button_Home = window.GetComponent<Button>("Button_Back/Pivot/Button_Home");
        window.Text_GroupNum = window.GetComponent<TMP_Text>("UI_AllChoose/Image_GroupNumBg/Text_GroupNum");
        window.Text_Zhihuidian = window.GetComponent<TMP_Text>("UI_AllChoose/Text_Zhihuidian");
        // Requested as the SDK's scroll view type rather than a UnityEngine.UI one, so the node at
        // this path must carry that component.
        window.ScrollView_Bounds = window.GetComponent<PhxhSDK.PhxhScrollView>("UI_LiuHaiLeft/ScrollView_Bounds");
        // The button is taken from the background node and the icon image from its
        // "Image_ArmyIconChange" child, so the two fields come from different nodes.
        window.Btn_Image_ArmyIcon = window.GetComponent<Button>("UI_AllChoose/Image_ArmyIconBg");
        window.Image_ArmyIcon = window.GetComponent<Image>("UI_AllChoose/Image_ArmyIconBg/Image_ArmyIconChange");
        // The rename button is a child of the same team-name text node that the label field below
        // is read from.
        window.Button_TeamName = window.GetComponent<Button>("UI_AllChoose/Text_TeamName/Button_ChangeTeamName");
        window.Btn_Save = window.GetComponent<Button>("UI_AllChoose/Button_Save");
        window.Btn_SaveCant = window.GetComponent<Button>("UI_AllChoose/Button_SaveCannot");
        window.Text_Button_TeamName = window.GetComponent<TMP_Text>("UI_AllChoose/Text_TeamName");
        window.Slider_LeaderPowerBg = window.GetComponent<Slider>("UI_AllChoose/Slider_LeaderPowerBg");
        window.Slider_LeaderPowerBg_Over = window.GetComponent<Slider>("UI_AllChoose/Slider_LeaderPowerBg_Over");
        window.Button_Zhihuidian = window.GetComponent<Button>("UI_AllChoose/Button_Zhihuidian");
    }
}
