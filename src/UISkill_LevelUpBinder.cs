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
/// Binds the skill upgrade screen, whose detail texts are grouped under UI_After_SkillUp.
/// </summary>
public class UISkill_LevelUpBinder
{
    public static void GetComponents(  UISkill_LevelUpController window)
    {
        window.Image_BG = window.GetComponent<UnityEngine.UI.Image>("Image_BG");
        window.Image_SkillUpBG = window.GetComponent<UnityEngine.UI.Image>("Image_BG/Image_SkillUpBG");
        // The up and down buttons are direct children of the upgrade background, not of the
        // after-upgrade group.
        window.Button_Up = window.GetComponent<UnityEngine.UI.Button>("Image_BG/Image_SkillUpBG/Button_Up");
        window.Button_Down = window.GetComponent<UnityEngine.UI.Button>("Image_BG/Image_SkillUpBG/Button_Down");
        window.Text_SkillName = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_SkillUpBG/UI_After_SkillUp/Text_SkillName");
        window.Text_Second_Value = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_SkillUpBG/UI_After_SkillUp/Text_Second_Value");
        // Text_Second is nested under its value text, so the two share one position.
        window.Text_Second = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_SkillUpBG/UI_After_SkillUp/Text_Second_Value/Text_Second");
        window.Text_SkillInfo = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_SkillUpBG/UI_After_SkillUp/Text_SkillInfo");
        window.Text_Class = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_SkillUpBG/UI_After_SkillUp/Text_Class");
        window.Text_Class_Value = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_SkillUpBG/UI_After_SkillUp/Text_Class_Value");
        window.Button_Cannot = window.GetComponent<UnityEngine.UI.Button>("Image_BG/UI_ComfirmAndCancel/Button_Cannot");
        window.Text_Cannot_Confirm = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_ComfirmAndCancel/Button_Cannot/Text_Cannot_Confirm");
        window.Button_Confirm = window.GetComponent<UnityEngine.UI.Button>("Image_BG/UI_ComfirmAndCancel/Button_Confirm");
        window.Text_Confirm = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_ComfirmAndCancel/Button_Confirm/Text_Confirm");
        window.Button_Cancel = window.GetComponent<UnityEngine.UI.Button>("Image_BG/UI_ComfirmAndCancel/Button_Cancel");
        // The back buttons are bound after the confirm group here, while other screens bind them
        // first. Order does not matter, as each lookup stands alone.
        window.Button_Back = window.GetComponent<UnityEngine.UI.Button>("Image_BG/Button_Back/Button_back");
        window.Button_Home = window.GetComponent<UnityEngine.UI.Button>("Image_BG/Button_Back/Button_Home");
        window.Image_Skill_Logo = window.GetComponent<UnityEngine.UI.Image>("Image_BG/Image_Skill_Logo");
        // The logo texts are children of the skill logo image, so they hide along with it.
        window.Text_ActiveSkill = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_Skill_Logo/Text_ActiveSkill");
        window.Text_Logo_SkillName = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_Skill_Logo/Text_Logo_SkillName");
    }
}
