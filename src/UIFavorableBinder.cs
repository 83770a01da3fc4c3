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
/// Copies references to the favorability screen's elements onto its controller, looking each one up
/// by its path under the window root.
/// </summary>
public class UIFavorableBinder
{
    /// <summary>
    /// Each path string must match the hierarchy exactly, so renaming or moving a node in the
    /// prefab means editing the matching path here.
    /// </summary>
    public static void GetComponents(  UIFavorableController window)
    {
        window.Image_BG = window.GetComponent<UnityEngine.UI.Image>("Image_BG");
        window.Image_Favorable_BG_Black = window.GetComponent<UnityEngine.UI.Image>("Image_BG/Image_Favorable_BG_Black");
        // The poster sits under a node named Hide, so its path runs through that parent and it
        // shows only when Hide is active.
        window.Image_Poster00 = window.GetComponent<UnityEngine.UI.Image>("Image_BG/Image_Favorable_BG_Black/Hide/Image_Poster00");
        window.Image_BG_Rect = window.GetComponent<UnityEngine.UI.Image>("Image_BG/Image_Favorable_BG_Black/Image_BG_Rect");
        window.Image_Book = window.GetComponent<UnityEngine.UI.Image>("Image_BG/Image_Favorable_BG_Black/Image_Book");
        window.Image_NameInfo = window.GetComponent<UnityEngine.UI.Image>("Image_BG/Image_NameInfo");
        window.Image_Profession_Logo = window.GetComponent<UnityEngine.UI.Image>("Image_BG/Image_NameInfo/Image_Profession_Logo");
        window.Text_CharacterName = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_NameInfo/Text_CharacterName");
        window.Text_Russia = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_NameInfo/Text_Russia");
        window.Image_Star02 = window.GetComponent<UnityEngine.UI.Image>("Image_BG/Image_NameInfo/Stars/Image_Star02");
        window.Image_Star03 = window.GetComponent<UnityEngine.UI.Image>("Image_BG/Image_NameInfo/Stars/Image_Star03");
        window.Image_Star04 = window.GetComponent<UnityEngine.UI.Image>("Image_BG/Image_NameInfo/Stars/Image_Star04");
        window.Image_Star05 = window.GetComponent<UnityEngine.UI.Image>("Image_BG/Image_NameInfo/Stars/Image_Star05");
        // The field is Button_Back but the node it reads is Button_back, the lower-case child
        // inside the Button_Back group, and the case must match.
        window.Button_Back = window.GetComponent<UnityEngine.UI.Button>("Image_BG/Button_Back/Button_back");
        window.Button_Home = window.GetComponent<UnityEngine.UI.Button>("Image_BG/Button_Back/Button_Home");
        window.Image_favorability = window.GetComponent<UnityEngine.UI.Image>("Image_BG/UI_favorability/Image_favorability");
        // The bar is a child of the favorability frame, so it moves and hides along with that
        // frame.
        window.Image_favorabilityBar = window.GetComponent<UnityEngine.UI.Image>("Image_BG/UI_favorability/Image_favorability/Image_favorabilityBar");
        window.Text_favorability = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_favorability/Image_favorability/Text_favorability");
        window.Text_favorability_Value = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_favorability/Image_favorability/Text_favorability_Value");
        window.Text_favorability_RankLevel = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_favorability/Image_favorability/Text_favorability_RankLevel");
        // This Max image is a sibling of the frame, not a child, so it can be shown while the
        // frame is hidden.
        window.Image_favorability_Max = window.GetComponent<UnityEngine.UI.Image>("Image_BG/UI_favorability/Image_favorability_Max");
        window.Button_VoiceRecord = window.GetComponent<UnityEngine.UI.Button>("Image_BG/Button_VoiceRecord");
        window.Text_VoiceRecord = window.GetComponent<TMPro.TMP_Text>("Image_BG/Button_VoiceRecord/Text_VoiceRecord");
        window.Image_Voice_RedPot = window.GetComponent<UnityEngine.UI.Image>("Image_BG/Button_VoiceRecord/Image_Voice_RedPot");
        window.Button_Plot = window.GetComponent<UnityEngine.UI.Button>("Image_BG/Button_Plot");
        window.Text_Plot = window.GetComponent<TMPro.TMP_Text>("Image_BG/Button_Plot/Text_Plot");
        window.Image_Plot_RedPot = window.GetComponent<UnityEngine.UI.Image>("Image_BG/Button_Plot/Image_Plot_RedPot");
        window.Button_Secret = window.GetComponent<UnityEngine.UI.Button>("Image_BG/Button_Secret");
        window.Text_Secret = window.GetComponent<TMPro.TMP_Text>("Image_BG/Button_Secret/Text_Secret");
        window.Image_Secret_RedPot = window.GetComponent<UnityEngine.UI.Image>("Image_BG/Button_Secret/Image_Secret_RedPot");
    }
}
