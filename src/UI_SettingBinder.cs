// 自动生成 UI组件绑定
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Holds only the static binding step for the settings window and keeps no state of its own.
/// </summary>
public class UI_SettingBinder
{
    /// <summary>
    /// Assigns each settings widget to its controller field by full hierarchy path; nearly every
    /// path runs through Image_SetBG/ScrollView_Set/Viewport/Content, so renaming any of those four
    /// nodes changes almost every string below.
    /// </summary>
    public static void GetComponents(UI_SettingController window)
    {
        // Close, Cancel and Save sit directly on Image_SetBG, outside the scrolling content.
        window.Button_Close = window.GetComponent<Button>("Image_SetBG/Button_Close");
		window.Button_Cancel = window.GetComponent<Button>("Image_SetBG/Button_Cancel");
		window.Button_Save = window.GetComponent<Button>("Image_SetBG/Button_Save");
		// Field Button_Kefu is read from node Button_KeFu; field name and node name differ in
		// letter case.
		window.Button_Kefu = window.GetComponent<Button>("Image_SetBG/Button_KeFu");
		// The player ID text is also outside the scroll view, directly on Image_SetBG.
		window.Text_PlayerID = window.GetComponent<TMP_Text>("Image_SetBG/Text_PlayerID");
		window.Text_ScreenSet = window.GetComponent<TMP_Text>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_AccountSet/Text_ScreenSet");
		// The CDK and account buttons live in the account block, Image_AccountSet.
		window.Button_CDK = window.GetComponent<Button>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_AccountSet/Button_CDK");
		window.Button_Account = window.GetComponent<Button>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_AccountSet/Button_Account");
		// Image_ScreenSet is bound as an image and is also the parent of the quality, frame-rate
		// and subtitle controls.
		window.Image_ScreenSet = window.GetComponent<Image>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_ScreenSet");
		// Assigns Text_ScreenSet a second time, now from the node under Image_ScreenSet; once this
		// method returns the field holds this value, not the one read from Image_AccountSet.
		window.Text_ScreenSet = window.GetComponent<TMP_Text>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_ScreenSet/Text_ScreenSet");
		// The path segment ImageQulity must be written exactly as here to match the node's name.
		window.Text_ImageQuality = window.GetComponent<TMP_Text>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_ScreenSet/ImageQulity/Text_ImageQuality");
		// Quality has six buttons, two each for low, middle and high, all siblings under
		// ImageQulity.
		window.Button_LowQ1 = window.GetComponent<Button>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_ScreenSet/ImageQulity/Button_LowQ1");
		window.Button_LowQ2 = window.GetComponent<Button>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_ScreenSet/ImageQulity/Button_LowQ2");
		window.Button_MiddleQ1 = window.GetComponent<Button>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_ScreenSet/ImageQulity/Button_MiddleQ1");
		window.Button_MiddleQ2 = window.GetComponent<Button>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_ScreenSet/ImageQulity/Button_MiddleQ2");
		window.Button_HighQ1 = window.GetComponent<Button>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_ScreenSet/ImageQulity/Button_HighQ1");
		window.Button_HighQ2 = window.GetComponent<Button>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_ScreenSet/ImageQulity/Button_HighQ2");
		// Each frame-rate button owns two child images, Image_YPot and Image_BPot, suffixed with
		// its rate, 60 or 30.
		window.Button_60F = window.GetComponent<Button>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_ScreenSet/Frame/Button_60F");
		window.Image_YPot_60 = window.GetComponent<Image>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_ScreenSet/Frame/Button_60F/Image_YPot_60");
		window.Image_BPot_60 = window.GetComponent<Image>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_ScreenSet/Frame/Button_60F/Image_BPot_60");
		window.Button_30F = window.GetComponent<Button>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_ScreenSet/Frame/Button_30F");
		window.Image_YPot_30 = window.GetComponent<Image>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_ScreenSet/Frame/Button_30F/Image_YPot_30");
		window.Image_BPot_30 = window.GetComponent<Image>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_ScreenSet/Frame/Button_30F/Image_BPot_30");
		// Image_SoundSet is bound itself and also parents the BGM, Effect and Talk rows.
		window.Image_SoundSet = window.GetComponent<Image>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_SoundSet");
		window.Text_SoundSet = window.GetComponent<TMP_Text>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_SoundSet/Text_SoundSet");
		// The BGM, Effect and Talk rows share one layout: close and open buttons, a HaveVoice
		// slider whose handle carries the rate text, and a NoVoice slider, all under a parent
		// named after the row.
		window.Text_BGM = window.GetComponent<TMP_Text>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_SoundSet/BGM/Text_BGM");
		window.Button_Close_BGM = window.GetComponent<Button>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_SoundSet/BGM/Button_Close_BGM");
		window.Button_Open_BGM = window.GetComponent<Button>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_SoundSet/BGM/Button_Open_BGM");
		window.Slider_HaveVoice_BGM = window.GetComponent<Slider>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_SoundSet/BGM/Slider_HaveVoice_BGM");
		// The segment Handle Slide Area contains spaces that are part of the node name and must be
		// kept verbatim; the rate text is a child of the slider handle.
		window.Text_Rate_BGM = window.GetComponent<TMP_Text>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_SoundSet/BGM/Slider_HaveVoice_BGM/Handle Slide Area/Handle/Text_Rate_BGM");
		window.Slider_NoVoice_BGM = window.GetComponent<Slider>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_SoundSet/BGM/Slider_NoVoice_BGM");
		window.Text_Effect = window.GetComponent<TMP_Text>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_SoundSet/Effect/Text_Effect");
		window.Button_Close_Effect = window.GetComponent<Button>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_SoundSet/Effect/Button_Close_Effect");
		window.Button_Open_Effect = window.GetComponent<Button>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_SoundSet/Effect/Button_Open_Effect");
		window.Slider_HaveVoice_Effect = window.GetComponent<Slider>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_SoundSet/Effect/Slider_HaveVoice_Effect");
		window.Text_Rate_Effect = window.GetComponent<TMP_Text>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_SoundSet/Effect/Slider_HaveVoice_Effect/Handle Slide Area/Handle/Text_Rate_Effect");
		window.Slider_NoVoice_Effect = window.GetComponent<Slider>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_SoundSet/Effect/Slider_NoVoice_Effect");
		window.Text_Talk = window.GetComponent<TMP_Text>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_SoundSet/Talk/Text_Talk");
		window.Button_Close_Talk = window.GetComponent<Button>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_SoundSet/Talk/Button_Close_Talk");
		window.Button_Open_Talk = window.GetComponent<Button>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_SoundSet/Talk/Button_Open_Talk");
		window.Slider_HaveVoice_Talk = window.GetComponent<Slider>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_SoundSet/Talk/Slider_HaveVoice_Talk");
		window.Text_Rate_Talk = window.GetComponent<TMP_Text>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_SoundSet/Talk/Slider_HaveVoice_Talk/Handle Slide Area/Handle/Text_Rate_Talk");
		window.Slider_NoVoice_Talk = window.GetComponent<Slider>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_SoundSet/Talk/Slider_NoVoice_Talk");
		// Battle options from here on sit under Content/BattleSetting, each as an open and close
		// button pair inside a parent named for the option.
		window.Button_Open_Map = window.GetComponent<Button>("Image_SetBG/ScrollView_Set/Viewport/Content/BattleSetting/Map/Button_Open_Map");
		window.Button_Close_Map = window.GetComponent<Button>("Image_SetBG/ScrollView_Set/Viewport/Content/BattleSetting/Map/Button_Close_Map");
		window.Button_Open_CA = window.GetComponent<Button>("Image_SetBG/ScrollView_Set/Viewport/Content/BattleSetting/CameraAnima/Button_Open_CA");
		window.Button_Close_CA = window.GetComponent<Button>("Image_SetBG/ScrollView_Set/Viewport/Content/BattleSetting/CameraAnima/Button_Close_CA");
		window.Button_Open_ShowInvestigateByScoutJob = window.GetComponent<Button>("Image_SetBG/ScrollView_Set/Viewport/Content/BattleSetting/ShowInvestigateByScoutJob/Button_Open_ShowInvestigateByScoutJob");
		window.Button_Close_ShowInvestigateByScoutJob = window.GetComponent<Button>("Image_SetBG/ScrollView_Set/Viewport/Content/BattleSetting/ShowInvestigateByScoutJob/Button_Close_ShowInvestigateByScoutJob");
		window.Button_Open_ShowInvestigateByOtherJob = window.GetComponent<Button>("Image_SetBG/ScrollView_Set/Viewport/Content/BattleSetting/ShowInvestigateByOtherJob/Button_Open_ShowInvestigateByOtherJob");
		window.Button_Close_ShowInvestigateByOtherJob = window.GetComponent<Button>("Image_SetBG/ScrollView_Set/Viewport/Content/BattleSetting/ShowInvestigateByOtherJob/Button_Close_ShowInvestigateByOtherJob");
		// The damage-number pairs reuse the node names Button_Open_ShowInvestigateByOtherJob and
		// Button_Close_ShowInvestigateByOtherJob; only the parent, ShowDamageEnemy or
		// ShowDamageMyself, tells them apart from the investigate option and from each other.
		window.Button_Open_ShowDamageFontEnemy = window.GetComponent<Button>("Image_SetBG/ScrollView_Set/Viewport/Content/BattleSetting/ShowDamageEnemy/Button_Open_ShowInvestigateByOtherJob");
		window.Button_Close_ShowDamageFontEnemy = window.GetComponent<Button>("Image_SetBG/ScrollView_Set/Viewport/Content/BattleSetting/ShowDamageEnemy/Button_Close_ShowInvestigateByOtherJob");
		// For the self-damage pair the parent node is spelled ShowDamageMyself, while the field
		// names use MySelf.
		window.Button_Open_ShowDamageFontMySelf = window.GetComponent<Button>("Image_SetBG/ScrollView_Set/Viewport/Content/BattleSetting/ShowDamageMyself/Button_Open_ShowInvestigateByOtherJob");
		window.Button_Close_ShowDamageFontMySelf = window.GetComponent<Button>("Image_SetBG/ScrollView_Set/Viewport/Content/BattleSetting/ShowDamageMyself/Button_Close_ShowInvestigateByOtherJob");
		// The subtitle toggles sit under Image_ScreenSet, not BattleSetting, with the generic
		// child names Button_Open and Button_Close; only the toggle parent keeps the battle and
		// panel pairs apart.
		window.Button_Open_ShowBattleSubtitle = window.GetComponent<Button>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_ScreenSet/ShowBattleSubtitleToggle/Button_Open");
		window.Button_Close_ShowBattleSubtitle = window.GetComponent<Button>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_ScreenSet/ShowBattleSubtitleToggle/Button_Close");
		window.Button_Open_ShowPanelSubtitle = window.GetComponent<Button>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_ScreenSet/ShowPanelSubtitleToggle/Button_Open");
		window.Button_Close_ShowPanelSubtitle = window.GetComponent<Button>("Image_SetBG/ScrollView_Set/Viewport/Content/Image_ScreenSet/ShowPanelSubtitleToggle/Button_Close");
		// The field names add HpBar, but the nodes are just Button_Style_1 and Button_Style_2
		// under HpBarStyle.
		window.Button_HpBar_Style_1 = window.GetComponent<Button>("Image_SetBG/ScrollView_Set/Viewport/Content/BattleSetting/HpBarStyle/Button_Style_1");
		window.Button_HpBar_Style_2 = window.GetComponent<Button>("Image_SetBG/ScrollView_Set/Viewport/Content/BattleSetting/HpBarStyle/Button_Style_2");
		// The fields use the long name CameraFollowCharacterInFightSelectHeadIcon, while both the
		// parent and the button nodes are named after FollowCharacterBySelectIcon.
		window.Button_Open_CameraFollowCharacterInFightSelectHeadIcon = window.GetComponent<Button>("Image_SetBG/ScrollView_Set/Viewport/Content/BattleSetting/FollowCharacterBySelectIcon/Button_Open_FollowCharacterBySelectIcon");
		window.Button_Close_CameraFollowCharacterInFightSelectHeadIcon = window.GetComponent<Button>("Image_SetBG/ScrollView_Set/Viewport/Content/BattleSetting/FollowCharacterBySelectIcon/Button_Close_FollowCharacterBySelectIcon");
    }
}
