/*
 * Looks up the vehicle chooser's back and home buttons, background and two filter labels by path,
 * storing each in a field of the controller it is given, with no checks on the results.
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

public class UI_VehicleChooseBinder
{
    public static void GetComponents(UI_VehicleChooseController window)
    {
        // These back and home paths are the same strings the team info screen uses, so that shared
        // node structure has to match in both prefabs.
        window.Button_Back = window.GetComponent<Button>("Button_Back/Pivot/Button_back");
        window.Button_Home = window.GetComponent<Button>("Button_Back/Pivot/Button_Home");
        window.Image_BG = window.GetComponent<Image>("Image_BG");
        // Only the labels under the two filter button nodes are bound, not the Button components
        // themselves.
        window.Text_AllTerrian = window.GetComponent<TMP_Text>("Image_BG/Button_AllTerrian/Text_AllTerrian");
        window.Text_AllType = window.GetComponent<TMP_Text>("Image_BG/Button_AllType/Text_AllType");
    }
}
