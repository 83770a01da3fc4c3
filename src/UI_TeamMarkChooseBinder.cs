/*
 * Looks up the team mark chooser's controls by hierarchy path and stores each in the matching
 * field of the controller it is given, with no checks on the results. Every path starts under
 * "Image_Bg".
 */
using ET;
using FunctionUI;
using UnityEngine;
using UnityEngine.UI;
using SDK;
using LocalSchema;
using DG.Tweening;
using UnityEngine.Scripting;
using TMPro;
using Luban;

public class UI_TeamMarkChooseBinder
{
    public static void GetComponents(UI_TeamMarkChooseController window)
    {
        window.Button_Close = window.GetComponent<Button>("Image_Bg/Button_Close");
        window.Image_CurrTeamMark = window.GetComponent<Image>("Image_Bg/UI_CurrentTeamMark/Image_CurrTeamMark");
        window.Button_Confirm = window.GetComponent<Button>("Image_Bg/Button_Confirm");
        // Both labels are found through a child literally named "Text (TMP)" under their buttons,
        // so renaming that child breaks these lookups.
        window.Text_Confirm = window.GetComponent<TMP_Text>("Image_Bg/Button_Confirm/Text (TMP)");
        window.Text_CantConfirm = window.GetComponent<TMP_Text>("Image_Bg/Button_CantConfirm/Text (TMP)");
        window.Button_CantConfirm = window.GetComponent<Button>("Image_Bg/Button_CantConfirm");
        window.Text_TeamMarkName = window.GetComponent<TMP_Text>("Image_Bg/Text_TeamMarkName");
        window.Text_ActivationCondition = window.GetComponent<TMP_Text>("Image_Bg/Text_ActivationCondition");
        // The consume text lies beneath the icon image bound next, so moving or renaming that
        // image node breaks both paths.
        window.Text_Consume = window.GetComponent<TMP_Text>("Image_Bg/Text_Consume/Image/Text (TMP)");
        window.Image_Icon = window.GetComponent<Image>("Image_Bg/Text_Consume/Image");
    }
}
