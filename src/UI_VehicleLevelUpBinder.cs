/*
 * Binds a UI_VehicleLevelUpController's fields to the elements of its level-up screen through one
 * static method. Each statement pairs a component type with a slash-separated path, passes both to
 * the controller's GetComponent and stores the result on the window. The paths cover navigation,
 * an intensity header with before and after texts, three stat rows, a reset button, a poster
 * image, a confirm area and a materials area. The method keeps no state of its own, and everything
 * it finds is held by the window it was handed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_VehicleLevelUpBinder
{
    /// <summary>
    /// Static and stateless: the window passed in is the only object it writes to, and it returns
    /// nothing.
    /// </summary>
    public static void GetComponents(UI_VehicleLevelUpController window)
    {
        // Back and Home share the Image_BG/Button_Back parent, the same layout the cultivate
        // screen binds.
        window.Button_Back = window.GetComponent<Button>("Image_BG/Button_Back/Button_back");
        window.Button_Home = window.GetComponent<Button>("Image_BG/Button_Back/Button_Home");
        window.Image_BG = window.GetComponent<Image>("Image_BG");
        // Intensity header: a level text, a before text and an after text, with a triangle image
        // bound between the before and after texts.
        window.Image_Intensity = window.GetComponent<Image>("Image_BG/Image_Intensity");
        window.Text_IntensityLv = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_Intensity/Text_IntensityLv");
        window.Text_Before = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_Intensity/Text_Before");
        window.Image_Triangle = window.GetComponent<Image>("Image_BG/Image_Intensity/Image_Triangle");
        window.Text_After = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_Intensity/Text_After");
        // Image_InfoBG holds three stat rows, HP, Attack and Defance, that share one layout. A
        // UI_Info child holds the name text, an increase text, two yellow bar images and a value
        // text. A UI_Button child holds plus and minus buttons and four images for the light and
        // dark form of each sign.
        window.Image_InfoBG = window.GetComponent<Image>("Image_BG/Image_InfoBG");
        window.Image_HP = window.GetComponent<Image>("Image_BG/Image_InfoBG/Image_HP");
        window.Text_HP = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_InfoBG/Image_HP/UI_Info/Text_HP");
        window.Text_HP_Up = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_InfoBG/Image_HP/UI_Info/Text_HP_Up");
        window.Image_YellowBar_Hp = window.GetComponent<Image>("Image_BG/Image_InfoBG/Image_HP/UI_Info/Image_YellowBar_Hp");
        window.Image_YellowBar02_Hp = window.GetComponent<Image>("Image_BG/Image_InfoBG/Image_HP/UI_Info/Image_YellowBar02_Hp");
        window.Text_HP_Value = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_InfoBG/Image_HP/UI_Info/Text_HP_Value");
        // Each row's button and image fields are keyed by a stat suffix (_Hp, _Attack, _Denfence),
        // so another stat row would need its own full set of fields in this pattern.
        window.Button_Plus_Hp = window.GetComponent<Button>("Image_BG/Image_InfoBG/Image_HP/UI_Button/Button_Plus_Hp");
        window.Button_Minus_Hp = window.GetComponent<Button>("Image_BG/Image_InfoBG/Image_HP/UI_Button/Button_Minus_Hp");
        window.Image_Minus_Hp = window.GetComponent<Image>("Image_BG/Image_InfoBG/Image_HP/UI_Button/Image_Minus_Hp");
        window.Image_MinusDark_Hp = window.GetComponent<Image>("Image_BG/Image_InfoBG/Image_HP/UI_Button/Image_MinusDark_Hp");
        window.Image_Plus_Hp = window.GetComponent<Image>("Image_BG/Image_InfoBG/Image_HP/UI_Button/Image_Plus_Hp");
        window.Image_PlusDark_Hp = window.GetComponent<Image>("Image_BG/Image_InfoBG/Image_HP/UI_Button/Image_PlusDark_Hp");
        window.Image_Attack = window.GetComponent<Image>("Image_BG/Image_InfoBG/Image_Attack");
        window.Text_Attack = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_InfoBG/Image_Attack/UI_Info/Text_Attack");
        window.Text_Attack_Up = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_InfoBG/Image_Attack/UI_Info/Text_Attack_Up");
        window.Image_YellowBar_Attack = window.GetComponent<Image>("Image_BG/Image_InfoBG/Image_Attack/UI_Info/Image_YellowBar_Attack");
        window.Image_YellowBar02_Attack = window.GetComponent<Image>("Image_BG/Image_InfoBG/Image_Attack/UI_Info/Image_YellowBar02_Attack");
        window.Text_Attack_Value = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_InfoBG/Image_Attack/UI_Info/Text_Attack_Value");
        // The Attack row binds its minus button before its plus button, the reverse of the HP
        // row's order.
        window.Button_Minus_Attack = window.GetComponent<Button>("Image_BG/Image_InfoBG/Image_Attack/UI_Button/Button_Minus_Attack");
        window.Button_Plus_Attack = window.GetComponent<Button>("Image_BG/Image_InfoBG/Image_Attack/UI_Button/Button_Plus_Attack");
        window.Image_Minus_Attack = window.GetComponent<Image>("Image_BG/Image_InfoBG/Image_Attack/UI_Button/Image_Minus_Attack");
        window.Image_MinusDark_Attack = window.GetComponent<Image>("Image_BG/Image_InfoBG/Image_Attack/UI_Button/Image_MinusDark_Attack");
        window.Image_Plus_Attack = window.GetComponent<Image>("Image_BG/Image_InfoBG/Image_Attack/UI_Button/Image_Plus_Attack");
        window.Image_PlusDark_Attack = window.GetComponent<Image>("Image_BG/Image_InfoBG/Image_Attack/UI_Button/Image_PlusDark_Attack");
        // The Defance row's container and texts use Defance, while its bars, images and buttons
        // use Denfence in both field names and path strings. These spellings are part of the
        // identifiers and paths and are used as they stand.
        window.Image_Defance = window.GetComponent<Image>("Image_BG/Image_InfoBG/Image_Defance");
        window.Text_Defance = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_InfoBG/Image_Defance/UI_Info/Text_Defance");
        window.Text_Defance_Up = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_InfoBG/Image_Defance/UI_Info/Text_Defance_Up");
        window.Image_YellowBar_Denfence = window.GetComponent<Image>("Image_BG/Image_InfoBG/Image_Defance/UI_Info/Image_YellowBar_Denfence");
        window.Image_YellowBar02_Denfence = window.GetComponent<Image>("Image_BG/Image_InfoBG/Image_Defance/UI_Info/Image_YellowBar02_Denfence");
        window.Text_Defance_Value = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_InfoBG/Image_Defance/UI_Info/Text_Defance_Value");
        // In this row the four sign images are bound before the two buttons, unlike the HP and
        // Attack rows.
        window.Image_Minus_Denfence = window.GetComponent<Image>("Image_BG/Image_InfoBG/Image_Defance/UI_Button/Image_Minus_Denfence");
        window.Image_MinusDark_Denfence = window.GetComponent<Image>("Image_BG/Image_InfoBG/Image_Defance/UI_Button/Image_MinusDark_Denfence");
        window.Image_Plus_Denfence = window.GetComponent<Image>("Image_BG/Image_InfoBG/Image_Defance/UI_Button/Image_Plus_Denfence");
        window.Image_PlusDark_Denfence = window.GetComponent<Image>("Image_BG/Image_InfoBG/Image_Defance/UI_Button/Image_PlusDark_Denfence");
        window.Button_Minus_Denfence = window.GetComponent<Button>("Image_BG/Image_InfoBG/Image_Defance/UI_Button/Button_Minus_Denfence");
        window.Button_Plus_Denfence = window.GetComponent<Button>("Image_BG/Image_InfoBG/Image_Defance/UI_Button/Button_Plus_Denfence");
        // The reset button sits in a UI_LiuHaiRight child of Image_InfoBG, outside the three stat
        // rows.
        window.Button_Reset = window.GetComponent<Button>("Image_BG/Image_InfoBG/UI_LiuHaiRight/Button_Reset");
        // The poster image is a direct child of Image_BG, beside the info panel.
        window.Image_VehiclePoster = window.GetComponent<Image>("Image_BG/Image_VehiclePoster");
        // Confirm area: Button_Cannot and Button_Confirm each bind a child text, and Button_Cancel
        // binds none.
        window.Button_Cannot = window.GetComponent<Button>("Image_BG/UI_ComfirmAndCancel/Button_Cannot");
        window.Text_Cannot_Confirm = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_ComfirmAndCancel/Button_Cannot/Text_Cannot_Confirm");
        window.Button_Confirm = window.GetComponent<Button>("Image_BG/UI_ComfirmAndCancel/Button_Confirm");
        window.Text_Confirm = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_ComfirmAndCancel/Button_Confirm/Text_Confirm");
        window.Button_Cancel = window.GetComponent<Button>("Image_BG/UI_ComfirmAndCancel/Button_Cancel");
        // Materials area: the numbered children 1, 2 and 3 each hold an Image_Red and an
        // Image_Green02 element.
        window.Image_Red = window.GetComponent<Image>("Image_BG/UI_Materals/1/Image_Red");
        window.Image_Green02 = window.GetComponent<Image>("Image_BG/UI_Materals/1/Image_Green02");
        window.Image_Red = window.GetComponent<Image>("Image_BG/UI_Materals/2/Image_Red");
        window.Image_Green02 = window.GetComponent<Image>("Image_BG/UI_Materals/2/Image_Green02");
        window.Image_Red = window.GetComponent<Image>("Image_BG/UI_Materals/3/Image_Red");
        window.Image_Green02 = window.GetComponent<Image>("Image_BG/UI_Materals/3/Image_Green02");
    }
}
