/*
 * Looks up the item-use window's controls by hierarchy path and stores each in the matching field
 * of the controller it is given, with no checks on the results. The window has two parallel
 * sections under "MainNode": NormalNode and SourceNode. Each has its own item display, quantity
 * stepper, use and close buttons. SourceNode also has a list of entries. Because the two sections'
 * field names and node names follow different suffix patterns, each path must be edited by hand
 * when the hierarchy changes.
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
using PhxhSDK;

public class UI_UsingItemBinder
{
    public static void GetComponents(UI_UsingItemController window)
    {
        // NormalNode section: every field bound here ends in "_Normal", and so does each node name
        // in its paths.
        window.Image_MiddleBg_Normal = window.GetComponent<Image>("MainNode/NormalNode/content/Image_MiddleBg_Normal");
        window.Image_ItemIcon_Normal = window.GetComponent<Image>("MainNode/NormalNode/content/Image_MiddleBg_Normal/ImageItemBg/Image_ItemIcon_Normal");
        window.Text_have_Normal = window.GetComponent<TMP_Text>("MainNode/NormalNode/content/Image_MiddleBg_Normal/ImageItemBg/Text_have_Normal");
        window.Text_ItemIntroduce_Normal = window.GetComponent<TMP_Text>("MainNode/NormalNode/content/Image_MiddleBg_Normal/Text_ItemIntroduce_Normal");
        window.Text_ItemType_Normal = window.GetComponent<TMP_Text>("MainNode/NormalNode/content/Image_MiddleBg_Normal/Text_ItemType_Normal");
        window.Image_UseNumBg_Normal = window.GetComponent<Image>("MainNode/NormalNode/content/Image_UseNumBg_Normal");
        // The decrease and add buttons each have an icon image as a direct child, bound right
        // after the button.
        window.Button_Decrease_Normal = window.GetComponent<Button>("MainNode/NormalNode/content/Image_UseNumBg_Normal/Button_Decrease_Normal");
        window.Image_Decrease_Normal = window.GetComponent<Image>("MainNode/NormalNode/content/Image_UseNumBg_Normal/Button_Decrease_Normal/Image_Decrease_Normal");
        window.Button_Add_Normal = window.GetComponent<Button>("MainNode/NormalNode/content/Image_UseNumBg_Normal/Button_Add_Normal");
        window.Image_Add_Normal = window.GetComponent<Image>("MainNode/NormalNode/content/Image_UseNumBg_Normal/Button_Add_Normal/Image_Add_Normal");
        // The count text sits under a "NumBg" node that is not bound as an image here, unlike the
        // SourceNode side.
        window.Text_Num_Normal = window.GetComponent<TMP_Text>("MainNode/NormalNode/content/Image_UseNumBg_Normal/NumBg/Text_Num_Normal");
        window.Button_Zero_Normal = window.GetComponent<Button>("MainNode/NormalNode/content/Image_UseNumBg_Normal/Button_Zero_Normal");
        window.Text_Zero_Normal = window.GetComponent<TMP_Text>("MainNode/NormalNode/content/Image_UseNumBg_Normal/Button_Zero_Normal/Text_Zero_Normal");
        window.Button_Max_Normal = window.GetComponent<Button>("MainNode/NormalNode/content/Image_UseNumBg_Normal/Button_Max_Normal");
        window.Text_Max_Normal = window.GetComponent<TMP_Text>("MainNode/NormalNode/content/Image_UseNumBg_Normal/Button_Max_Normal/Text_Max_Normal");
        window.Button_Use_Normal = window.GetComponent<Button>("MainNode/NormalNode/content/Button_Use_Normal");
        window.Text_ItemName_Normal = window.GetComponent<TMP_Text>("MainNode/NormalNode/ImageIcon/Text_ItemName_Normal");
        // The source button is a child of the item name text node, not of the content area.
        window.Button_Source_Normal = window.GetComponent<Button>("MainNode/NormalNode/ImageIcon/Text_ItemName_Normal/Button_Source_Normal");
        window.Button_Close_Normal = window.GetComponent<Button>("MainNode/NormalNode/ImageBgBar/Button_Close_Normal");
        // SourceNode section: its fields mix three styles, no suffix, "_Source" and "_source", and
        // the node names keep that exact casing, so each path must match case for case.
        window.Button_Close = window.GetComponent<Button>("MainNode/SourceNode/ImageBgBar/Button_Close");
        window.Text_ItemName_Source = window.GetComponent<TMP_Text>("MainNode/SourceNode/ImageIcon/Text_ItemName_Source");
        window.Button_Source = window.GetComponent<Button>("MainNode/SourceNode/ImageIcon/Text_ItemName_Source/Button_Source");
        window.Image_MiddleBg_source = window.GetComponent<Image>("MainNode/SourceNode/content/Image_MiddleBg_source");
        window.Image_ItemIcon_Source = window.GetComponent<Image>("MainNode/SourceNode/content/Image_MiddleBg_source/ImageItemBg/Image_ItemIcon_Source");
        window.Text_have = window.GetComponent<TMP_Text>("MainNode/SourceNode/content/Image_MiddleBg_source/ImageItemBg/Text_have");
        window.Text_ItemIntroduce = window.GetComponent<TMP_Text>("MainNode/SourceNode/content/Image_MiddleBg_source/Text_ItemIntroduce");
        window.Text_ItemType = window.GetComponent<TMP_Text>("MainNode/SourceNode/content/Image_MiddleBg_source/Text_ItemType");
        window.Image_UseNumBg_source = window.GetComponent<Image>("MainNode/SourceNode/content/Image_UseNumBg_source");
        window.Button_Decrease = window.GetComponent<Button>("MainNode/SourceNode/content/Image_UseNumBg_source/Button_Decrease");
        window.Image_Decrease = window.GetComponent<Image>("MainNode/SourceNode/content/Image_UseNumBg_source/Button_Decrease/Image_Decrease");
        window.Button_Add = window.GetComponent<Button>("MainNode/SourceNode/content/Image_UseNumBg_source/Button_Add");
        window.Image_Add = window.GetComponent<Image>("MainNode/SourceNode/content/Image_UseNumBg_source/Button_Add/Image_Add");
        // Only the SourceNode side binds the background behind its count text as an image field.
        window.Image_NumBg = window.GetComponent<Image>("MainNode/SourceNode/content/Image_UseNumBg_source/Image_NumBg");
        window.Text_Num_Source = window.GetComponent<TMP_Text>("MainNode/SourceNode/content/Image_UseNumBg_source/Image_NumBg/Text_Num_Source");
        window.Button_Zero = window.GetComponent<Button>("MainNode/SourceNode/content/Image_UseNumBg_source/Button_Zero");
        window.Text_Zero = window.GetComponent<TMP_Text>("MainNode/SourceNode/content/Image_UseNumBg_source/Button_Zero/Text_Zero");
        window.Button_Max = window.GetComponent<Button>("MainNode/SourceNode/content/Image_UseNumBg_source/Button_Max");
        window.Text_Max = window.GetComponent<TMP_Text>("MainNode/SourceNode/content/Image_UseNumBg_source/Button_Max/Text_Max");
        window.Button_Use = window.GetComponent<Button>("MainNode/SourceNode/content/Button_Use");
        // The list is requested as the SDK's RecycleView component, so the node at this path must
        // carry that component.
        window.ScrollView_Source = window.GetComponent<PhxhSDK.RecycleView>("MainNode/SourceNode/ScrollView_Source");
        // These four lookups reach into the list's "Item" row under Viewport/Content, so they bind
        // only the row found at that path.
        window.Image_Bg = window.GetComponent<Image>("MainNode/SourceNode/ScrollView_Source/Viewport/Content/Item/Image_Bg");
        window.Text_Left = window.GetComponent<TMP_Text>("MainNode/SourceNode/ScrollView_Source/Viewport/Content/Item/Text_Left");
        window.Text_Right = window.GetComponent<TMP_Text>("MainNode/SourceNode/ScrollView_Source/Viewport/Content/Item/Text_Right");
        window.Button_Go = window.GetComponent<Button>("MainNode/SourceNode/ScrollView_Source/Viewport/Content/Item/Button_Go");
        // The top and bottom bars sit at the window root, outside MainNode.
        window.Image_TopBlackBar = window.GetComponent<Image>("Image_TopBlackBar");
        window.Image_BottomBlackBar = window.GetComponent<Image>("Image_BottomBlackBar");
        // The exchange buttons are bound last but live inside the middle background of their
        // respective sections.
        window.Button_ExchangeNormal = window.GetComponent<Button>("MainNode/NormalNode/content/Image_MiddleBg_Normal/Button_ExchangeNormal");
        window.Button_ExchangeSource = window.GetComponent<Button>("MainNode/SourceNode/content/Image_MiddleBg_source/Button_ExchangeSource");
    }
}
