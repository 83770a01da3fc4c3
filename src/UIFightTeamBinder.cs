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
/// Binds only the skills background, since the team screen takes nothing else by path.
/// </summary>
public class UIFightTeamBinder
{
    public static void GetComponents(  UIFightTeamController window)
    {
        window.Image_SkillsBg = window.GetComponent<UnityEngine.UI.Image>("UI_LiuHaiLeft/UI_Skills/Image_SkillsBg");
    }
}
