/*
 * Holds the level-up window's widget references, which UILevelUpBinder assigns when OnInit runs;
 * the class adds no behaviour itself. The fields come in groups: back and home buttons, experience
 * texts and bar, current and maximum level, and six stat rows. After those come the level
 * selection buttons with their bar and arrow, and finally the confirm, cannot-confirm and cancel
 * buttons.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UILevelUp window: the fields its binder fills.</summary>
public class UILevelUpController : UIWindow
{
    public Image Image_BG;
    public Button Button_Back;
    public Button Button_Home;
    public Image Image_PointBG;
    public TMP_Text Text_ExpPoint;
    public TMP_Text Text_UniversalExp;
    public TMP_Text Text_Exp_Value;
    public Image Image_LevelUPBar;
    public Image Image_Poster;
    public TMP_Text Text_Level_Now;
    public TMP_Text Text_Level_Max;
    public Image Image_Hp;
    public TMP_Text Text_Hp;
    public TMP_Text Text_Hp_Value;
    public TMP_Text Text_Change_Hp;
    /// <summary>
    /// Each stat row from here down repeats one pattern: an icon, a label text, a value text and a
    /// change text.
    /// </summary>
    public Image Image_Morale;
    public TMP_Text Text_Cultivate_Morale;
    public TMP_Text Text_Morale_Value;
    public TMP_Text Text_Change_Morale;
    public Image Image_Defense;
    public TMP_Text Text_Cultivate_Defense;
    public TMP_Text Text_Defense_Value;
    public TMP_Text Text_Change_Defanse;
    public Image Image_Armor;
    public TMP_Text Text_Cultivate_Armor;
    public TMP_Text Text_Armor_Value;
    public TMP_Text Text_Change_Armor;
    public Image Image_Attack;
    public TMP_Text Text_Cultivate_Attack;
    public TMP_Text Text_Attack_Value;
    public TMP_Text Text_Change_Attack;
    public Image Image_Speed;
    public TMP_Text Text_Cultivate_Speed;
    public TMP_Text Text_Speed_Value;
    public TMP_Text Text_Change_Speed;
    public TMP_Text Text_ExpBefore;
    public TMP_Text Text_EXP;
    public TMP_Text Text_ExpNeed;
    public TMP_Text Text_Level_Value;
    public TMP_Text Text_LV;
    public TMP_Text Text_LevelUpTo;
    /// <summary>
    /// MAX, Plus and Minus sit with the level bar and arrow below them; this class attaches no
    /// handlers to them.
    /// </summary>
    public Button Button_MAX;
    public Button Button_Plus;
    public Button Button_Minus;
    public Image Image_LevelBar;
    public Image Image_LevelArrow;
    public TMP_Text Text_Level;
    public Button Button_Cannot;
    public TMP_Text Text_Cannot_Confirm;
    public Button Button_Confirm;
    public TMP_Text Text_Confirm;
    public Button Button_Cancel;

    protected override void OnInit()
    {
        // Binding is the whole of initialisation, so nothing here reacts to those buttons.
        UILevelUpBinder.GetComponents(this);
    }
}
