/*
 * Assigns every widget field of a UI_VehicleCultivateProController by looking up components along
 * fixed slash-separated paths under the window. GetComponents has to run before the controller
 * reads any of these fields. If a node in the window's hierarchy is renamed or moved, its path
 * here has to change with it.
 */
using CriWare;
using DG.Tweening;
using ExcelConfig;
using Framework;
using cfg.UI;
using Framework.SDebug;
using Gameplay;
using Gameplay.ConditionExpr;
using Gameplay.Net;
using Gameplay.Savedata;
using LuaInterface;
using RenterelSDK.Entity;
using RenterelSDK.ObjectPool;
using RenterelSDK.Role;
using RenterelSDK.Utils;
using QSkillSystem;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds only the static binding method and no state.
/// </summary>
public class UI_VehicleCultivateProBinder
{
    /// <summary>
    /// Each assignment is an independent lookup, so the order of the lines only follows the layout
    /// of the hierarchy.
    /// </summary>
    public static void GetComponents(UI_VehicleCultivateProController window)
    {
        // The parent and child path segments differ only by letter case, and each must match its
        // node name.
        window.Button_back = window.GetComponent<UnityEngine.UI.Button>("Button_Back/Button_back");
        // The back label is a child of the back button, not a sibling of it.
        window.Text_Back = window.GetComponent<TMPro.TMP_Text>("Button_Back/Button_back/Text_Back");
        window.Button_Home = window.GetComponent<UnityEngine.UI.Button>("Button_Back/Button_Home");
        // Four darkening images sit directly under the window root.
        window.Image_DarkLeft = window.GetComponent<UnityEngine.UI.Image>("Image_DarkLeft");
        window.Image_DarkLeftTop = window.GetComponent<UnityEngine.UI.Image>("Image_DarkLeftTop");
        window.Image_DarkTop = window.GetComponent<UnityEngine.UI.Image>("Image_DarkTop");
        window.Image_DarkBottom = window.GetComponent<UnityEngine.UI.Image>("Image_DarkBottom");
        // NameInfo holds the flag, three angular shapes placed between the type, level and
        // organization texts, then the name text and the Look button.
        window.Image_OrganizatioFlag = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiLeft/NameInfo/Image_OrganizatioFlag");
        window.Image_AngularShape0 = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiLeft/NameInfo/Image_AngularShape0");
        window.Text_VehicleType = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/NameInfo/Text_VehicleType");
        window.Image_AngularShape1 = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiLeft/NameInfo/Image_AngularShape1");
        window.Text_Level = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/NameInfo/Text_Level");
        window.Image_AngularShape2 = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiLeft/NameInfo/Image_AngularShape2");
        window.Text_Organization = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/NameInfo/Text_Organization");
        window.Text_VehicleName = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/NameInfo/Text_VehicleName");
        window.Button_Look = window.GetComponent<UnityEngine.UI.Button>("UI_LiuHaiLeft/NameInfo/Button_Look");
        // The title and En texts are children of Image_Attributes itself.
        window.Image_Attributes = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiLeft/Attributes/Image_Attributes");
        window.Text_TitleAttri = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/Attributes/Image_Attributes/Text_TitleAttri");
        window.Text_EnAttri = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/Attributes/Image_Attributes/Text_EnAttri");
        // The stat rows are siblings of the header image. Each row is an icon, a title and a
        // value, for Hp, Def, BulletCount, MemberCount, Atk and Speed in that order.
        window.Image_Hp = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiLeft/Attributes/Image_Hp");
        window.Text_HpTitle = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/Attributes/Text_HpTitle");
        window.Text_HpValue = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/Attributes/Text_HpValue");
        window.Image_Def = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiLeft/Attributes/Image_Def");
        window.Text_DefTitle = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/Attributes/Text_DefTitle");
        window.Text_DefValue = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/Attributes/Text_DefValue");
        window.Image_BulletCount = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiLeft/Attributes/Image_BulletCount");
        window.Text_BulletCountTitle = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/Attributes/Text_BulletCountTitle");
        window.Text_BulletCountValue = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/Attributes/Text_BulletCountValue");
        window.Image_MemberCount = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiLeft/Attributes/Image_MemberCount");
        window.Text_MemberCountTitle = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/Attributes/Text_MemberCountTitle");
        window.Text_MemberCountValue = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/Attributes/Text_MemberCountValue");
        window.Image_Atk = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiLeft/Attributes/Image_Atk");
        window.Text_AtkTitle = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/Attributes/Text_AtkTitle");
        window.Text_AtkValue = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/Attributes/Text_AtkValue");
        window.Image_Speed = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiLeft/Attributes/Image_Speed");
        window.Text_SpeedTitle = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/Attributes/Text_SpeedTitle");
        window.Text_SpeedValue = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/Attributes/Text_SpeedValue");
        // Terrain uses the same layout: a header image whose children are its texts, then sibling
        // rows.
        window.Image_Terrain = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiLeft/Terrain/Image_Terrain");
        window.Text_TitleTerrain = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/Terrain/Image_Terrain/Text_TitleTerrain");
        window.Text_EnTerrain = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/Terrain/Image_Terrain/Text_EnTerrain");
        // Each terrain row is an icon, a title and an adapt text, for Ground, Snow, Mountain and
        // Wood.
        window.Image_Ground = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiLeft/Terrain/Image_Ground");
        window.Text_GroundTitle = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/Terrain/Text_GroundTitle");
        window.Text_GroundAdapt = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/Terrain/Text_GroundAdapt");
        window.Image_Snow = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiLeft/Terrain/Image_Snow");
        window.Text_SnowTitle = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/Terrain/Text_SnowTitle");
        window.Text_SnowAdapt = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/Terrain/Text_SnowAdapt");
        window.Image_Mountain = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiLeft/Terrain/Image_Mountain");
        window.Text_MountainTitle = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/Terrain/Text_MountainTitle");
        window.Text_MountainAdapt = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/Terrain/Text_MountainAdapt");
        window.Image_Wood = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiLeft/Terrain/Image_Wood");
        window.Text_WoodTitle = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/Terrain/Text_WoodTitle");
        window.Text_WoodAdapt = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/Terrain/Text_WoodAdapt");
        // The Dev and Paint buttons sit on the right-hand side, under UI_LiuHaiRight.
        window.Button_Dev = window.GetComponent<UnityEngine.UI.Button>("UI_LiuHaiRight/Button_Dev");
        window.Button_Paint = window.GetComponent<UnityEngine.UI.Button>("UI_LiuHaiRight/Button_Paint");
        // Every skill widget that follows is a direct child of Image_VehicleSkill. These are the
        // title, name, icon, cooldown background and value, class title, level and info text.
        window.Image_VehicleSkill = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiRight/Image_VehicleSkill");
        window.Text_TitleSkill = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiRight/Image_VehicleSkill/Text_TitleSkill");
        window.Text_SkillName = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiRight/Image_VehicleSkill/Text_SkillName");
        window.Image_SkillIcon = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiRight/Image_VehicleSkill/Image_SkillIcon");
        window.Image_SkillCoolingTimeBg = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiRight/Image_VehicleSkill/Image_SkillCoolingTimeBg");
        window.Text_SkillCoolingTimeValue = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiRight/Image_VehicleSkill/Text_SkillCoolingTimeValue");
        window.Text_ClassTitle = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiRight/Image_VehicleSkill/Text_ClassTitle");
        window.Text_SkillLevel = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiRight/Image_VehicleSkill/Text_SkillLevel");
        window.Text_SkillInfo = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiRight/Image_VehicleSkill/Text_SkillInfo");
        // The TechTree button sits at the root of the window, outside both side panels.
        window.Button_TechTree = window.GetComponent<UnityEngine.UI.Button>("Button_TechTree");
        // The vehicle list uses the SDK's RecycleView component, looked up by its fully qualified
        // type.
        window.ScrollView_VehicleList = window.GetComponent<RenterelSDK.RecycleView>("VehicleList/ScrollView_VehicleList");
    }
}
