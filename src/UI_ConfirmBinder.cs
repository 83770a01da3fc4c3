/*
 * Binds the confirm dialog into its controller. It reads close, cancel and confirm buttons and a
 * content text from MainNode, plus top and bottom black bar images from the window root.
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
public class UI_ConfirmBinder
{    
    public static void GetComponents(UI_ConfirmController window)
    {
        window.Button_Close = window.GetComponent<Button>("MainNode/ImageTopBar/Button_Close");
        window.Button_Cancel = window.GetComponent<Button>("MainNode/Button_Cancel");
        window.Button_Confirm = window.GetComponent<Button>("MainNode/Button_Confirm");
        window.Text_Content = window.GetComponent<TMP_Text>("MainNode/Text_Content");
        // These black bars use the same root-level paths as the cloth shop purchase binder.
        window.Image_TopBlackBar = window.GetComponent<Image>("Image_TopBlackBar");
        window.Image_BottomBlackBar = window.GetComponent<Image>("Image_BottomBlackBar");
    }
}
