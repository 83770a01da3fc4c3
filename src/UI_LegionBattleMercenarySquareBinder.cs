/*
 * Binds the mercenary square window. Each control is looked up on
 * UI_LegionBattleMercenarySquareController at a path under UI_MercenarySquare and stored in the
 * field named like the path's last segment. Main holds two sibling nodes, MercenarySquareNode and
 * LegionRewardNode. Each has its own title texts, a RecycleView, button lookups inside that view's
 * Item node and its own bottom-bar buttons. The Top strip and tab bar use the same relative paths
 * as the mercenary apply binder; only the root name differs.
 */
using TMPro;
using PhxhSDK;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI_LegionBattleMercenarySquare 自动生成的绑定类，不要修改此文件
/// </summary>
public class UI_LegionBattleMercenarySquareBinder
{
    /// <summary>
    /// The lookups follow the tree from top to bottom: the Top strip, then the tab bar, then the
    /// mercenary node, then the legion node.
    /// </summary>
    public static void GetComponents(UI_LegionBattleMercenarySquareController window)
    {
        window.Button_back = window.GetComponent<Button>("UI_MercenarySquare/Top/Button_Back/Button_back");
        window.Text_Back = window.GetComponent<TMP_Text>("UI_MercenarySquare/Top/Button_Back/Button_back/Text_Back");
        window.Button_Home = window.GetComponent<Button>("UI_MercenarySquare/Top/Button_Back/Button_Home");
        window.Image_Money = window.GetComponent<Image>("UI_MercenarySquare/Top/Image_Money");
        window.Button_Recharge = window.GetComponent<Button>("UI_MercenarySquare/Top/Image_Money/Button_Recharge");
        window.Toggle_Tab0 = window.GetComponent<Toggle>("UI_MercenarySquare/Main/ImageTopBar/Toggle_Tab0");
        window.Text_Tab0 = window.GetComponent<TMP_Text>("UI_MercenarySquare/Main/ImageTopBar/Toggle_Tab0/Background/Text_Tab0");
        window.Toggle_Tab1 = window.GetComponent<Toggle>("UI_MercenarySquare/Main/ImageTopBar/Toggle_Tab1");
        window.Text_Tab1 = window.GetComponent<TMP_Text>("UI_MercenarySquare/Main/ImageTopBar/Toggle_Tab1/Background/Text_Tab1");
        window.Image_Line = window.GetComponent<Image>("UI_MercenarySquare/Main/ImageTopBar/Image_Line");
        // From here to Button_Search, every path is under Main/MercenarySquareNode.
        window.Text_MercenaryName = window.GetComponent<TMP_Text>("UI_MercenarySquare/Main/MercenarySquareNode/TitleNode/Text_MercenaryName");
        window.Text_ID = window.GetComponent<TMP_Text>("UI_MercenarySquare/Main/MercenarySquareNode/TitleNode/Text_ID");
        window.ScrollView_Mercenary = window.GetComponent<RecycleView>("UI_MercenarySquare/Main/MercenarySquareNode/ScrollView_Mercenary");
        // Button_Employee and Button_AlreadyEmployee are sibling buttons, both taken from the node
        // named Item under the mercenary scroll view's Content.
        window.Button_Employee = window.GetComponent<Button>("UI_MercenarySquare/Main/MercenarySquareNode/ScrollView_Mercenary/Viewport/Content/Item/Button_Employee");
        window.Button_AlreadyEmployee = window.GetComponent<Button>("UI_MercenarySquare/Main/MercenarySquareNode/ScrollView_Mercenary/Viewport/Content/Item/Button_AlreadyEmployee");
        // Apply, AlreadyApply and Search live in this node's own ImageBottomBar, not in a bar
        // shared with LegionRewardNode.
        window.Button_Apply = window.GetComponent<Button>("UI_MercenarySquare/Main/MercenarySquareNode/ImageBottomBar/Button_Apply");
        window.Button_AlreadyApply = window.GetComponent<Button>("UI_MercenarySquare/Main/MercenarySquareNode/ImageBottomBar/Button_AlreadyApply");
        window.Button_Search = window.GetComponent<Button>("UI_MercenarySquare/Main/MercenarySquareNode/ImageBottomBar/Button_Search");
        // The legion half mirrors the mercenary half: titles under TitleNode, a RecycleView with
        // one button on its Item node, and two bottom-bar buttons.
        window.Text_LegionName = window.GetComponent<TMP_Text>("UI_MercenarySquare/Main/LegionRewardNode/TitleNode/Text_LegionName");
        window.Text_LegionID = window.GetComponent<TMP_Text>("UI_MercenarySquare/Main/LegionRewardNode/TitleNode/Text_LegionID");
        window.ScrollView_Legion = window.GetComponent<RecycleView>("UI_MercenarySquare/Main/LegionRewardNode/ScrollView_Legion");
        window.Button_Operate = window.GetComponent<Button>("UI_MercenarySquare/Main/LegionRewardNode/ScrollView_Legion/Viewport/Content/Item/Button_Operate");
        window.Button_Post = window.GetComponent<Button>("UI_MercenarySquare/Main/LegionRewardNode/ImageBottomBar/Button_Post");
        window.Button_Look = window.GetComponent<Button>("UI_MercenarySquare/Main/LegionRewardNode/ImageBottomBar/Button_Look");
    }
}
