/*
 * Holds the widget references of a vehicle cultivate window, which
 * UI_VehicleCultivateBinder.GetComponents fills in OnInit. The code here neither reads nor binds
 * any of them, so what they show is left to their prefab or to code outside this class.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_VehicleCultivate window: the fields its binder fills.</summary>
public class UI_VehicleCultivateController : UIWindow
{
    public Button Button_Back;
    public Button Button_Home;
    public Image Image_BG;
    public Image Image_LevelBarBG;
    public Button Button_LevelPlus;
    public TMP_Text Text_Level_Max;
    public TMP_Text Text_LevelName;
    public TMP_Text Text_Level_Now;
    public Image Image_Property;
    public TMP_Text Text_Property;
    /// <summary>
    /// The stat rows follow one pattern of icon, name text and value text, except Capacity, which
    /// has only an icon and a value.
    /// </summary>
    public Image Image_Hp;
    public TMP_Text Text_Vehicle_Hp;
    public TMP_Text Text_Hp_Value;
    public Image Image_Defance;
    public TMP_Text Text_Vehicle_Defance;
    public TMP_Text Text_Defance_Value;
    public Image Image_Capacity;
    public TMP_Text Text_Capacity_Value;
    public Image Image_PersonNum;
    public TMP_Text Text_Vehicle_PersonNum;
    public TMP_Text Text_PersonNum_Value;
    public Image Image_Attack;
    public TMP_Text Text_Vehicle_Attack;
    public TMP_Text Text_Attack_Value;
    public Image Image_Terrian;
    public TMP_Text Text_Terrian;
    /// <summary>
    /// The terrain rows Road, Snow, Mountain and Forest each have an icon, a name and a value.
    /// </summary>
    public Image Image_Road;
    public TMP_Text Text_RoadName;
    public TMP_Text Text_Road_Value;
    public Image Image_Snow;
    public TMP_Text Text_SnowName;
    public TMP_Text Text_Snow_Value;
    public Image Image_Mountain;
    public TMP_Text Text_MountainName;
    public TMP_Text Text_Mountain_Value;
    public Image Image_Forest;
    public TMP_Text Text_ForestName;
    public TMP_Text Text_Forest_Value;
    public Image Image_ActiveSkill;
    public Image Image_SkillLogo;
    /// <summary>
    /// The active skill's cooldown has an image and two texts beside the skill's logo, name and
    /// info.
    /// </summary>
    public Image Image_UI_SkillCd;
    public TMP_Text Text_CDSecond;
    public TMP_Text Text_CDTme;
    public TMP_Text Text_ActiveSkill;
    public TMP_Text Text_ActiveSkillName;
    public TMP_Text Text_SkillInfo;
    public TMP_Text Text_Class;
    public TMP_Text Text_Class_Value;
    public Image Image_VehicleLogo;
    public TMP_Text Text_VehicleName;
    public TMP_Text Text_Speed_Value;

    protected override void OnInit()
    {
        // Code that reads the fields above has to run after this call.
        UI_VehicleCultivateBinder.GetComponents(this);
    }
}
