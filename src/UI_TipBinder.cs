/*
 * Looks up the tip dialog's background, title, description, divider and two buttons by path and
 * stores each in the matching field of the controller it is given, with no checks on the results.
 */
using ET;
using FunctionUI;
using UnityEngine;
using UnityEngine.UI;
using SDK;
using TMPro;
using Luban;

public class UI_TipBinder
{
    public static void GetComponents(UI_TipController window)
    {
        window.Image_BG = window.GetComponent<Image>("Image_BG");
        window.Image_TitleBg = window.GetComponent<Image>("Image_BG/Image_TitleBg");
        window.Text_Title = window.GetComponent<TMP_Text>("Image_BG/Text_Title");
        window.Text_Desc = window.GetComponent<TMP_Text>("Image_BG/Text_Desc");
        window.Image_Line = window.GetComponent<Image>("Image_BG/Image_Line");
        // Both buttons sit at the window root, outside Image_BG, and each label is a direct child
        // of its button.
        window.Button_Cancel = window.GetComponent<Button>("Button_Cancel");
        window.Text_Cancel = window.GetComponent<TMP_Text>("Button_Cancel/Text_Cancel");
        window.Button_Confirm = window.GetComponent<Button>("Button_Confirm");
        window.Text_Confirm = window.GetComponent<TMP_Text>("Button_Confirm/Text_Confirm");
    }
}
