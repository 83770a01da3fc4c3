/*
 * Holds the widget references of a vehicle level-up window, which
 * UI_VehicleLevelUpBinder.GetComponents fills in OnInit. The code here binds no button and sets no
 * text, so these fields only show what their prefab holds unless code outside this class changes
 * them.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_VehicleLevelUp window: the fields its binder fills.</summary>
public class UI_VehicleLevelUpController : UIWindow
{
    public Button Button_Back;
    public Button Button_Home;
    public Image Image_BG;
    public Image Image_Intensity;
    public TMP_Text Text_IntensityLv;
    public TMP_Text Text_Before;
    public Image Image_Triangle;
    public TMP_Text Text_After;
    public Image Image_InfoBG;
    /// <summary>
    /// The Hp, Attack and Defance stats each have a name, an Up text, two yellow bars, a value, and
    /// plus and minus buttons with a normal and a dark image each; the defence widgets are spelled
    /// Denfence.
    /// </summary>
    public Image Image_HP;
    public TMP_Text Text_HP;
    public TMP_Text Text_HP_Up;
    public Image Image_YellowBar_Hp;
    public Image Image_YellowBar02_Hp;
    public TMP_Text Text_HP_Value;
    public Button Button_Plus_Hp;
    public Button Button_Minus_Hp;
    public Image Image_Minus_Hp;
    public Image Image_MinusDark_Hp;
    public Image Image_Plus_Hp;
    public Image Image_PlusDark_Hp;
    public Image Image_Attack;
    public TMP_Text Text_Attack;
    public TMP_Text Text_Attack_Up;
    public Image Image_YellowBar_Attack;
    public Image Image_YellowBar02_Attack;
    public TMP_Text Text_Attack_Value;
    public Button Button_Minus_Attack;
    public Button Button_Plus_Attack;
    public Image Image_Minus_Attack;
    public Image Image_MinusDark_Attack;
    public Image Image_Plus_Attack;
    public Image Image_PlusDark_Attack;
    public Image Image_Defance;
    public TMP_Text Text_Defance;
    public TMP_Text Text_Defance_Up;
    public Image Image_YellowBar_Denfence;
    public Image Image_YellowBar02_Denfence;
    public TMP_Text Text_Defance_Value;
    public Image Image_Minus_Denfence;
    public Image Image_MinusDark_Denfence;
    public Image Image_Plus_Denfence;
    public Image Image_PlusDark_Denfence;
    public Button Button_Minus_Denfence;
    public Button Button_Plus_Denfence;
    /// <summary>
    /// The reset, Cannot, Confirm and Cancel buttons have no listener bound here.
    /// </summary>
    public Button Button_Reset;
    public Image Image_VehiclePoster;
    public Button Button_Cannot;
    public TMP_Text Text_Cannot_Confirm;
    public Button Button_Confirm;
    public TMP_Text Text_Confirm;
    public Button Button_Cancel;
    public Image Image_Red;
    public Image Image_Green02;

    protected override void OnInit()
    {
        // Code that reads the fields above has to run after this call.
        UI_VehicleLevelUpBinder.GetComponents(this);
    }
}
