/*
 * Binds the CDK dialog into its controller. It reads a background, a title, a TMP_InputField named
 * InputField_CDK, and cancel, confirm and close buttons, all reached under Image_BG by path.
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
using PhxhSDK;
public class UI_CdkChangePanelBinder
{    
    public static void GetComponents(UI_CdkChangePanelController window)
    {
        window.Image_BG = window.GetComponent<Image>("Image_BG");
        window.Text_Title = window.GetComponent<TMP_Text>("Image_BG/Text_Title");
        // This is the only input in the dialog and is fetched as a TMP_InputField rather than as a
        // text.
        window.InputField_CDK = window.GetComponent<TMP_InputField>("Image_BG/InputField_CDK");
        window.Button_Cancel = window.GetComponent<Button>("Image_BG/Button_Cancel");
        window.Button_Confirm = window.GetComponent<Button>("Image_BG/Button_Confirm");
        window.Button_Close = window.GetComponent<Button>("Image_BG/Button_Close");
    }
}
