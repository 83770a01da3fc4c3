/*
 * Looks up the update notice's background, text, yes button and button label by path, storing each
 * in a field of the controller it is given.
 */
using ET;
using FunctionUI;
using UnityEngine;
using UnityEngine.UI;
using SDK;
using TMPro;

public class UI_UpdateBinder
{
    public static void GetComponents(UI_UpdateController window)
    {
        window.Image_NoticeBG = window.GetComponent<Image>("Image_NoticeBG");
        window.Text_Update = window.GetComponent<TMP_Text>("Image_NoticeBG/Text_Update");
        window.Button_Yes = window.GetComponent<Button>("Image_NoticeBG/Button_Yes");
        window.Text_Yes = window.GetComponent<TMP_Text>("Image_NoticeBG/Button_Yes/Text_Yes");
    }
}
