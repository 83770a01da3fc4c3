/*
 * Looks up the transition screen's content image, title, confirm label and two mask images by
 * path, storing each in a field of the controller it is given.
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

public class UI_TransitionBinder
{
    public static void GetComponents(UI_TransitionController window)
    {
        window.Image_Content = window.GetComponent<Image>("Content/Image_Content");
        window.Text_Title = window.GetComponent<TMP_Text>("Content/Image_Content/Text_Title");
        // Only the label under the "Button" node is bound; no Button component is fetched here.
        window.Text_Yes = window.GetComponent<TMP_Text>("Button/Text_Yes");
        window.Image_Mask = window.GetComponent<Image>("Mask/Image_Mask");
        window.Image_MaskWhite = window.GetComponent<Image>("Mask/Image_MaskWhite");
    }
}
