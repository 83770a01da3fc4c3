// 自动生成 UI组件绑定
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UI_PVPSettlementBinder
{
    /// <summary>
    /// Looks up fourteen components by slash-separated path and stores each in the controller field
    /// of the same name; renaming a node in the layout needs the matching path string changed here.
    /// </summary>
    public static void GetComponents(UI_PVPSettlementController window)
    {
        window.Image_BottomDark = window.GetComponent<Image>("Image_BottomDark");
		window.RawImage_Characters = window.GetComponent<RawImage>("RawImage_Characters");
		window.Image_BG = window.GetComponent<Image>("Image_BG");
		window.Text_Settlement = window.GetComponent<TMP_Text>("Image_BG/Text_Settlement");
		// Image_BlueBar is a child of the text node Text_Settlement, so its path runs through that
		// text.
		window.Image_BlueBar = window.GetComponent<Image>("Image_BG/Text_Settlement/Image_BlueBar");
		window.Text_Score = window.GetComponent<TMP_Text>("Image_BG/Text_Score");
		window.Text_ScoreCurrent = window.GetComponent<TMP_Text>("Image_BG/Text_Score/Text_ScoreCurrent");
		window.Text_ScoreChange = window.GetComponent<TMP_Text>("Image_BG/Text_Score/Text_ScoreChange");
		window.Text_Rank = window.GetComponent<TMP_Text>("Image_BG/Text_Rank");
		window.Text_RankCurrent = window.GetComponent<TMP_Text>("Image_BG/Text_Rank/Text_RankCurrent");
		window.Text_RankChange = window.GetComponent<TMP_Text>("Image_BG/Text_Rank/Text_RankChange");
		window.Text_Rewards = window.GetComponent<TMP_Text>("Image_BG/Text_Rewards");
		// HeroLevelUp is a parent node with no field of its own; only its child shadow image is
		// bound.
		window.Image_DownShadow = window.GetComponent<Image>("Image_BG/HeroLevelUp/Image_DownShadow");
		// Button_Close sits at the root, not under Image_BG like the score, rank and reward texts.
		window.Button_Close = window.GetComponent<Button>("Button_Close");
    }
}
