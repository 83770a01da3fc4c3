/*
 * Binds every field of the defeat window to a component found by its path under the window. The
 * paths mirror the view's nesting, with everything under Image_FailedBG, so moving a node in the
 * view means changing its path here.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using RenterelSDK;

/// <summary>The old defeat screen: fight time, energy back, three tips and continue.</summary>
public class UIDefeatGameBinder
{
    public static void GetComponents(UIDefeatGameController window)
    {
        window.Image_FailedBG = window.GetComponent<Image>("Image_FailedBG");
        // The tip image sits inside the background, and the failure text sits inside the tip.
        window.Image_Tip = window.GetComponent<Image>("Image_FailedBG/Image_Tip");
        window.Text_Failed = window.GetComponent<TMP_Text>("Image_FailedBG/Image_Tip/Text_Failed");
        window.Text_FightTime = window.GetComponent<TMP_Text>("Image_FailedBG/Text_FightTime");
        // The clock icon and the time value are children of the fight-time label.
        window.Image_Clock = window.GetComponent<Image>("Image_FailedBG/Text_FightTime/Image_Clock");
        window.Text_Time = window.GetComponent<TMP_Text>("Image_FailedBG/Text_FightTime/Text_Time");
        // The energy icon holds both the returned amount and its label.
        window.Image_PhysicalPower = window.GetComponent<Image>("Image_FailedBG/Image_PhysicalPower");
        window.Text_PPNum = window.GetComponent<TMP_Text>("Image_FailedBG/Image_PhysicalPower/Text_PPNum");
        window.Text_PhysicalPowerBack = window.GetComponent<TMP_Text>("Image_FailedBG/Image_PhysicalPower/Text_PhysicalPowerBack");
        // The three tip lines are numbered 0 to 2 and are bound one by one, not as a list.
        window.Text_FailedDescribe0 = window.GetComponent<TMP_Text>("Image_FailedBG/Text_FailedDescribe0");
        window.Text_FailedDescribe1 = window.GetComponent<TMP_Text>("Image_FailedBG/Text_FailedDescribe1");
        window.Text_FailedDescribe2 = window.GetComponent<TMP_Text>("Image_FailedBG/Text_FailedDescribe2");
        window.Image_AccountLogo = window.GetComponent<Image>("Image_FailedBG/Image_AccountLogo");
        // The continue button and its label text are bound separately.
        window.Button_Continue = window.GetComponent<Button>("Image_FailedBG/Button_Continue");
        window.Text_Continue = window.GetComponent<TMP_Text>("Image_FailedBG/Button_Continue/Text_Continue");
    }
}
