/*
 * Holds the birthday window's view references, which the binder fills in OnInit: three dropdowns
 * for year, month and day, each with its title text, plus close and confirm buttons. No options or
 * handlers are set here.
 */
using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_EditBirthday window: the fields its binder fills.</summary>
public class UI_EditBirthdayController : UIWindow
{
    public Image Image_Bg;
    public Button Button_Close;
    public TMP_Text Text_Title;
    public TMP_Dropdown Dropdown_Year;
    public TMP_Text Text_TitleYear;
    public TMP_Dropdown Dropdown_Month;
    public TMP_Text Text_TitleMonth;
    public TMP_Dropdown Dropdown_Day;
    public TMP_Text Text_TitleDay;
    public Button Button_Confirm;

    public static UniTask<UIWindow> Open() => UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_EditBirthday);

    protected override void OnInit()
    {
        UI_EditBirthdayBinder.GetComponents(this);
    }
}
