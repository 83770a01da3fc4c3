/*
 * Fills a UI_MedalMainPanelController's fields through the controller's GetComponent<T>(path). It
 * binds the back buttons under Button_Back/Pivot, a progress group under Image_ExBG with its bar
 * image and text, and a medal count. It also binds two RecycleView lists under Image_MainBg,
 * ScrollView_Tab and ScrollView_Medal. Each list's item fields are found through a node named Item
 * in that list's own Content, so the two sets of paths differ only in the list name.
 */
using Neo.UI;
using UnityEngine.UI;
using TMPro;
using SDLineBox;

public class UI_MedalMainPanelBinder
{
    public static void GetComponents(UI_MedalMainPanelController window)
    {
        window.Button_back = window.GetComponent<Button>("Button_Back/Pivot/Button_back");
        window.Text_Back = window.GetComponent<TMP_Text>("Button_Back/Pivot/Button_back/Text_Back");
        window.Button_Home = window.GetComponent<Button>("Button_Back/Pivot/Button_Home");
        window.Image_ExBG = window.GetComponent<Image>("Image_ExBG");
        window.Image_Bg = window.GetComponent<Image>("Image_ExBG/Image_Bg");
        window.Text_Progress = window.GetComponent<TMP_Text>("Image_ExBG/Text_Progress");
        // Image_ExBar and Image_Bg are both children of Image_ExBG, next to the progress text.
        window.Image_ExBar = window.GetComponent<Image>("Image_ExBG/Image_ExBar");
        window.Text_MedalNum = window.GetComponent<TMP_Text>("ImageLine/Text_MedalNum");
        window.Image_MainBg = window.GetComponent<Image>("Image_MainBg");
        // The RecycleView type carries its PhxhSDK namespace because that namespace is not
        // imported here.
        window.ScrollView_Tab = window.GetComponent<PhxhSDK.RecycleView>("Image_MainBg/ScrollView_Tab");
        // Text_Tab sits under the toggle's Background child, so its path runs through Toggle_Tab.
        window.Toggle_Tab = window.GetComponent<Toggle>("Image_MainBg/ScrollView_Tab/Viewport/Content/Item/Toggle_Tab");
        window.Text_Tab = window.GetComponent<TMP_Text>("Image_MainBg/ScrollView_Tab/Viewport/Content/Item/Toggle_Tab/Background/Text_Tab");
        window.ScrollView_Medal = window.GetComponent<PhxhSDK.RecycleView>("Image_MainBg/ScrollView_Medal");
        // From here on the paths go through ScrollView_Medal's Viewport/Content/Item, so they bind
        // that one Item's children.
        window.Image_New = window.GetComponent<Image>("Image_MainBg/ScrollView_Medal/Viewport/Content/Item/Image_New");
        window.Image_MedalIcon = window.GetComponent<Image>("Image_MainBg/ScrollView_Medal/Viewport/Content/Item/Image_MedalIcon");
        window.Text_MedalName = window.GetComponent<TMP_Text>("Image_MainBg/ScrollView_Medal/Viewport/Content/Item/Text_MedalName");
        window.Image_BgLock = window.GetComponent<Image>("Image_MainBg/ScrollView_Medal/Viewport/Content/Item/Image_BgLock");
        window.Button_MedalInfo = window.GetComponent<Button>("Image_MainBg/ScrollView_Medal/Viewport/Content/Item/Button_MedalInfo");
    }
}
