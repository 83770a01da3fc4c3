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
/// Binds the rank promotion screen, which sets current and promoted stats side by side.
/// </summary>
public class UIRankBinder
{
    public static void GetComponents(  UIRankController window)
    {
        window.Image_BG = window.GetComponent<UnityEngine.UI.Image>("Image_BG");
        window.Image_RankPic_Bg = window.GetComponent<UnityEngine.UI.Image>("Image_BG/Image_RankPic_Bg");
        window.Image_Poster = window.GetComponent<UnityEngine.UI.Image>("Image_BG/Image_Poster");
        window.Button_Back = window.GetComponent<UnityEngine.UI.Button>("Image_BG/Button_Back/Button_back");
        window.Button_Home = window.GetComponent<UnityEngine.UI.Button>("Image_BG/Button_Back/Button_Home");
        // Each stat has a 01 text under noChange and a 02 text under Change, so the suffix picks
        // the before or after value.
        window.Text_Hp01 = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/UI_Info/mask/hp/noChange/Text_Hp01");
        window.Text_Hp02 = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/UI_Info/mask/hp/Change/Text_Hp02");
        window.Text_Morale01 = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/UI_Info/mask/Morale/noChange/Text_Morale01");
        window.Text_Morale02 = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/UI_Info/mask/Morale/Change/Text_Morale02");
        // The prefab node is spelled Denfense, and the path must keep that spelling to resolve.
        window.Text_Defense01 = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/UI_Info/mask/Denfense/noChange/Text_Defense01");
        window.Text_Defense02 = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/UI_Info/mask/Denfense/Change/Text_Defense02");
        window.Text_Armor01 = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/UI_Info/mask/Armor/noChange/Text_Armor01");
        window.Text_Armor02 = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/UI_Info/mask/Armor/Change/Text_Armor02");
        window.Text_Attack01 = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/UI_Info/mask/Attack/noChange/Text_Attack01");
        window.Text_Attack02 = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/UI_Info/mask/Attack/Change/Text_Attack02");
        // The speed texts come from a node named MoveSpeed, so the field name and node name differ
        // here.
        window.Text_Speed01 = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/UI_Info/mask/MoveSpeed/noChange/Text_Speed01");
        window.Text_Speed02 = window.GetComponent<TMPro.TMP_Text>("UI_LiuHaiLeft/UI_Info/mask/MoveSpeed/Change/Text_Speed02");
        // The two skill blocks have an arrow image between them, with 01 and 02 following the same
        // before and after split as the stats.
        window.Image_Skill_01 = window.GetComponent<UnityEngine.UI.Image>("Image_BG/UI_SkillInfo/Image_Skill_01");
        window.Text_SkillName01 = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_SkillInfo/Image_Skill_01/Text_SkillName01");
        window.Text_SkillInfo01 = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_SkillInfo/Image_Skill_01/Text_SkillInfo01");
        window.Image_Arrow = window.GetComponent<UnityEngine.UI.Image>("Image_BG/UI_SkillInfo/Image_Arrow");
        window.Image_Skill_02 = window.GetComponent<UnityEngine.UI.Image>("Image_BG/UI_SkillInfo/Image_Skill_02");
        window.Text_SkillName02 = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_SkillInfo/Image_Skill_02/Text_SkillName02");
        window.Text_SkillInfo02 = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_SkillInfo/Image_Skill_02/Text_SkillInfo02");
        // The two rank level texts follow the same 01 and 02 pairing.
        window.Text_RankLevel01 = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_RankLevel/Text_RankLevel01");
        window.Text_RankLevel02 = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_RankLevel/Text_RankLevel02");
        // The confirm group mirrors the level-up screen, so the same node names must stay in both
        // prefabs.
        window.Button_Cannot = window.GetComponent<UnityEngine.UI.Button>("Image_BG/UI_ComfirmAndCancel/Button_Cannot");
        window.Text_Cannot_Confirm = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_ComfirmAndCancel/Button_Cannot/Text_Cannot_Confirm");
        window.Button_Confirm = window.GetComponent<UnityEngine.UI.Button>("Image_BG/UI_ComfirmAndCancel/Button_Confirm");
        window.Text_Confirm = window.GetComponent<TMPro.TMP_Text>("Image_BG/UI_ComfirmAndCancel/Button_Confirm/Text_Confirm");
        window.Button_Cancel = window.GetComponent<UnityEngine.UI.Button>("Image_BG/UI_ComfirmAndCancel/Button_Cancel");
    }
}
