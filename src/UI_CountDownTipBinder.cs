/*
 * Assigns the countdown window's only bound field, the tick-time text, looked up under Image_Bg.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using RenterelSDK;

/// <summary>The defence countdown: the seconds left.</summary>
public class UI_CountDownTipBinder
{
    public static void GetComponents(UI_CountDownTipController window)
    {
        window.Text_TickTime = window.GetComponent<TMP_Text>("Image_Bg/Text_TickTime");
    }
}
