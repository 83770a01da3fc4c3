/*
 * Fills a UI_MedalInfoPanelController's fields through the controller's GetComponent<T>(path). The
 * back buttons are found under Button_Back/Pivot. The medal icon, name and description texts sit
 * at the root. The collection-way text is under ImageWay, while the Hold and DontHave groups
 * supply the time text, wear button and not-owned image.
 */
using Neo.UI;
using UnityEngine.UI;
using TMPro;
using SDLineBox;

public class UI_MedalInfoPanelBinder
{
    public static void GetComponents(UI_MedalInfoPanelController window)
    {
        window.Button_back = window.GetComponent<Button>("Button_Back/Pivot/Button_back");
        window.Text_Back = window.GetComponent<TMP_Text>("Button_Back/Pivot/Button_back/Text_Back");
        window.Button_Home = window.GetComponent<Button>("Button_Back/Pivot/Button_Home");
        window.Image_MedalIcon = window.GetComponent<Image>("Image_MedalIcon");
        window.Text_Desc1 = window.GetComponent<TMP_Text>("Text_Desc1");
        window.Text_Desc2 = window.GetComponent<TMP_Text>("Text_Desc2");
        window.Text_MedalName = window.GetComponent<TMP_Text>("Text_MedalName");
        window.Text_CollectionWay = window.GetComponent<TMP_Text>("ImageWay/Text_CollectionWay");
        // Text_TimeDesc and Button_Wear both live under Hold, so moving that node changes both
        // paths.
        window.Text_TimeDesc = window.GetComponent<TMP_Text>("Hold/ImageGetTime/Text_TimeDesc");
        window.Button_Wear = window.GetComponent<Button>("Hold/Button_Wear");
        // Only one object is bound from the DontHave group.
        window.Image_DontHave = window.GetComponent<Image>("DontHave/Image_DontHave");
    }
}
