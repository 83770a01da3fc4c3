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
/// Binds the mission progress and target elements in the right-hand panel.
/// </summary>
public class UIFightTargetBinder
{
    public static void GetComponents(  UIFightTargetController window)
    {
        window.Image_IconBg = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiRight/MissionProgress/Image_IconBg");
        window.Image_Icon = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiRight/MissionProgress/Image_Icon");
        window.Image_ProgressBg = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiRight/MissionProgress/Image_ProgressBg");
        window.Image_ProgressBar = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiRight/MissionProgress/Image_ProgressBar");
        // Two progress bars are bound over one background, so both are filled separately from the
        // same bar area.
        window.Image_ProgressBar2 = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiRight/MissionProgress/Image_ProgressBar2");
        window.Image_Character = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiRight/MissionProgress/Image_Character");
        // The fields keep the Conut spelling because it matches the node names in the prefab.
        window.Text_CharacterConut = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiRight/MissionProgress/Text_CharacterConut");
        window.Image_Vehicle = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiRight/MissionProgress/Image_Vehicle");
        window.Text_VehicleConut = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiRight/MissionProgress/Text_VehicleConut");
        window.Image_TimeClock = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiRight/MissionProgress/Image_TimeClock");
        window.Text_Time = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiRight/MissionProgress/Text_Time");
        window.Image_TargetBg = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiRight/MissionTarget/Image_TargetBg");
        // The target text is a child of its background, so hiding the background hides the text
        // too.
        window.Text_Target = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiRight/MissionTarget/Image_TargetBg/Text_Target");
    }
}
