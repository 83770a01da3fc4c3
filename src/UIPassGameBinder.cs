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
/// Binds the victory result screen, where every element sits under Image_WinBG.
/// </summary>
public class UIPassGameBinder
{
    public static void GetComponents(  UIPassGameController window)
    {
        window.Image_WinBG = window.GetComponent<UnityEngine.UI.Image>("Image_WinBG");
        window.Image_PosterLu = window.GetComponent<UnityEngine.UI.Image>("Image_WinBG/Image_PosterLu");
        // The field is named Image_TextRect but the node it reads is Image_ActorLineBG, so a
        // search for the field name will not find the node.
        window.Image_TextRect = window.GetComponent<UnityEngine.UI.Image>("Image_WinBG/Image_PosterLu/Image_ActorLineBG");
        window.Text_Win = window.GetComponent<TMPro.TMP_Text>("Image_WinBG/Text_Win");
        window.Image_BlueBar = window.GetComponent<UnityEngine.UI.Image>("Image_WinBG/Text_Win/Image_BlueBar");
        window.Text_LevelNum = window.GetComponent<TMPro.TMP_Text>("Image_WinBG/MapDetail/Text_LevelNum");
        window.Text_FightTime = window.GetComponent<TMPro.TMP_Text>("Image_WinBG/MapDetail/Text_FightTime");
        // The clock image and time text are children of the fight-time label, so they move with
        // it.
        window.Image_Clock = window.GetComponent<UnityEngine.UI.Image>("Image_WinBG/MapDetail/Text_FightTime/Image_Clock");
        window.Text_Time = window.GetComponent<TMPro.TMP_Text>("Image_WinBG/MapDetail/Text_FightTime/Text_Time");
        window.Text_CharacterID = window.GetComponent<TMPro.TMP_Text>("Image_WinBG/CharacterDetail/Text_CharacterID");
        window.Text_CharacterLV = window.GetComponent<TMPro.TMP_Text>("Image_WinBG/CharacterDetail/Text_CharacterLV");
        window.Image_EXEmpty = window.GetComponent<UnityEngine.UI.Image>("Image_WinBG/CharacterDetail/Image_EXEmpty");
        // The full EXP image sits inside the empty one, so the full bar draws over the empty one
        // and shares its frame.
        window.Image_EXFull = window.GetComponent<UnityEngine.UI.Image>("Image_WinBG/CharacterDetail/Image_EXEmpty/Image_EXFull");
        window.Text_EX = window.GetComponent<TMPro.TMP_Text>("Image_WinBG/CharacterDetail/Image_EXEmpty/Text_EX");
        window.Text_LVUp = window.GetComponent<TMPro.TMP_Text>("Image_WinBG/CharacterDetail/Image_EXEmpty/Text_LVUp");
        window.Text_Target = window.GetComponent<TMPro.TMP_Text>("Image_WinBG/MissionDetail/Text_Target");
        window.Image_DownShadow = window.GetComponent<UnityEngine.UI.Image>("Image_WinBG/HeroLevelUp/Image_DownShadow");
        window.Text_GeneralEX = window.GetComponent<TMPro.TMP_Text>("Image_WinBG/HeroLevelUp/Image_DownShadow/Text_GeneralEX");
        window.Image_ELogo = window.GetComponent<UnityEngine.UI.Image>("Image_WinBG/HeroLevelUp/Image_DownShadow/Text_GeneralEX/Image_ELogo");
        // Both EXP texts are children of the general EXP label under the shadow image.
        window.Text_EXPHave = window.GetComponent<TMPro.TMP_Text>("Image_WinBG/HeroLevelUp/Image_DownShadow/Text_GeneralEX/Text_EXPHave");
        window.Text_EXPGet = window.GetComponent<TMPro.TMP_Text>("Image_WinBG/HeroLevelUp/Image_DownShadow/Text_GeneralEX/Text_EXPGet");
    }
}
