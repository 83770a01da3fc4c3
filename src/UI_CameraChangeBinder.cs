/*
 * Binds the camera change dialog's background, title, close button and confirm button with its
 * label. All paths start at the window root rather than under a background node.
 */
using UnityEngine;
using SRF;
using UnityEngine.UI;
using DG.Tweening;
using HotFix;
using MH;
using Sirenix.OdinInspector;
using UnityEngine.Rendering;
using UnityEngine.Extension;
using MG;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.PostProcessing;
public class UI_CameraChangeBinder
{    
    public static void GetComponents(UI_CameraChangeController window)
    {
        window.Image_BG = window.GetComponent<Image>("Image_BG");
        window.Text_Title = window.GetComponent<TMP_Text>("Text_Title");
        window.Button_Close = window.GetComponent<Button>("Button_Close");
        // Field and node both spell Comfirm, and the string must match the node's name exactly.
        window.Button_Comfirm = window.GetComponent<Button>("Button_Comfirm");
        window.Text_Comfirm = window.GetComponent<TMP_Text>("Button_Comfirm/Text_Comfirm");
    }
}
