using Unity.Mathematics;
using UnityEngine;
using FrameWork.View;
using DG.Tweening;
using Cfg;
using Luban;
using FrameWork;
using UnityEngine.UI;
using TMPro;
using GamePlay.UIComper;
using Cysharp.Threading.Tasks;
using GameWrapper;
#if UNITY_EDITOR
using UnityEditor.PackageManager;
#endif

/// <summary>
/// Binds the level-up screen, whose elements sit under two roots: Image_BG and UI_LiuHaiLeft.
/// </summary>
public class UILevelUpBinder
{
    /// <summary>
    /// The fields are set one after another, so the controller must not read any of them until this
    /// call has returned.
    /// </summary>
    public static void GetComponents(  UILevelUpController window)
    {
        window.Image_BG = window.GetComponent<UnityEngine.UI.Image>("Image_BG");
        // Button_Back reads the lower-case Button_back child inside the Button_Back group, and
        // that case must be kept.
        window.Button_Back = window.GetComponent<UnityEngine.UI.Button>("Image_BG/Button_Back/Button_back");
        window.Button_Home = window.GetComponent<UnityEngine.UI.Button>("Image_BG/Button_Back/Button_Home");
        window.Image_PointBG = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiLeft/Image_PointBG");
        window.Text_ExpPoint = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/Image_PointBG/Text_ExpPoint");
        // This text is nested under Text_ExpPoint, so it follows the point label's position and
        // visibility.
        window.Text_UniversalExp = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/Image_PointBG/Text_ExpPoint/Text_UniversalExp");
        window.Text_Exp_Value = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/Image_PointBG/Text_Exp_Value");
        window.Image_LevelUPBar = window.GetComponent<UnityEngine.UI.Image>("Image_BG/Image_LevelUPBar");
        window.Image_Poster = window.GetComponent<UnityEngine.UI.Image>("Image_BG/Image_LevelUPBar/Image_Poster");
        // The current and max level texts sit in the plus and minus group, beside the MAX, Plus
        // and Minus buttons.
        window.Text_Level_Now = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_LevelUPBar/ExpDashBoard/UI_LevelPlusAndMinus/Text_Level_Now");
        window.Text_Level_Max = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_LevelUPBar/ExpDashBoard/UI_LevelPlusAndMinus/Text_Level_Max");
        // Each stat, which are HP, morale, defense, armor, attack and speed, gets the same four
        // bindings: a frame image, a Cultivate label, a current value and a change text.
        window.Image_Hp = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiLeft/UI_Info/Image_Hp");
        window.Text_Hp = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/UI_Info/Image_Hp/Text_Hp");
        window.Text_Hp_Value = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/UI_Info/Image_Hp/Text_Hp_Value");
        window.Text_Change_Hp = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/UI_Info/Image_Hp/Text_Change_Hp");
        window.Image_Morale = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiLeft/UI_Info/Image_Morale");
        window.Text_Cultivate_Morale = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/UI_Info/Image_Morale/Text_Cultivate_Morale");
        window.Text_Morale_Value = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/UI_Info/Image_Morale/Text_Morale_Value");
        window.Text_Change_Morale = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/UI_Info/Image_Morale/Text_Change_Morale");
        window.Image_Defense = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiLeft/UI_Info/Image_Defense");
        window.Text_Cultivate_Defense = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/UI_Info/Image_Defense/Text_Cultivate_Defense");
        window.Text_Defense_Value = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/UI_Info/Image_Defense/Text_Defense_Value");
        // The field and path both keep the Defanse spelling, so fixing one without the other
        // breaks the lookup.
        window.Text_Change_Defanse = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/UI_Info/Image_Defense/Text_Change_Defanse");
        window.Image_Armor = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiLeft/UI_Info/Image_Armor");
        window.Text_Cultivate_Armor = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/UI_Info/Image_Armor/Text_Cultivate_Armor");
        window.Text_Armor_Value = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/UI_Info/Image_Armor/Text_Armor_Value");
        window.Text_Change_Armor = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/UI_Info/Image_Armor/Text_Change_Armor");
        window.Image_Attack = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiLeft/UI_Info/Image_Attack");
        window.Text_Cultivate_Attack = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/UI_Info/Image_Attack/Text_Cultivate_Attack");
        window.Text_Attack_Value = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/UI_Info/Image_Attack/Text_Attack_Value");
        window.Text_Change_Attack = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/UI_Info/Image_Attack/Text_Change_Attack");
        window.Image_Speed = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiLeft/UI_Info/Image_Speed");
        window.Text_Cultivate_Speed = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/UI_Info/Image_Speed/Text_Cultivate_Speed");
        window.Text_Speed_Value = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/UI_Info/Image_Speed/Text_Speed_Value");
        window.Text_Change_Speed = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/UI_Info/Image_Speed/Text_Change_Speed");
        window.Text_ExpBefore = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/UI_Info/Text_ExpBefore");
        // This text is a child of Text_ExpBefore, so it is placed relative to that text.
        window.Text_EXP = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/UI_Info/Text_ExpBefore/Text_EXP");
        window.Text_ExpNeed = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/UI_Info/Text_ExpNeed");
        window.Text_Level_Value = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/UI_Info/Text_Level_Value");
        // Text_LV and Text_LevelUpTo are children of the level value text, so all three move
        // together.
        window.Text_LV = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/UI_Info/Text_Level_Value/Text_LV");
        window.Text_LevelUpTo = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/UI_Info/Text_Level_Value/Text_LevelUpTo");
        window.Button_MAX = window.GetComponent<UnityEngine.UI.Button>("Image_BG/Image_LevelUPBar/ExpDashBoard/UI_LevelPlusAndMinus/Button_MAX");
        window.Button_Plus = window.GetComponent<UnityEngine.UI.Button>("Image_BG/Image_LevelUPBar/ExpDashBoard/UI_LevelPlusAndMinus/Button_Plus");
        window.Button_Minus = window.GetComponent<UnityEngine.UI.Button>("Image_BG/Image_LevelUPBar/ExpDashBoard/UI_LevelPlusAndMinus/Button_Minus");
        window.Image_LevelBar = window.GetComponent<UnityEngine.UI.Image>("Image_BG/Image_LevelUPBar/ExpDashBoard/UI_LevelPlusAndMinus/Image_LevelBar");
        // The arrow and level text are children of the level bar, so they are laid out inside the
        // bar.
        window.Image_LevelArrow = window.GetComponent<UnityEngine.UI.Image>("Image_BG/Image_LevelUPBar/ExpDashBoard/UI_LevelPlusAndMinus/Image_LevelBar/Image_LevelArrow");
        window.Text_Level = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_LevelUPBar/ExpDashBoard/UI_LevelPlusAndMinus/Image_LevelBar/Text_Level");
        // Button_Cannot and Button_Confirm are separate nodes in the same group, each with its own
        // text.
        window.Button_Cannot = window.GetComponent<UnityEngine.UI.Button>("Image_BG/UI_ComfirmAndCancel/Button_Cannot");
        window.Text_Cannot_Confirm = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_ComfirmAndCancel/Button_Cannot/Text_Cannot_Confirm");
        window.Button_Confirm = window.GetComponent<UnityEngine.UI.Button>("Image_BG/UI_ComfirmAndCancel/Button_Confirm");
        window.Text_Confirm = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_ComfirmAndCancel/Button_Confirm/Text_Confirm");
        // Cancel is bound with no text field, unlike the other two buttons in the group.
        window.Button_Cancel = window.GetComponent<UnityEngine.UI.Button>("Image_BG/UI_ComfirmAndCancel/Button_Cancel");
    }
}
