/// <summary>
/// Fills 28 widget fields of a UI_DefendSettingController, each with a GetComponent call on the
/// window and a node path whose last segment equals the field name. The paths come from four root
/// subtrees: Image_BG for the top and bottom panels, Button_Back for the navigation buttons, and
/// UI_LiuHaiLeft and UI_LiuHaiRight for the two side panels. Assignments are listed out of
/// hierarchy order, for example Text_UnitIn comes after the back and home buttons, but since none
/// reads another field the order has no effect on the result.
/// </summary>
public class UI_DefendSettingBinder
{
    public static void GetComponents(UI_DefendSettingController window)
    {
        // Day or night, weather and environment indicators all sit under Image_Weather. Each text
        // is a child of its image, so hiding an indicator's image GameObject hides its text too.
        window.Image_DayOrNight = window.GetComponent<UnityEngine.UI.Image>("Image_BG/Image_TopBG/Image_Weather/Image_DayOrNight");
        window.Text_DayOrNight = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_TopBG/Image_Weather/Image_DayOrNight/Text_DayOrNight");
        window.Image_Seperate = window.GetComponent<UnityEngine.UI.Image>("Image_BG/Image_TopBG/Image_Weather/Image_Seperate");
        window.Image_weather = window.GetComponent<UnityEngine.UI.Image>("Image_BG/Image_TopBG/Image_Weather/Image_weather");
        window.Text_WeatherAndLand01 = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_TopBG/Image_Weather/Image_weather/Text_WeatherAndLand01");
        window.Image_environment = window.GetComponent<UnityEngine.UI.Image>("Image_BG/Image_TopBG/Image_Weather/Image_environment");
        window.Text_WeatherAndLand02 = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_TopBG/Image_Weather/Image_environment/Text_WeatherAndLand02");
        // The parent node is Button_Back and the child is Button_back, differing only in letter
        // case. The lookup uses the exact string, so both forms must be kept as they appear in the
        // hierarchy.
        window.Button_back = window.GetComponent<UnityEngine.UI.Button>("Button_Back/Pivot/Button_back");
        window.Text_Back = window.GetComponent<TMPro.TMP_Text>("Button_Back/Pivot/Button_back/Text_Back");
        window.Button_Home = window.GetComponent<UnityEngine.UI.Button>("Button_Back/Pivot/Button_Home");
        // Text_UnitIn is a direct child of Image_TopBG rather than of Image_Weather, so it is not
        // affected by changes to the weather subtree.
        window.Text_UnitIn = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_TopBG/Text_UnitIn");
        // The left panel has three buttons and three images side by side under Image_ChangeBtn.
        // Image_Building is assigned between the buttons, but it is a sibling of them rather than
        // a child.
        window.Button_Character = window.GetComponent<UnityEngine.UI.Button>("UI_LiuHaiLeft/Image_ChangeBtn/Button_Character");
        window.Button_Vehicle = window.GetComponent<UnityEngine.UI.Button>("UI_LiuHaiLeft/Image_ChangeBtn/Button_Vehicle");
        window.Image_Building = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiLeft/Image_ChangeBtn/Image_Building");
        window.Button_Building = window.GetComponent<UnityEngine.UI.Button>("UI_LiuHaiLeft/Image_ChangeBtn/Button_Building");
        window.Image_Character = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiLeft/Image_ChangeBtn/Image_Character");
        window.Image_Vehicle = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiLeft/Image_ChangeBtn/Image_Vehicle");
        window.Image_ChoiceDefault = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiRight/Image_ChoiceDefault");
        // Text_Auto and Text_ReStart are siblings of Button_Auto and Button_ReStart, not their
        // children, unlike Text_Back inside Button_back. Moving or hiding a button here does not
        // take its label with it.
        window.Text_Auto = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiRight/Image_ChoiceDefault/Text_Auto");
        window.Text_ReStart = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiRight/Image_ChoiceDefault/Text_ReStart");
        window.Button_Auto = window.GetComponent<UnityEngine.UI.Button>("UI_LiuHaiRight/Image_ChoiceDefault/Button_Auto");
        window.Button_ReStart = window.GetComponent<UnityEngine.UI.Button>("UI_LiuHaiRight/Image_ChoiceDefault/Button_ReStart");
        window.Image_DownBG = window.GetComponent<UnityEngine.UI.Image>("Image_BG/Image_DownBG");
        window.Image_SaveBG = window.GetComponent<UnityEngine.UI.Image>("Image_BG/Image_DownBG/Image_SaveBG");
        window.Image_Save = window.GetComponent<UnityEngine.UI.Image>("Image_BG/Image_DownBG/Image_SaveBG/Image_Save");
        // Image_AlreadyIn holds both Text_AlreadyIn and Text_Num, so deactivating that image hides
        // the label and the count together.
        window.Image_AlreadyIn = window.GetComponent<UnityEngine.UI.Image>("Image_BG/Image_DownBG/Image_SaveBG/Image_AlreadyIn");
        window.Text_AlreadyIn = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_DownBG/Image_SaveBG/Image_AlreadyIn/Text_AlreadyIn");
        window.Text_Num = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_DownBG/Image_SaveBG/Image_AlreadyIn/Text_Num");
    }
}
