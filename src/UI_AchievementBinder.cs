/*
 * Binds the achievement window's background image and its title and content texts, both children
 * of Image_BG, by path into the matching fields of the controller.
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
public class UI_AchievementBinder
{    
    public static void GetComponents(UI_AchievementController window)
    {
        window.Image_BG = window.GetComponent<Image>("Image_BG");
        window.Text_Title = window.GetComponent<TMP_Text>("Image_BG/Text_Title");
        window.Text_Content = window.GetComponent<TMP_Text>("Image_BG/Text_Content");
    }
}
