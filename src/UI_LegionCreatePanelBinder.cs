/*
 * Binds the legion creation panel to UI_LegionCreatePanelController, storing each control in the
 * field named like its path's last segment. Three images sit at the root with one-segment paths:
 * the background and the top and bottom black bars. Everything else is under MainNode. LeftNode
 * holds the name, join level and manifesto inputs and the tag chooser, and RightNode holds the
 * head chooser.
 */
using TMPro;
using PhxhSDK;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI_LegionCreatePanel 自动生成的绑定类，不要修改此文件
/// </summary>
public class UI_LegionCreatePanelBinder
{
    /// <summary>
    /// This binder has no Top strip; the back and home buttons are found under MainNode/Button_Back
    /// instead.
    /// </summary>
    public static void GetComponents(UI_LegionCreatePanelController window)
    {
        window.Image_BG = window.GetComponent<Image>("Image_BG");
        window.Button_back = window.GetComponent<Button>("MainNode/Button_Back/Button_back");
        window.Text_Back = window.GetComponent<TMP_Text>("MainNode/Button_Back/Button_back/Text_Back");
        window.Button_Home = window.GetComponent<Button>("MainNode/Button_Back/Button_Home");
        window.Image_CreateBtm = window.GetComponent<Image>("MainNode/LeftNode/Image_CreateBtm");
        window.Image_JoinSetting = window.GetComponent<Image>("MainNode/LeftNode/Image_JoinSetting");
        window.Image_CorpsTag = window.GetComponent<Image>("MainNode/LeftNode/Image_CorpsTag");
        window.Image_CorpsManifesto = window.GetComponent<Image>("MainNode/LeftNode/Image_CorpsManifesto");
        // Three TMP_InputField lookups, for name, join level and manifesto, all direct children of
        // LeftNode.
        window.InputField_InputName = window.GetComponent<TMP_InputField>("MainNode/LeftNode/InputField_InputName");
        window.InputField_JoinLevel = window.GetComponent<TMP_InputField>("MainNode/LeftNode/InputField_JoinLevel");
        window.InputField_InputManifesto = window.GetComponent<TMP_InputField>("MainNode/LeftNode/InputField_InputManifesto");
        window.Text_LevelDisc = window.GetComponent<TMP_Text>("MainNode/LeftNode/Text_LevelDisc");
        window.ScrollView_TagChoose = window.GetComponent<RecycleView>("MainNode/LeftNode/ScrollView_TagChoose");
        // Button_ChooseTag and Image_ChoosenIcon are taken from the TagItem node inside the tag
        // scroll view's Content.
        window.Button_ChooseTag = window.GetComponent<Button>("MainNode/LeftNode/ScrollView_TagChoose/Viewport/Content/TagItem/Button_ChooseTag");
        window.Image_ChoosenIcon = window.GetComponent<Image>("MainNode/LeftNode/ScrollView_TagChoose/Viewport/Content/TagItem/Image_ChoosenIcon");
        window.Button_ReInputManifesto = window.GetComponent<Button>("MainNode/LeftNode/Button_ReInputManifesto");
        window.Image_HeadChoose = window.GetComponent<Image>("MainNode/RightNode/Image_HeadChoose");
        window.ScrollView_RoleChoose = window.GetComponent<RecycleView>("MainNode/RightNode/ScrollView_RoleChoose");
        // The HeadItem node of the head list yields three images, and Image_HeadIcon is nested
        // inside Image_HeadBg.
        window.Image_HeadBg = window.GetComponent<Image>("MainNode/RightNode/ScrollView_RoleChoose/Viewport/Content/HeadItem/Image_HeadBg");
        window.Image_HeadIcon = window.GetComponent<Image>("MainNode/RightNode/ScrollView_RoleChoose/Viewport/Content/HeadItem/Image_HeadBg/Image_HeadIcon");
        window.Image_Choosen = window.GetComponent<Image>("MainNode/RightNode/ScrollView_RoleChoose/Viewport/Content/HeadItem/Image_Choosen");
        // The two black bars are bound last even though, like Image_BG, they sit at the root.
        window.Image_TopBlackBar = window.GetComponent<Image>("Image_TopBlackBar");
        window.Image_BottomBlackBar = window.GetComponent<Image>("Image_BottomBlackBar");
    }
}
