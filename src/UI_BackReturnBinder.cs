/*
 * Binds the back/return dialog into its controller. It reads a close button, a return button, a
 * close-game button with its label, and the return and confirm texts, all children of Image_BG.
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
public class UI_BackReturnBinder
{    
    public static void GetComponents(UI_BackReturnController window)
    {
        window.Image_BG = window.GetComponent<Image>("Image_BG");
        window.Button_Close = window.GetComponent<Button>("Image_BG/Button_Close");
        window.Button_Return = window.GetComponent<Button>("Image_BG/Button_Return");
        // Text_Return sits directly under Image_BG, not inside Button_Return. Text_CloseGame, by
        // contrast, is a child of its button.
        window.Text_Return = window.GetComponent<TMP_Text>("Image_BG/Text_Return");
        window.Button_CloseGame = window.GetComponent<Button>("Image_BG/Button_CloseGame");
        window.Text_CloseGame = window.GetComponent<TMP_Text>("Image_BG/Button_CloseGame/Text_CloseGame");
        window.Text_ComfirmReturn = window.GetComponent<TMP_Text>("Image_BG/Text_ComfirmReturn");
    }
}
