/*
 * Binds the age tip dialog into its controller. It reads a background, a title, a PhxhScrollView
 * holding the tip text, and a confirm button with its label, all found under Image_BG by path.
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
public class UI_AgeTipBinder
{    
    public static void GetComponents(UI_AgeTipController window)
    {
        window.Image_BG = window.GetComponent<Image>("Image_BG");
        window.Text_Title = window.GetComponent<TMP_Text>("Image_BG/Text_Title");
        window.ScrollView_AgeTip = window.GetComponent<PhxhScrollView>("Image_BG/ScrollView_AgeTip");
        // The content text is reached through the scroll view's Viewport/Content chain, so this
        // path must change if the scroll view node is renamed or moved.
        window.Text_Content = window.GetComponent<TMP_Text>("Image_BG/ScrollView_AgeTip/Viewport/Content/Text_Content");
        window.Button_Confirm = window.GetComponent<Button>("Image_BG/Button_Confirm");
        window.Text_Confirm = window.GetComponent<TMP_Text>("Image_BG/Button_Confirm/Text_Confirm");
    }
}
