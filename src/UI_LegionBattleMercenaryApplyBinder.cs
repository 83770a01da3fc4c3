/*
 * Binds the mercenary application window. Each statement looks up a component on
 * UI_LegionBattleMercenaryApplyController at a path under UI_MercenaryApply and stores it in the
 * field with the same final name. The tree splits into a Top strip, two tabs in Main/ImageTopBar,
 * two scroll views and a bottom bar. Several fields are reached through a scroll view's
 * Viewport/Content/Item, so they refer to controls on that single Item node rather than on every
 * row. All calls are sequential and independent of one another.
 */
using TMPro;
using PhxhSDK;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI_LegionBattleMercenaryApply 自动生成的绑定类，不要修改此文件
/// </summary>
public class UI_LegionBattleMercenaryApplyBinder
{
    /// <summary>
    /// Only writes to the window and reads nothing back. Calling it again repeats the same lookups
    /// and overwrites the fields with the new results.
    /// </summary>
    public static void GetComponents(UI_LegionBattleMercenaryApplyController window)
    {
        // Button_back and Button_Home share the Button_Back parent. The lower-case field name
        // matches the node name exactly.
        window.Button_back = window.GetComponent<Button>("UI_MercenaryApply/Top/Button_Back/Button_back");
        window.Text_Back = window.GetComponent<TMP_Text>("UI_MercenaryApply/Top/Button_Back/Button_back/Text_Back");
        window.Button_Home = window.GetComponent<Button>("UI_MercenaryApply/Top/Button_Back/Button_Home");
        window.Image_Money = window.GetComponent<Image>("UI_MercenaryApply/Top/Image_Money");
        window.Button_Recharge = window.GetComponent<Button>("UI_MercenaryApply/Top/Image_Money/Button_Recharge");
        // Each tab text lives under Toggle_TabN/Background, one level below the toggle itself.
        window.Toggle_Tab0 = window.GetComponent<Toggle>("UI_MercenaryApply/Main/ImageTopBar/Toggle_Tab0");
        window.Text_Tab0 = window.GetComponent<TMP_Text>("UI_MercenaryApply/Main/ImageTopBar/Toggle_Tab0/Background/Text_Tab0");
        window.Toggle_Tab1 = window.GetComponent<Toggle>("UI_MercenaryApply/Main/ImageTopBar/Toggle_Tab1");
        window.Text_Tab1 = window.GetComponent<TMP_Text>("UI_MercenaryApply/Main/ImageTopBar/Toggle_Tab1/Background/Text_Tab1");
        window.Image_Line = window.GetComponent<Image>("UI_MercenaryApply/Main/ImageTopBar/Image_Line");
        window.Text_MercenaryName = window.GetComponent<TMP_Text>("UI_MercenaryApply/Main/MercenaryApplyNode/TitleNode/Text_MercenaryName");
        window.Text_ID = window.GetComponent<TMP_Text>("UI_MercenaryApply/Main/MercenaryApplyNode/TitleNode/Text_ID");
        // ScrollView_Apply is typed as RecycleView, and so is ScrollView_Mercenary further down.
        window.ScrollView_Apply = window.GetComponent<RecycleView>("UI_MercenaryApply/Main/MercenaryApplyNode/ScrollView_Apply");
        // Agree and Refuse come from the node named Item inside ScrollView_Apply's Content. These
        // fields hold that one node's buttons.
        window.Button_Agree = window.GetComponent<Button>("UI_MercenaryApply/Main/MercenaryApplyNode/ScrollView_Apply/Viewport/Content/Item/Button_Agree");
        window.Button_Refuse = window.GetComponent<Button>("UI_MercenaryApply/Main/MercenaryApplyNode/ScrollView_Apply/Viewport/Content/Item/Button_Refuse");
        window.ScrollView_Mercenary = window.GetComponent<RecycleView>("UI_MercenaryApply/Main/MercenaryAlreadyAgreeNode/ScrollView_Mercenary");
        // Text_Name through Image_GradeIcon all come from the Item node of ScrollView_Mercenary.
        // Text_Id here is a different field from the Text_ID title above; the two names differ
        // only in letter case.
        window.Text_Name = window.GetComponent<TMP_Text>("UI_MercenaryApply/Main/MercenaryAlreadyAgreeNode/ScrollView_Mercenary/Viewport/Content/Item/Text_Name");
        window.Text_Id = window.GetComponent<TMP_Text>("UI_MercenaryApply/Main/MercenaryAlreadyAgreeNode/ScrollView_Mercenary/Viewport/Content/Item/Text_Id");
        window.Text_Level = window.GetComponent<TMP_Text>("UI_MercenaryApply/Main/MercenaryAlreadyAgreeNode/ScrollView_Mercenary/Viewport/Content/Item/Text_Level");
        window.Text_Kill = window.GetComponent<TMP_Text>("UI_MercenaryApply/Main/MercenaryAlreadyAgreeNode/ScrollView_Mercenary/Viewport/Content/Item/Text_Kill");
        window.Image_GradeIcon = window.GetComponent<Image>("UI_MercenaryApply/Main/MercenaryAlreadyAgreeNode/ScrollView_Mercenary/Viewport/Content/Item/Image_GradeIcon");
        // The bottom bar's three texts and its return button sit under Main/ImageBottomBar.
        window.Text_LimitLevel = window.GetComponent<TMP_Text>("UI_MercenaryApply/Main/ImageBottomBar/Text_LimitLevel");
        window.Text_PlayerNum = window.GetComponent<TMP_Text>("UI_MercenaryApply/Main/ImageBottomBar/Text_PlayerNum");
        window.Text_RewardGold = window.GetComponent<TMP_Text>("UI_MercenaryApply/Main/ImageBottomBar/Text_RewardGold");
        window.Button_Return = window.GetComponent<Button>("UI_MercenaryApply/Main/ImageBottomBar/Button_Return");
        // Image_Return and Image_ReturnGary are both children of Button_Return and are bound as
        // separate fields.
        window.Image_Return = window.GetComponent<Image>("UI_MercenaryApply/Main/ImageBottomBar/Button_Return/Image_Return");
        window.Image_ReturnGary = window.GetComponent<Image>("UI_MercenaryApply/Main/ImageBottomBar/Button_Return/Image_ReturnGary");
    }
}
