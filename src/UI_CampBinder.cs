/*
 * Provides the binding entry point for the camp controller. Its body assigns nothing, so calling
 * it leaves the window's fields as they were.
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
public class UI_CampBinder
{    
    public static void GetComponents(UI_CampController window)
    {
    }
}
