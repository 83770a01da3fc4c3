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
/// Binds only the close button of the diamond purchase screen.
/// </summary>
public class UI_BuyDiamondBinder
{
    public static void GetComponents(  UI_BuyDiamondController window)
    {
        window.Button_Close = window.GetComponent<UnityEngine.UI.Button>("Image_BG/Button_Close");
    }
}
