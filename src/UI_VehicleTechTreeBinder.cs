/*
 * Binds a UI_VehicleTechTreeController's background, left panel controls and tech-tree scroll view
 * through the controller's GetComponent. PhxhSDK is imported for the PhxhScrollView type.
 */
using PhxhSDK;
using UnityEngine;
using UnityEngine.UI;

public class UI_VehicleTechTreeBinder
{
    public static void GetComponents(UI_VehicleTechTreeController window)
    {
        window.Image_Bg = window.GetComponent<Image>("Image_Bg");
        window.Image_LeftPanelBg = window.GetComponent<Image>("UI_LiuHaiLeft/Image_LeftPanelBg");
        // The back button here sits inside the left panel background, not under a separate
        // Button_Back parent as on the other screens.
        window.Button_Back = window.GetComponent<Button>("UI_LiuHaiLeft/Image_LeftPanelBg/Button_Back");
        // Six toggles numbered 0 to 5 share the left panel background as their parent. Each is a
        // separate field rather than an array element, so adding one means a new field and a new
        // line here.
        window.Toggle_0 = window.GetComponent<Toggle>("UI_LiuHaiLeft/Image_LeftPanelBg/Toggle_0");
        window.Toggle_1 = window.GetComponent<Toggle>("UI_LiuHaiLeft/Image_LeftPanelBg/Toggle_1");
        window.Toggle_2 = window.GetComponent<Toggle>("UI_LiuHaiLeft/Image_LeftPanelBg/Toggle_2");
        window.Toggle_3 = window.GetComponent<Toggle>("UI_LiuHaiLeft/Image_LeftPanelBg/Toggle_3");
        window.Toggle_4 = window.GetComponent<Toggle>("UI_LiuHaiLeft/Image_LeftPanelBg/Toggle_4");
        window.Toggle_5 = window.GetComponent<Toggle>("UI_LiuHaiLeft/Image_LeftPanelBg/Toggle_5");
        window.Image_TitleIcon = window.GetComponent<Image>("UI_LiuHaiLeft/Image_LeftPanelBg/Image_TitleIcon");
        window.Text_Title = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/Image_LeftPanelBg/Text_Title");
        // The two English title texts are looked up at the root level, not inside UI_LiuHaiLeft
        // like the main title.
        window.Text_TitleEn0 = window.GetComponent<TMPro.TMP_Text>("Text_TitleEn0");
        window.Text_TitleEn1 = window.GetComponent<TMPro.TMP_Text>("Text_TitleEn1");
        window.ScrollView_TechTree = window.GetComponent<PhxhScrollView>("TechTree/ScrollView_TechTree");
    }
}
