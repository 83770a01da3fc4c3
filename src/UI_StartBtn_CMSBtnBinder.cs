/*
 * Assigns the fight start window's fields from fixed paths. The start button and the unit texts
 * come from under UIStartBtn. From under UICMSBtn come three skill slots numbered 0 to 2, the main
 * skill in a press form and a normal form, and its ready image. The cancel object is found with
 * FindObj rather than a typed component lookup.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using RenterelSDK;

/// <summary>The fight start window: the start button with the unit count, the three commander skills, the main skill button and the cancel zone.</summary>
public class UI_StartBtn_CMSBtnBinder
{
    /// <summary>
    /// Writes every listed field and reads none; each string must match the view's hierarchy, or
    /// that field is not found.
    /// </summary>
    public static void GetComponents(UI_StartBtn_CMSBtnController window)
    {
        window.Image_UI_Start_BG = window.GetComponent<Image>("UIStartBtn/Image_UI_Start_BG");
        window.Button_StartBtn = window.GetComponent<Button>("UIStartBtn/Button_StartBtn");
        window.Text_Star = window.GetComponent<TMP_Text>("UIStartBtn/Button_StartBtn/Text_Star");
        window.Text_Units = window.GetComponent<TMP_Text>("UIStartBtn/Text_Units");
        window.Text_UnitsCount = window.GetComponent<TMP_Text>("UIStartBtn/Text_Units/Text_UnitsCount");
        // Each skill slot holds four parts: a normal image, a progress image, a press button and a
        // ready image. Slot 1's button is named Button_CMSkill_Press1, and slot 2 lists its parts
        // in a different order, so match by name rather than by position when editing.
        window.Image_CMSkillNormal0 = window.GetComponent<Image>("UICMSBtn/Skill0/Image_CMSkillNormal0");
        window.Image_SkillProgress0 = window.GetComponent<Image>("UICMSBtn/Skill0/Image_SkillProgress0");
        window.Button_CMSkillPress0 = window.GetComponent<Button>("UICMSBtn/Skill0/Button_CMSkillPress0");
        window.Image_CMSkillReady0 = window.GetComponent<Image>("UICMSBtn/Skill0/Image_CMSkillReady0");
        window.Image_CMSkillNormal1 = window.GetComponent<Image>("UICMSBtn/Skill1/Image_CMSkillNormal1");
        window.Image_SkillProgress1 = window.GetComponent<Image>("UICMSBtn/Skill1/Image_SkillProgress1");
        window.Button_CMSkill_Press1 = window.GetComponent<Button>("UICMSBtn/Skill1/Button_CMSkill_Press1");
        window.Image_CMSkillReady1 = window.GetComponent<Image>("UICMSBtn/Skill1/Image_CMSkillReady1");
        window.Button_CMSkillPress2 = window.GetComponent<Button>("UICMSBtn/Skill2/Button_CMSkillPress2");
        window.Image_CMSkillReady2 = window.GetComponent<Image>("UICMSBtn/Skill2/Image_CMSkillReady2");
        window.Image_CMSkillNormal2 = window.GetComponent<Image>("UICMSBtn/Skill2/Image_CMSkillNormal2");
        window.Image_SkillProgress2 = window.GetComponent<Image>("UICMSBtn/Skill2/Image_SkillProgress2");
        // The main skill has two buttons, Button_CMSkillMainPress and Button_CMSkillMainNormal,
        // and each has three point images numbered 0 to 2 as children.
        window.Button_CMSkillMainPress = window.GetComponent<Button>("UICMSBtn/Button_CMSkillMainPress");
        window.Image_CMSkillPoint0 = window.GetComponent<Image>("UICMSBtn/Button_CMSkillMainPress/Image_CMSkillPoint0");
        window.Image_CMSkillPoint1 = window.GetComponent<Image>("UICMSBtn/Button_CMSkillMainPress/Image_CMSkillPoint1");
        window.Image_CMSkillPoint2 = window.GetComponent<Image>("UICMSBtn/Button_CMSkillMainPress/Image_CMSkillPoint2");
        window.Button_CMSkillMainNormal = window.GetComponent<Button>("UICMSBtn/Button_CMSkillMainNormal");
        window.Image_CMSkillPointNormal0 = window.GetComponent<Image>("UICMSBtn/Button_CMSkillMainNormal/Image_CMSkillPointNormal0");
        window.Image_CMSkillPointNormal1 = window.GetComponent<Image>("UICMSBtn/Button_CMSkillMainNormal/Image_CMSkillPointNormal1");
        window.Image_CMSkillPointNormal2 = window.GetComponent<Image>("UICMSBtn/Button_CMSkillMainNormal/Image_CMSkillPointNormal2");
        // The main skill's ready image sits directly under UICMSBtn, not under either main button.
        window.Image_CMSkillReadyMain = window.GetComponent<Image>("UICMSBtn/Image_CMSkillReadyMain");
        // GoCancelSkill is fetched as a plain object by a single name with FindObj, not as a typed
        // component at a path.
        window.GoCancelSkill = window.FindObj("GoCancelSkill");
    }
}
