/*
 * Fills the fields of a UI_LegionBattleBaseInfoController with components. Each component is
 * looked up through that controller's own GetComponent<T>(string) call, using a slash-separated
 * path. Each field is named exactly like the last segment of its path, so field and node are
 * paired by name. The lookups run one after another with no branching, and each result goes
 * straight into the window. The method keeps no state of its own, and controller code that reads
 * these fields relies on this having run first.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI_LegionBattleBaseInfo 自动生成的绑定类，不要修改此文件
/// </summary>
public class UI_LegionBattleBaseInfoBinder
{
    /// <summary>
    /// Static, with the window as its only argument, so one binder serves any controller instance.
    /// Every path is relative and starts at MainNode.
    /// </summary>
    public static void GetComponents(UI_LegionBattleBaseInfoController window)
    {
        // The close button and title sit under MainNode/ImageTopBar, outside the Have branch that
        // holds most of the panel.
        window.Button_Close = window.GetComponent<Button>("MainNode/ImageTopBar/Button_Close");
        window.Text_Title = window.GetComponent<TMP_Text>("MainNode/ImageTopBar/Text_Title");
        // These two texts are direct children of MainNode. Every lookup after them, down to
        // ImageHard, goes through MainNode/Have.
        window.Text_DefendPeopleNum = window.GetComponent<TMP_Text>("MainNode/Text_DefendPeopleNum");
        window.Text_OccupiedEffective = window.GetComponent<TMP_Text>("MainNode/Text_OccupiedEffective");
        window.Image_LegionIcon = window.GetComponent<Image>("MainNode/Have/Image_LegionIcon");
        window.Text_LegionName = window.GetComponent<TMP_Text>("MainNode/Have/Text_LegionName");
        // Each stat is an icon plus a number text. The text is a child of its icon, so its path is
        // the icon path plus one more segment, e.g. Image_AttackIcon/Text_AttackNum.
        window.Image_AttackIcon = window.GetComponent<Image>("MainNode/Have/ImageAttributeBg/Image_AttackIcon");
        window.Text_AttackNum = window.GetComponent<TMP_Text>("MainNode/Have/ImageAttributeBg/Image_AttackIcon/Text_AttackNum");
        window.Image_DefendIcon = window.GetComponent<Image>("MainNode/Have/ImageAttributeBg/Image_DefendIcon");
        window.Text_DefendNum = window.GetComponent<TMP_Text>("MainNode/Have/ImageAttributeBg/Image_DefendIcon/Text_DefendNum");
        window.Image_BloodIcon = window.GetComponent<Image>("MainNode/Have/ImageAttributeBg/Image_BloodIcon");
        window.Text_BloodNum = window.GetComponent<TMP_Text>("MainNode/Have/ImageAttributeBg/Image_BloodIcon/Text_BloodNum");
        window.Image_ActiveIcon = window.GetComponent<Image>("MainNode/Have/ImageAttributeBg/Image_ActiveIcon");
        window.Text_ActiveNum = window.GetComponent<TMP_Text>("MainNode/Have/ImageAttributeBg/Image_ActiveIcon/Text_ActiveNum");
        // Four buff slots, numbered 1 to 4. Each image sits inside its own Image_BuffBG container,
        // with the count text nested beneath it. Slot n always pairs Image_BuffBGn, Image_Buffn
        // and Text_NumBn.
        window.Image_Buff1 = window.GetComponent<Image>("MainNode/Have/BuffNode/Image_BuffBG1/Image_Buff1");
        window.Text_NumB1 = window.GetComponent<TMP_Text>("MainNode/Have/BuffNode/Image_BuffBG1/Image_Buff1/Text_NumB1");
        window.Image_Buff2 = window.GetComponent<Image>("MainNode/Have/BuffNode/Image_BuffBG2/Image_Buff2");
        window.Text_NumB2 = window.GetComponent<TMP_Text>("MainNode/Have/BuffNode/Image_BuffBG2/Image_Buff2/Text_NumB2");
        window.Image_Buff3 = window.GetComponent<Image>("MainNode/Have/BuffNode/Image_BuffBG3/Image_Buff3");
        window.Text_NumB3 = window.GetComponent<TMP_Text>("MainNode/Have/BuffNode/Image_BuffBG3/Image_Buff3/Text_NumB3");
        window.Image_Buff4 = window.GetComponent<Image>("MainNode/Have/BuffNode/Image_BuffBG4/Image_Buff4");
        window.Text_NumB4 = window.GetComponent<TMP_Text>("MainNode/Have/BuffNode/Image_BuffBG4/Image_Buff4/Text_NumB4");
        // Six head slots, numbered 1 to 6, sit directly under HeadNode with no background wrapper,
        // unlike the buff slots above. Each slot's count text is a child of its head image.
        window.Image_Head1 = window.GetComponent<Image>("MainNode/Have/HeadNode/Image_Head1");
        window.Text_Num1 = window.GetComponent<TMP_Text>("MainNode/Have/HeadNode/Image_Head1/Text_Num1");
        window.Image_Head2 = window.GetComponent<Image>("MainNode/Have/HeadNode/Image_Head2");
        window.Text_Num2 = window.GetComponent<TMP_Text>("MainNode/Have/HeadNode/Image_Head2/Text_Num2");
        window.Image_Head3 = window.GetComponent<Image>("MainNode/Have/HeadNode/Image_Head3");
        window.Text_Num3 = window.GetComponent<TMP_Text>("MainNode/Have/HeadNode/Image_Head3/Text_Num3");
        window.Image_Head4 = window.GetComponent<Image>("MainNode/Have/HeadNode/Image_Head4");
        window.Text_Num4 = window.GetComponent<TMP_Text>("MainNode/Have/HeadNode/Image_Head4/Text_Num4");
        window.Image_Head5 = window.GetComponent<Image>("MainNode/Have/HeadNode/Image_Head5");
        window.Text_Num5 = window.GetComponent<TMP_Text>("MainNode/Have/HeadNode/Image_Head5/Text_Num5");
        window.Image_Head6 = window.GetComponent<Image>("MainNode/Have/HeadNode/Image_Head6");
        window.Text_Num6 = window.GetComponent<TMP_Text>("MainNode/Have/HeadNode/Image_Head6/Text_Num6");
        // Three sibling images under Have, looked up one by one, with no text attached to any of
        // them.
        window.ImageEasy = window.GetComponent<Image>("MainNode/Have/ImageEasy");
        window.ImageMid = window.GetComponent<Image>("MainNode/Have/ImageMid");
        window.ImageHard = window.GetComponent<Image>("MainNode/Have/ImageHard");
    }
}
