/*
 * Binds a UI_VehicleSkinController's fields for its skin screen in a single static method. The
 * paths cover navigation buttons, four dark edge images, a left name panel with part buttons, and
 * a right skin panel with a scroll list and an equip button. Each statement passes a type and a
 * slash-separated path to the controller's GetComponent and stores the result, so the window holds
 * all these references once the method returns.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_VehicleSkinBinder
{
    public static void GetComponents(UI_VehicleSkinController window)
    {
        // Back and Home share the Button_Back parent. The back button also binds its child label
        // text.
        window.Button_back = window.GetComponent<Button>("Button_Back/Button_back");
        window.Text_Back = window.GetComponent<TMPro.TMP_Text>("Button_Back/Button_back/Text_Back");
        window.Button_Home = window.GetComponent<Button>("Button_Back/Button_Home");
        // Four dark images are bound at the top level, named for the left, left-top, top and
        // bottom edges.
        window.Image_DarkLeft = window.GetComponent<Image>("Image_DarkLeft");
        window.Image_DarkLeftTop = window.GetComponent<Image>("Image_DarkLeftTop");
        window.Image_DarkTop = window.GetComponent<Image>("Image_DarkTop");
        window.Image_DarkBottom = window.GetComponent<Image>("Image_DarkBottom");
        // The name panel alternates three angular shape images with the type, level and
        // organization texts. It also binds a flag image and the vehicle name text.
        window.Image_OrganizatioFlag = window.GetComponent<Image>("UI_LiuHaiLeft/NameInfo/Image_OrganizatioFlag");
        window.Image_AngularShape0 = window.GetComponent<Image>("UI_LiuHaiLeft/NameInfo/Image_AngularShape0");
        window.Text_VehicleType = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/NameInfo/Text_VehicleType");
        window.Image_AngularShape1 = window.GetComponent<Image>("UI_LiuHaiLeft/NameInfo/Image_AngularShape1");
        window.Text_Level = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/NameInfo/Text_Level");
        window.Image_AngularShape2 = window.GetComponent<Image>("UI_LiuHaiLeft/NameInfo/Image_AngularShape2");
        window.Text_Organization = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/NameInfo/Text_Organization");
        window.Text_VehicleName = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/NameInfo/Text_VehicleName");
        // Three part buttons numbered 0 to 2 sit directly under UI_LiuHaiLeft, beside the name
        // panel.
        window.Button_Part0 = window.GetComponent<Button>("UI_LiuHaiLeft/Button_Part0");
        window.Button_Part1 = window.GetComponent<Button>("UI_LiuHaiLeft/Button_Part1");
        window.Button_Part2 = window.GetComponent<Button>("UI_LiuHaiLeft/Button_Part2");
        // Right skin panel: two line images, a title, the part name and a count text are bound
        // before the scroll list.
        window.Image_LineLeft = window.GetComponent<Image>("UI_LiuHaiRight/VehicleSkin/Image_LineLeft");
        window.Image_LineBottom = window.GetComponent<Image>("UI_LiuHaiRight/VehicleSkin/Image_LineBottom");
        window.Text_Title = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiRight/VehicleSkin/Text_Title");
        window.Text_PartName = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiRight/VehicleSkin/Text_PartName");
        window.Text_Count = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiRight/VehicleSkin/Text_Count");
        window.ScrollRect_VehicleSkin = window.GetComponent<ScrollRect>("UI_LiuHaiRight/VehicleSkin/ScrollRect_VehicleSkin");
        // These seven bindings reach through Viewport/Content to one child named
        // VehicleSkinList_VehicleItem. The fields therefore hold the parts of that single item at
        // that path and of no other entry.
        window.Image_Bg = window.GetComponent<Image>("UI_LiuHaiRight/VehicleSkin/ScrollRect_VehicleSkin/Viewport/Content/VehicleSkinList_VehicleItem/Image_Bg");
        window.Image_SelectedBorder = window.GetComponent<Image>("UI_LiuHaiRight/VehicleSkin/ScrollRect_VehicleSkin/Viewport/Content/VehicleSkinList_VehicleItem/Image_SelectedBorder");
        window.Image_Icon = window.GetComponent<Image>("UI_LiuHaiRight/VehicleSkin/ScrollRect_VehicleSkin/Viewport/Content/VehicleSkinList_VehicleItem/VehicleIcon/Image_Icon");
        window.Text_Name = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiRight/VehicleSkin/ScrollRect_VehicleSkin/Viewport/Content/VehicleSkinList_VehicleItem/Text_Name");
        window.Image_DrakHide = window.GetComponent<Image>("UI_LiuHaiRight/VehicleSkin/ScrollRect_VehicleSkin/Viewport/Content/VehicleSkinList_VehicleItem/Image_DrakHide");
        window.Image_Locked = window.GetComponent<Image>("UI_LiuHaiRight/VehicleSkin/ScrollRect_VehicleSkin/Viewport/Content/VehicleSkinList_VehicleItem/Image_Locked");
        window.Image_CurrentEquipment = window.GetComponent<Image>("UI_LiuHaiRight/VehicleSkin/ScrollRect_VehicleSkin/Viewport/Content/VehicleSkinList_VehicleItem/Image_CurrentEquipment");
        // The equip button carries two child texts, its label and Text_Consume.
        window.Button_Equipment = window.GetComponent<Button>("UI_LiuHaiRight/VehicleSkin/Button_Equipment");
        window.Text_Equipment = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiRight/VehicleSkin/Button_Equipment/Text_Equipment");
        window.Text_Consume = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiRight/VehicleSkin/Button_Equipment/Text_Consume");
    }
}
