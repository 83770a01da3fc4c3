/*
 * Declares the settings window's many view fields: paired quality buttons, 60 and 30 frame-rate
 * buttons with two dot images each, and, for BGM, effect and talk sound, open and close buttons,
 * two sliders and a rate text. OnInit assigns these through the binder and then binds handlers to
 * close, cancel and account. Save, the quality, frame-rate and sound controls and the open/close
 * display buttons get no handler in this class.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_Setting window: the fields its binder fills.</summary>
public class UI_SettingController : UIWindow
{
    public Button Button_Close;
    public Button Button_Cancel;
    public Button Button_Save;
    public Button Button_Kefu;
    public TMP_Text Text_PlayerID;
    public TMP_Text Text_ScreenSet;
    public Button Button_CDK;
    public Button Button_Account;
    public Image Image_ScreenSet;
    public TMP_Text Text_ImageQuality;
    /// <summary>
    /// Each quality level has two buttons, suffixed Q1 and Q2; this class binds neither of them.
    /// </summary>
    public Button Button_LowQ1;
    public Button Button_LowQ2;
    public Button Button_MiddleQ1;
    public Button Button_MiddleQ2;
    public Button Button_HighQ1;
    public Button Button_HighQ2;
    public Button Button_60F;
    /// <summary>
    /// Each frame-rate option has a YPot and a BPot image; this class does not set which one is
    /// shown.
    /// </summary>
    public Image Image_YPot_60;
    public Image Image_BPot_60;
    public Button Button_30F;
    public Image Image_YPot_30;
    public Image Image_BPot_30;
    public Image Image_SoundSet;
    public TMP_Text Text_SoundSet;
    public TMP_Text Text_BGM;
    public Button Button_Close_BGM;
    public Button Button_Open_BGM;
    /// <summary>
    /// Each sound channel has two sliders, HaveVoice and NoVoice, beside a rate text; this class
    /// neither reads nor writes their values.
    /// </summary>
    public Slider Slider_HaveVoice_BGM;
    public TMP_Text Text_Rate_BGM;
    public Slider Slider_NoVoice_BGM;
    public TMP_Text Text_Effect;
    public Button Button_Close_Effect;
    public Button Button_Open_Effect;
    public Slider Slider_HaveVoice_Effect;
    public TMP_Text Text_Rate_Effect;
    public Slider Slider_NoVoice_Effect;
    public TMP_Text Text_Talk;
    public Button Button_Close_Talk;
    public Button Button_Open_Talk;
    public Slider Slider_HaveVoice_Talk;
    public TMP_Text Text_Rate_Talk;
    public Slider Slider_NoVoice_Talk;
    public Button Button_Open_Map;
    public Button Button_Close_Map;
    public Button Button_Open_CA;
    public Button Button_Close_CA;
    public Button Button_Open_ShowInvestigateByScoutJob;
    public Button Button_Close_ShowInvestigateByScoutJob;
    public Button Button_Open_ShowInvestigateByOtherJob;
    public Button Button_Close_ShowInvestigateByOtherJob;
    public Button Button_Open_ShowDamageFontEnemy;
    public Button Button_Close_ShowDamageFontEnemy;
    public Button Button_Open_ShowDamageFontMySelf;
    public Button Button_Close_ShowDamageFontMySelf;
    public Button Button_Open_ShowBattleSubtitle;
    public Button Button_Close_ShowBattleSubtitle;
    public Button Button_Open_ShowPanelSubtitle;
    public Button Button_Close_ShowPanelSubtitle;
    public Button Button_HpBar_Style_1;
    public Button Button_HpBar_Style_2;
    public Button Button_Open_CameraFollowCharacterInFightSelectHeadIcon;
    public Button Button_Close_CameraFollowCharacterInFightSelectHeadIcon;

    protected override void OnInit()
    {
        UI_SettingBinder.GetComponents(this);
        // Close and Cancel do exactly the same thing: each closes the window and saves nothing
        // first.
        BindButton(Button_Close, () => CloseWindow());
        BindButton(Button_Cancel, () => CloseWindow());
        // Opens the bind-account window without awaiting it; this handler does not close the
        // settings window.
        BindButton(Button_Account, () => UI_BindAccountController.Open().Forget());
    }
}
