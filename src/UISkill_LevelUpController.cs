/*
 * Holds the UISkill_LevelUp window's widget references, assigned by UISkill_LevelUpBinder when
 * OnInit runs. They are the skill name, info and class texts, up and down buttons, and confirm,
 * cannot-confirm and cancel buttons. Back and home buttons and a skill logo area complete the set.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UISkill_LevelUp window: the fields its binder fills.</summary>
public class UISkill_LevelUpController : UIWindow
{
    public Image Image_BG;
    public Image Image_SkillUpBG;
    public Button Button_Up;
    public Button Button_Down;
    public TMP_Text Text_SkillName;
    public TMP_Text Text_Second_Value;
    public TMP_Text Text_Second;
    public TMP_Text Text_SkillInfo;
    public TMP_Text Text_Class;
    public TMP_Text Text_Class_Value;
    public Button Button_Cannot;
    public TMP_Text Text_Cannot_Confirm;
    public Button Button_Confirm;
    public TMP_Text Text_Confirm;
    public Button Button_Cancel;
    public Button Button_Back;
    public Button Button_Home;
    public Image Image_Skill_Logo;
    public TMP_Text Text_ActiveSkill;
    public TMP_Text Text_Logo_SkillName;

    protected override void OnInit()
    {
        // Binding is the whole of this window's initialisation.
        UISkill_LevelUpBinder.GetComponents(this);
    }
}
