/*
 * Shows the fight-failure window. On open it fills in the level's elapsed time, the energy cost
 * shown for the level and a random localized tip. It then plays a give-up or defeat line from the
 * first character of the selected normal team and shows that line as a subtitle. Hiding the window
 * stops unscaled audio, and the continue button releases all audio and leaves the level.
 */
using Cysharp.Threading.Tasks;
using Gameplay;
using Gameplay.Common;
using Gameplay.Level;
using GamePlay.UI.Common;
using RenterelSDK;
using TMPro;
using UnityEngine.UI;

public sealed class UI_FightFailureController : UIWindow
{
    #region 成员变量
    private TMP_Text textTime;
    private TMP_Text textPPNum;
    private TMP_Text textFailedDescribe0;
    private Button buttonContinue;
    private UISubtitleBox uiSubtitleBox;

    #endregion

    #region 接入函数
    public static async UniTask<UIWindow> Open()
    {
        return await UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_FightFailure);
    }
    protected override void OnInit()
    {
        textTime = GetComponent<TMP_Text>("Image_FailedBG/Text_FightTime/Text_Time");
        textPPNum = GetComponent<TMP_Text>("Image_FailedBG/Image_PhysicalPower/Text_PPNum");
        textFailedDescribe0 = GetComponent<TMP_Text>("Image_FailedBG/Text_FailedDescribe0");
        buttonContinue = GetComponent<Button>("Image_FailedBG/Button_Continue");
        uiSubtitleBox = new UISubtitleBox(FindObj("Image_FailedBG/UI_Subtitles"), ModeType.Panel);
        uiSubtitleBox.IsScaleShow = false;

        // The continue button is bound once here, so the handler is not added again each time the
        // window is shown.
        BindButton(buttonContinue, OnClickContinueButton, true);
    }
    protected override void OnAfterShow(object data)
    {
        textTime.text = CommonUtils.GetMinSecond(LevelManager.Instance.CurrentLevel.LevelTime);
        RefreshPhysical();
        // The upper bound of the int Random.Range is exclusive, so the +1 makes every tip
        // reachable; with 3 tips the index is 1, 2 or 3.
        int index = UnityEngine.Random.Range(1, GLConfig.Inst.data.BattleFailedTipsNumber + 1);
        textFailedDescribe0.text = CommonUtils.GetLocalizeText(string.Format("battle_failed_tips_{0}", index));

        var teamInfo = TeamEditManager.Instance.GetSelectTeam(TeamMode.Normal);
        var allCharacters = teamInfo.GetAllCharacters();
        // With an empty team, no dialogue is played and the subtitle box stays closed.
        if (allCharacters.Count > 0)
        {
            var characterName = CommonUtils.GetCharacterName((int)allCharacters[0]);
            string content = string.Empty;
            string audioKey = string.Empty;
            // Give-up uses dialogue type _25 and a normal defeat uses _22. The subtitle reads
            // content and audioKey right after the call, so it shows whatever the callback
            // assigned by then, or empty strings if nothing was assigned.
            if (LevelManager.Instance.CurrentLevel.IsGiveup)
            {
                var audio = DialogueManager.Instance.PlayDialogue((int)allCharacters[0], cfg.DialogueCfg.E_DialogueType._25, null, (text, key) => {
                    content = text;
                    audioKey = key;
                });
            }
            else
            {

                var audio = DialogueManager.Instance.PlayDialogue((int)allCharacters[0], cfg.DialogueCfg.E_DialogueType._22, null, (text, key) => {
                    content = text;
                    audioKey = key;
                });
            }
            uiSubtitleBox.RefreshAndOpenWithAudioKey(characterName, content, audioKey).Forget();
        }
    }

    protected override void OnHide()
    {
        RenterelSDK.AudioManager.Instance.StopAllOfType(RenterelSDK.EAudioType.Unscaled);
    }

    private void RefreshPhysical()
    {
        var levelId = LevelManager.Instance.CurrentLevel.ID;
        // If the level info is not found, the energy text keeps its previous value.
        if (!LevelManager.Instance.TryGetLevelInfoByID(levelId, out var levelInfo)) return;
        var chapterInfo = levelInfo.ChapterInfo;
        // Only chapters of type _5 that are under their weekly energy cap show the computed cost.
        // Every other case shows the count of the first cost item.
        if (cfg.LevelCfg.E_ChapterType._5 == chapterInfo.Cfg.Type && chapterInfo.WeeklyEnergyCount < chapterInfo.Cfg.EnergyMaxCount)
        {
            textPPNum.SetText("{0}", CommonUtils.GetLevelCostEnergy(levelInfo));
        }
        else
            textPPNum.text = levelInfo.Cfg.CostItems[0].Count.ToString();
    }
    #endregion

    #region 组件回调和事件派发
    // 组件回调统一在 OnInit 中通过 BindXXX 绑定

    // 关闭界面
    private void OnClickContinueButton()
    {
        // All audio is released before the level is exited.
        RenterelSDK.AudioManager.Instance.ReleaseAllAudios();
        LevelManager.Instance.ExitLevelDirectly();
    }
    #endregion
}
