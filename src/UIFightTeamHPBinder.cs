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
/// Binds nothing, so this binder leaves every controller field as it was.
/// </summary>
public class UIFightTeamHPBinder
{
    public static void GetComponents(  UIFightTeamHPController window)
    {
    }
}
