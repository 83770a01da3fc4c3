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
/// Binds nothing, so the controller gets no fields from this step.
/// </summary>
public class UIFightTeamCDBinder
{
    public static void GetComponents(  UIFightTeamCDController window)
    {
    }
}
