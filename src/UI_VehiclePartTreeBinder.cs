/*
 * Binds a UI_VehiclePartTreeController's background images, navigation buttons, four category
 * toggles and a PhxhScrollView, each found by a path passed to the controller's GetComponent.
 * PhxhSDK is imported for the PhxhScrollView type.
 */
using PhxhSDK;
using UnityEngine;
using UnityEngine.UI;

public class UI_VehiclePartTreeBinder
{
    public static void GetComponents(UI_VehiclePartTreeController window)
    {
        window.Image_Bg = window.GetComponent<Image>("Image_Bg");
        window.Image_TreeBg1 = window.GetComponent<Image>("Image_TreeBg1");
        // The back and home buttons sit under a Pivot child of Button_Back, one level deeper than
        // on the other screens.
        window.Button_back = window.GetComponent<Button>("Button_Back/Pivot/Button_back");
        window.Text_Back = window.GetComponent<TMPro.TMP_Text>("Button_Back/Pivot/Button_back/Text_Back");
        window.Button_Home = window.GetComponent<Button>("Button_Back/Pivot/Button_Home");
        window.Image_TreeBg0 = window.GetComponent<Image>("Image_TreeBg0");
        // The four toggles are siblings under Image_TreeBg0, each bound to its own field.
        window.Toggle_Dev = window.GetComponent<Toggle>("Image_TreeBg0/Toggle_Dev");
        window.Toggle_Reinforce = window.GetComponent<Toggle>("Image_TreeBg0/Toggle_Reinforce");
        window.Toggle_BlueMap = window.GetComponent<Toggle>("Image_TreeBg0/Toggle_BlueMap");
        window.Toggle_Repair = window.GetComponent<Toggle>("Image_TreeBg0/Toggle_Repair");
        window.ScrollView_PartsTree = window.GetComponent<PhxhScrollView>("Image_TreeBg0/PartsTree/ScrollView_PartsTree");
        // This field is separate from Button_back above because C# names are case-sensitive. It is
        // found inside the scroll view's Viewport/Content.
        window.Button_Back = window.GetComponent<Button>("Image_TreeBg0/PartsTree/ScrollView_PartsTree/Viewport/Content/Button_Back");
    }
}
