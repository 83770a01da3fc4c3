using Unity.Mathematics;
using UnityEngine;
using FrameWork.View;
using DG.Tweening;
using Cfg;
using Luban;
using FrameWork;
using UnityEngine.UI;
using TMPro;
using GamePlay.UIComper;
using Cysharp.Threading.Tasks;
using GameWrapper;
#if UNITY_EDITOR
using UnityEditor.PackageManager;
#endif

/// <summary>
/// Binds the battle clock elements, all of which sit directly under one clock background node.
/// </summary>
public class UIFightClockDynamicBinder
{
    public static void GetComponents(  UIFightClockDynamicController window)
    {
        window.Image_Battle_ClockBG = window.GetComponent<UnityEngine.UI.Image>("Image_Battle_ClockBG");
        window.Image_ClockPause = window.GetComponent<UnityEngine.UI.Image>("Image_Battle_ClockBG/Image_ClockPause");
        // The four digit images are separate nodes numbered 0 to 3, so their order on screen comes
        // from the prefab and not from these names.
        window.Image_ClockNum0 = window.GetComponent<UnityEngine.UI.Image>("Image_Battle_ClockBG/Image_ClockNum0");
        window.Image_ClockNum1 = window.GetComponent<UnityEngine.UI.Image>("Image_Battle_ClockBG/Image_ClockNum1");
        window.Image_ClockNum2 = window.GetComponent<UnityEngine.UI.Image>("Image_Battle_ClockBG/Image_ClockNum2");
        window.Image_ClockNum3 = window.GetComponent<UnityEngine.UI.Image>("Image_Battle_ClockBG/Image_ClockNum3");
        window.Text_FightStatus = window.GetComponent<TMPro.TMP_Text>("Image_Battle_ClockBG/Text_FightStatus");
        window.Image_Ruler_MM = window.GetComponent<UnityEngine.UI.Image>("Image_Battle_ClockBG/Image_Ruler_MM");
        window.Image_Ruler_SS = window.GetComponent<UnityEngine.UI.Image>("Image_Battle_ClockBG/Image_Ruler_SS");
    }
}
