/*
 * Fills in the UI component fields of a UIStoryMainController by asking the window for each one by
 * a slash-separated path and storing the result in the field of the same name. The paths fall into
 * groups: a talk bubble, a plot panel with name, content and next button, a chat log panel with a
 * close button, and a row of top buttons for log, screen, auto, exit-auto and skip. Each
 * assignment reads only its own path, so the order of the lines does not change the result.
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
public class UIStoryMainBinder
{    
    /// <summary>
    /// Static and holds no state. The controller passes itself in, and the fields below hold these
    /// lookups only after this call has run.
    /// </summary>
    public static void GetComponents(UIStoryMainController window)
    {
        window.Image_TalkBubble = window.GetComponent<Image>("Image_TalkBubble");
        window.Image_TalkBG01 = window.GetComponent<Image>("Image_TalkBG01");
        window.Text_Talk01 = window.GetComponent<TMP_Text>("Image_TalkBG01/Text_Talk01");
        window.Image_TalkBG02 = window.GetComponent<Image>("Image_PlotBG/Image_TalkBG02");
        window.Image_TalkPic = window.GetComponent<Image>("Image_PlotBG/Image_TalkBG02/Image_TalkPic");
        window.Text_Name02 = window.GetComponent<TMP_Text>("Image_PlotBG/Image_TalkBG02/Text_Name02");
        window.Text_Content02 = window.GetComponent<TMP_Text>("Image_PlotBG/Image_TalkBG02/Text_Content02");
        window.Button_Next = window.GetComponent<Button>("Image_PlotBG/Image_TalkBG02/Button_Next");
        window.Image_ChapterTalkBG = window.GetComponent<Image>("GoTalkLog/Image_ChapterTalkBG");
        // Text_Name, Image_WhiteLine, Text_Content and Image_one all point into the one UI_TalkOne
        // node under the log's scroll content. Renaming or moving that node means changing all
        // four paths.
        window.Text_Name = window.GetComponent<TMP_Text>("GoTalkLog/Image_ChapterTalkBG/ScrollView/Viewport/Content/UI_TalkOne/Text_Name");
        window.Image_WhiteLine = window.GetComponent<Image>("GoTalkLog/Image_ChapterTalkBG/ScrollView/Viewport/Content/UI_TalkOne/Image_WhiteLine");
        window.Text_Content = window.GetComponent<TMP_Text>("GoTalkLog/Image_ChapterTalkBG/ScrollView/Viewport/Content/UI_TalkOne/Text_Content");
        window.Image_one = window.GetComponent<Image>("GoTalkLog/Image_ChapterTalkBG/ScrollView/Viewport/Content/UI_TalkOne/Image_one");
        window.Text_Title = window.GetComponent<TMP_Text>("GoTalkLog/Image_ChapterTalkBG/Text_Title");
        window.Button_LogClose = window.GetComponent<Button>("GoTalkLog/Image_ChapterTalkBG/Button_LogClose");
        window.Button_Interact = window.GetComponent<Button>("Button_Interact");
        window.Button_Log = window.GetComponent<Button>("UI_TopButton/Button_Log");
        window.Button_Hide = window.GetComponent<Button>("Button_Hide");
        window.Button_Screen = window.GetComponent<Button>("UI_TopButton/Button_Screen");
        window.Button_Auto = window.GetComponent<Button>("UI_TopButton/Button_Auto");
        window.Image_Auto = window.GetComponent<Image>("UI_TopButton/Image_Auto");
        window.Text_Auto = window.GetComponent<TMP_Text>("UI_TopButton/Button_Auto/Text_Auto");
        window.Button_ExitAuto = window.GetComponent<Button>("UI_TopButton/Button_ExitAuto");
        window.Text_ExitAuto = window.GetComponent<TMP_Text>("UI_TopButton/Button_ExitAuto/Text_ExitAuto");
        window.Button_Skip = window.GetComponent<Button>("UI_TopButton/Button_Skip");
        window.Text_Skip = window.GetComponent<TMP_Text>("UI_TopButton/Button_Skip/Text_Skip");
        // These two images come from the UI_ButtonList/UI_Auto branch, not from UI_TopButton where
        // Button_Auto and Button_ExitAuto sit, so they are separate nodes from those buttons.
        window.Image_SpeedRotateNormal = window.GetComponent<Image>("UI_ButtonList/UI_Auto/ButtonAuto/Image_SpeedRotateNormal");
        window.Image_RotateRotating = window.GetComponent<Image>("UI_ButtonList/UI_Auto/ButtonExitAuto/Image_RotateRotating");
        window.Image_mask = window.GetComponent<Image>("UISelect/ImageSelect/Image_mask");
    }
}
