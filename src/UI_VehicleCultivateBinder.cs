/*
 * Fills a UI_VehicleCultivateController's UI fields in one static pass. Each statement passes a
 * component type and a slash-separated path to the controller's own GetComponent, then stores the
 * result in the matching field. The binder keeps no state and writes only into the window it is
 * given, so code that reads those fields sees them set only after this runs. The paths group the
 * elements into a back bar, a level bar, a property panel, a terrain panel, an active-skill panel
 * and a vehicle logo.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_VehicleCultivateBinder
{
    /// <summary>
    /// Takes the controller as its only argument and returns nothing. Results reach the caller only
    /// through the fields assigned below, and calling it again reassigns every one of them from new
    /// lookups.
    /// </summary>
    public static void GetComponents(UI_VehicleCultivateController window)
    {
        // Both navigation buttons sit under the same Image_BG/Button_Back parent. The back button
        // is at the lower-case Button_back child, whose name differs from its parent's only by
        // case.
        window.Button_Back = window.GetComponent<Button>("Image_BG/Button_Back/Button_back");
        window.Button_Home = window.GetComponent<Button>("Image_BG/Button_Back/Button_Home");
        // Image_BG is the first segment of every path in this method, so moving or renaming it
        // means editing every string here.
        window.Image_BG = window.GetComponent<Image>("Image_BG");
        // Level bar: the background image, a plus button and three texts for the maximum level,
        // the level name and the current level all hang under Image_LevelBarBG.
        window.Image_LevelBarBG = window.GetComponent<Image>("Image_BG/UI_Vehicle_Level/Image_LevelBarBG");
        window.Button_LevelPlus = window.GetComponent<Button>("Image_BG/UI_Vehicle_Level/Image_LevelBarBG/Button_LevelPlus");
        window.Text_Level_Max = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_Vehicle_Level/Image_LevelBarBG/Text_Level_Max");
        window.Text_LevelName = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_Vehicle_Level/Image_LevelBarBG/Text_LevelName");
        window.Text_Level_Now = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_Vehicle_Level/Image_LevelBarBG/Text_Level_Now");
        // Property panel header is an image with its title text as a child. The stat rows that
        // follow are split between the mask01 and mask02 containers.
        window.Image_Property = window.GetComponent<Image>("Image_BG/UI_Vehicle_Property/Image_Property");
        window.Text_Property = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_Vehicle_Property/Image_Property/Text_Property");
        // mask01 rows: Hp and Defance each bind an image, a name text and a value text. Capacity
        // binds only its image and value text.
        window.Image_Hp = window.GetComponent<Image>("Image_BG/UI_Vehicle_Property/mask01/Image_Hp");
        window.Text_Vehicle_Hp = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_Vehicle_Property/mask01/Image_Hp/Text_Vehicle_Hp");
        window.Text_Hp_Value = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_Vehicle_Property/mask01/Image_Hp/Text_Hp_Value");
        window.Image_Defance = window.GetComponent<Image>("Image_BG/UI_Vehicle_Property/mask01/Image_Defance");
        window.Text_Vehicle_Defance = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_Vehicle_Property/mask01/Image_Defance/Text_Vehicle_Defance");
        window.Text_Defance_Value = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_Vehicle_Property/mask01/Image_Defance/Text_Defance_Value");
        window.Image_Capacity = window.GetComponent<Image>("Image_BG/UI_Vehicle_Property/mask01/Image_Capacity");
        window.Text_Capacity_Value = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_Vehicle_Property/mask01/Image_Capacity/Text_Capacity_Value");
        // mask02 rows: PersonNum and Attack follow the image, name and value pattern. The Speed
        // row in this container is bound separately at the end, by its value text alone.
        window.Image_PersonNum = window.GetComponent<Image>("Image_BG/UI_Vehicle_Property/mask02/Image_PersonNum");
        window.Text_Vehicle_PersonNum = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_Vehicle_Property/mask02/Image_PersonNum/Text_Vehicle_PersonNum");
        window.Text_PersonNum_Value = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_Vehicle_Property/mask02/Image_PersonNum/Text_PersonNum_Value");
        window.Image_Attack = window.GetComponent<Image>("Image_BG/UI_Vehicle_Property/mask02/Image_Attack");
        window.Text_Vehicle_Attack = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_Vehicle_Property/mask02/Image_Attack/Text_Vehicle_Attack");
        window.Text_Attack_Value = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_Vehicle_Property/mask02/Image_Attack/Text_Attack_Value");
        // Terrain panel mirrors the property layout. A header image and text come first, then Road
        // and Snow under mask01 and Mountain and Forest under mask02, each with an image, a name
        // text and a value text.
        window.Image_Terrian = window.GetComponent<Image>("Image_BG/UI_Vehicle_Terrian/Image_Terrian");
        window.Text_Terrian = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_Vehicle_Terrian/Image_Terrian/Text_Terrian");
        window.Image_Road = window.GetComponent<Image>("Image_BG/UI_Vehicle_Terrian/mask01/Image_Road");
        window.Text_RoadName = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_Vehicle_Terrian/mask01/Image_Road/Text_RoadName");
        window.Text_Road_Value = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_Vehicle_Terrian/mask01/Image_Road/Text_Road_Value");
        window.Image_Snow = window.GetComponent<Image>("Image_BG/UI_Vehicle_Terrian/mask01/Image_Snow");
        window.Text_SnowName = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_Vehicle_Terrian/mask01/Image_Snow/Text_SnowName");
        window.Text_Snow_Value = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_Vehicle_Terrian/mask01/Image_Snow/Text_Snow_Value");
        window.Image_Mountain = window.GetComponent<Image>("Image_BG/UI_Vehicle_Terrian/mask02/Image_Mountain");
        window.Text_MountainName = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_Vehicle_Terrian/mask02/Image_Mountain/Text_MountainName");
        window.Text_Mountain_Value = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_Vehicle_Terrian/mask02/Image_Mountain/Text_Mountain_Value");
        window.Image_Forest = window.GetComponent<Image>("Image_BG/UI_Vehicle_Terrian/mask02/Image_Forest");
        window.Text_ForestName = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_Vehicle_Terrian/mask02/Image_Forest/Text_ForestName");
        window.Text_Forest_Value = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_Vehicle_Terrian/mask02/Image_Forest/Text_Forest_Value");
        // Active-skill panel: the skill logo nests the cooldown image, which in turn holds the two
        // cooldown texts, so those paths run five segments deep.
        window.Image_ActiveSkill = window.GetComponent<Image>("Image_BG/Image_ActiveSkill");
        window.Image_SkillLogo = window.GetComponent<Image>("Image_BG/Image_ActiveSkill/Image_SkillLogo");
        window.Image_UI_SkillCd = window.GetComponent<Image>("Image_BG/Image_ActiveSkill/Image_SkillLogo/Image_UI_SkillCd");
        window.Text_CDSecond = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_ActiveSkill/Image_SkillLogo/Image_UI_SkillCd/Text_CDSecond");
        window.Text_CDTme = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_ActiveSkill/Image_SkillLogo/Image_UI_SkillCd/Text_CDTme");
        window.Text_ActiveSkill = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_ActiveSkill/Text_ActiveSkill");
        window.Text_ActiveSkillName = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_ActiveSkill/Text_ActiveSkillName");
        window.Text_SkillInfo = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_ActiveSkill/Text_SkillInfo");
        // Text_Class_Value is a child of Text_Class rather than a sibling, so its path extends
        // Text_Class's path.
        window.Text_Class = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_ActiveSkill/Text_Class");
        window.Text_Class_Value = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_ActiveSkill/Text_Class/Text_Class_Value");
        // The vehicle logo image carries the vehicle name text as its child.
        window.Image_VehicleLogo = window.GetComponent<Image>("Image_BG/Image_VehicleLogo");
        window.Text_VehicleName = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_VehicleLogo/Text_VehicleName");
        // Assigned after the logo bindings, although its path lies in the property panel's mask02
        // group. No image field is bound for the Image_Speed element it sits under.
        window.Text_Speed_Value = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_Vehicle_Property/mask02/Image_Speed/Text_Speed_Value");
    }
}
