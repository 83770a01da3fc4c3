/*
 * Binds the activity window's back and home buttons, its tab list and a next button into the
 * controller's fields by path. The tab list is fetched as a RecycleView, and the next button sits
 * beside it under Left.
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
using PhxhSDK;
public class UI_ActivityBinder
{    
    public static void GetComponents(UI_ActivityController window)
    {
        window.Button_back = window.GetComponent<Button>("Button_Back/Pivot/Button_back");
        window.Text_Back = window.GetComponent<TMP_Text>("Button_Back/Pivot/Button_back/Text_Back");
        window.Button_Home = window.GetComponent<Button>("Button_Back/Pivot/Button_Home");
        window.ScrollView_Tab = window.GetComponent<RecycleView>("Left/ScrollView_Tab");
        // Button_Normal and both activity-name texts are read from the ItemTab node under the tab
        // list's content. The selected-name text sits under ImageActive, a sibling of
        // Button_Normal, rather than inside the button.
        window.Button_Normal = window.GetComponent<Button>("Left/ScrollView_Tab/Viewport/Content/ItemTab/Button_Normal");
        window.Text_ActivityName = window.GetComponent<TMP_Text>("Left/ScrollView_Tab/Viewport/Content/ItemTab/Button_Normal/Text_ActivityName");
        window.Text_ActivityNameSelected = window.GetComponent<TMP_Text>("Left/ScrollView_Tab/Viewport/Content/ItemTab/ImageActive/Text_ActivityNameSelected");
        window.Button_Next = window.GetComponent<Button>("Left/Button_Next");
    }
}
