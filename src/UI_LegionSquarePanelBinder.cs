/*
 * Fills the fields of a UI_LegionSquarePanelController by calling its GetComponent<T>(path) once
 * for each field. The paths have no CorpsSetting prefix, so they start directly at the window root
 * with Button_Back, MainNode and a few top-level nodes. The search input and button sit under
 * MainNode, and the team list entries are bound through one TeamItem path.
 */
using Neo.UI;
using UnityEngine.UI;
using TMPro;
using SDLineBox;

public class UI_LegionSquarePanelBinder
{
    public static void GetComponents(UI_LegionSquarePanelController window)
    {
        window.Image_BG = window.GetComponent<Image>("Image_BG");
        window.Button_back = window.GetComponent<Button>("Button_Back/Button_back");
        window.Text_Back = window.GetComponent<TMP_Text>("Button_Back/Button_back/Text_Back");
        window.Button_Home = window.GetComponent<Button>("Button_Back/Button_Home");
        // The search box is bound as TMP_InputField, not TMP_Text, so the type here has to match
        // the input component on that object.
        window.InputField_SearchInput = window.GetComponent<TMP_InputField>("MainNode/InputField_SearchInput");
        window.Button_SearchBtn = window.GetComponent<Button>("MainNode/Button_SearchBtn");
        // Through Text_AlreadyApply, the paths go through Viewport/Content/TeamItem, so each field
        // refers to the object under that one TeamItem node.
        window.Image_ItemBg = window.GetComponent<Image>("MainNode/ScrollView_TeamList/Viewport/Content/TeamItem/Image_ItemBg");
        window.Image_HeadBg = window.GetComponent<Image>("MainNode/ScrollView_TeamList/Viewport/Content/TeamItem/Image_HeadBg");
        window.Image_HeadIcon = window.GetComponent<Image>("MainNode/ScrollView_TeamList/Viewport/Content/TeamItem/Image_HeadBg/Image_HeadIcon");
        window.Text_CorpsName = window.GetComponent<TMP_Text>("MainNode/ScrollView_TeamList/Viewport/Content/TeamItem/Text_CorpsName");
        window.Text_CorpsMember = window.GetComponent<TMP_Text>("MainNode/ScrollView_TeamList/Viewport/Content/TeamItem/Text_CorpsMember");
        window.Text_CorpsLevel = window.GetComponent<TMP_Text>("MainNode/ScrollView_TeamList/Viewport/Content/TeamItem/Text_CorpsLevel");
        window.Text_CorpsNumber = window.GetComponent<TMP_Text>("MainNode/ScrollView_TeamList/Viewport/Content/TeamItem/Text_CorpsNumber");
        // Button_Apply and Text_AlreadyApply are siblings under ApplyNode.
        window.Button_Apply = window.GetComponent<Button>("MainNode/ScrollView_TeamList/Viewport/Content/TeamItem/ApplyNode/Button_Apply");
        window.Text_AlreadyApply = window.GetComponent<TMP_Text>("MainNode/ScrollView_TeamList/Viewport/Content/TeamItem/ApplyNode/Text_AlreadyApply");
        window.Image_Des = window.GetComponent<Image>("Image_Des");
        window.Text_Tips = window.GetComponent<TMP_Text>("Text_Tips");
        window.Button_Create = window.GetComponent<Button>("Button_Create");
        window.Image_TopBlackBar = window.GetComponent<Image>("Image_TopBlackBar");
        window.Image_BottomBlackBar = window.GetComponent<Image>("Image_BottomBlackBar");
    }
}
