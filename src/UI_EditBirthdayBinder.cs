/// <summary>
/// Fills ten widget fields of a UI_EditBirthdayController through the window's GetComponent, with
/// every path under Image_Bg and every field named after the last node of its path.
/// </summary>
public class UI_EditBirthdayBinder
{
    public static void GetComponents(UI_EditBirthdayController window)
    {
        window.Image_Bg = window.GetComponent<UnityEngine.UI.Image>("Image_Bg");
        window.Button_Close = window.GetComponent<UnityEngine.UI.Button>("Image_Bg/Button_Close");
        window.Text_Title = window.GetComponent<TMPro.TMP_Text>("Image_Bg/Text_Title");
        // The three TMP_Dropdown fields for year, month and day each have a title text beside them
        // as a sibling under Image_Bg, not inside the dropdown. Only the dropdown components are
        // looked up here, not their options.
        window.Dropdown_Year = window.GetComponent<TMPro.TMP_Dropdown>("Image_Bg/Dropdown_Year");
        window.Text_TitleYear = window.GetComponent<TMPro.TMP_Text>("Image_Bg/Text_TitleYear");
        window.Dropdown_Month = window.GetComponent<TMPro.TMP_Dropdown>("Image_Bg/Dropdown_Month");
        window.Text_TitleMonth = window.GetComponent<TMPro.TMP_Text>("Image_Bg/Text_TitleMonth");
        window.Dropdown_Day = window.GetComponent<TMPro.TMP_Dropdown>("Image_Bg/Dropdown_Day");
        window.Text_TitleDay = window.GetComponent<TMPro.TMP_Text>("Image_Bg/Text_TitleDay");
        window.Button_Confirm = window.GetComponent<UnityEngine.UI.Button>("Image_Bg/Button_Confirm");
    }
}
