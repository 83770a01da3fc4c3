/*
 * Binds the medal claim confirmation's name text and medal image, both read directly from the
 * window root by path into the controller's fields.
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
public class UI_ConfirmClaimMedalBinder
{    
    public static void GetComponents(UI_ConfirmClaimMedalController window)
    {
        window.Text_MedalName = window.GetComponent<TMP_Text>("Text_MedalName");
        window.Image_Medal = window.GetComponent<Image>("Image_Medal");
    }
}
