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
/// The body is empty, so no elements are bound for this controller.
/// </summary>
public class UIFightTeamCommandeSkillBinder
{
    public static void GetComponents(  UIFightTeamCommandeSkillController window)
    {
    }
}
