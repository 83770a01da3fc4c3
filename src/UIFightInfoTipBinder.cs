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
using System;
#if UNITY_EDITOR
using UnityEditor.PackageManager;
#endif

/// <summary>
/// Binds the battle info tip, which has a Base panel and a GridInfo panel, each with its own state
/// text and recycle views.
/// </summary>
public class UIFightInfoTipBinder
{
    public static void GetComponents(  UIFightInfoTipController window)
    {
        window.Text_Title = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/Content/Base/Text_Title");
        window.Text_Attribute = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/Content/Base/Attribute/Text_Attribute");
        // The scroll views are RecycleView components, so the lookup type must match that
        // component and not a plain ScrollRect.
        window.ScrollView_Attribute = window.GetComponent<RenterelSDK.RecycleView>("UI_LiuHaiLeft/Content/Base/ScrollView_Attribute");
        window.ScrollView_Icon = window.GetComponent<RenterelSDK.RecycleView>("UI_LiuHaiLeft/Content/Base/Bottom/ScrollView_Icon");
        window.Text_State = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/Content/Base/State/State/Text_State");
        window.ScrollView_Buff = window.GetComponent<RenterelSDK.RecycleView>("UI_LiuHaiLeft/Content/Base/State/ScrollView_Buff");
        // The Grid-suffixed fields mirror the Base ones but come from the GridInfo branch, so the
        // two sets are kept apart by path only.
        window.ScrollView_IconGrid = window.GetComponent<RenterelSDK.RecycleView>("UI_LiuHaiLeft/Content/GridInfo/BottomGrid/ScrollView_IconGrid");
        window.Text_StateGrid = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/Content/GridInfo/StateGrid/State/Text_StateGrid");
        window.ScrollView_BuffGrid = window.GetComponent<RenterelSDK.RecycleView>("UI_LiuHaiLeft/Content/GridInfo/StateGrid/ScrollView_BuffGrid");
    }
}
