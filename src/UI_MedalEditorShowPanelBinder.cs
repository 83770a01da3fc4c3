/*
 * Fills a UI_MedalEditorShowPanelController's fields from three areas through the controller's
 * GetComponent<T>(path). The back buttons sit under Button_Back/Pivot. The Left area holds a
 * Button_Time with its text and two arrow images, and a ScrollView_Medal list. The Right area
 * holds a count text and a save button.
 */
using Neo.UI;
using UnityEngine.UI;
using TMPro;
using SDLineBox;

public class UI_MedalEditorShowPanelBinder
{
    public static void GetComponents(UI_MedalEditorShowPanelController window)
    {
        // The back-button paths pass through an extra Pivot node, unlike the legion panels where
        // the buttons sit right under Button_Back.
        window.Button_back = window.GetComponent<Button>("Button_Back/Pivot/Button_back");
        window.Text_Back = window.GetComponent<TMP_Text>("Button_Back/Pivot/Button_back/Text_Back");
        window.Button_Home = window.GetComponent<Button>("Button_Back/Pivot/Button_Home");
        window.Button_Time = window.GetComponent<Button>("ImageMainBg/Left/ImageTopBG/Button_Time");
        window.Text_Default = window.GetComponent<TMP_Text>("ImageMainBg/Left/ImageTopBG/Button_Time/Text_Default");
        // Image_DownAndUp_default and Image_DownAndUp are two separate fields bound to two sibling
        // images under Button_Time.
        window.Image_DownAndUp_default = window.GetComponent<Image>("ImageMainBg/Left/ImageTopBG/Button_Time/Image_DownAndUp_default");
        window.Image_DownAndUp = window.GetComponent<Image>("ImageMainBg/Left/ImageTopBG/Button_Time/Image_DownAndUp");
        window.ScrollView_Medal = window.GetComponent<PhxhSDK.RecycleView>("ImageMainBg/Left/ScrollView_Medal");
        // These two paths pass through Viewport/Content/Item, so they bind the objects under that
        // single Item node of the medal list.
        window.Text_MedalName = window.GetComponent<TMP_Text>("ImageMainBg/Left/ScrollView_Medal/Viewport/Content/Item/Text_MedalName");
        window.Button_MedalInfo = window.GetComponent<Button>("ImageMainBg/Left/ScrollView_Medal/Viewport/Content/Item/Button_MedalInfo");
        window.Text_Num = window.GetComponent<TMP_Text>("ImageMainBg/Right/ImageWearBg/Text_Num");
        window.Button_Save = window.GetComponent<Button>("ImageMainBg/Right/Button_Save");
    }
}
