/*
 * Binds the mission panel's widgets to its controller, each through the window's GetComponent<T>
 * lookup with a component type and a slash-separated path. Most paths run under
 * UI_LiuHaiRight/Image_MissionBG, which holds four tab toggles with their labels, a no-mission
 * image and text, the bottom claim-all buttons and the left-side progress and description texts.
 * The back and home buttons sit under a separate Button_Back/Pivot root.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Generate by Tools. Don't Edit!
/// </summary>
public class UI_MissionPannelBinder
{
	public static void GetComponents(UI_MissionPannelController window)
	{
		window.Image_MissionBG = window.GetComponent<Image>("UI_LiuHaiRight/Image_MissionBG");
		window.Image_TopBtnBG = window.GetComponent<Image>("UI_LiuHaiRight/Image_MissionBG/Image_TopBtnBG");
		// Tabs 0 to 3 follow one pattern: the Toggle sits on Toggle_TabN and its label on
		// Toggle_TabN/Background/Text_TabN.
		window.Toggle_Tab0 = window.GetComponent<Toggle>("UI_LiuHaiRight/Image_MissionBG/Image_TopBtnBG/Toggle_Tab0");
		window.Text_Tab0 = window.GetComponent<TMP_Text>("UI_LiuHaiRight/Image_MissionBG/Image_TopBtnBG/Toggle_Tab0/Background/Text_Tab0");
		window.Toggle_Tab1 = window.GetComponent<Toggle>("UI_LiuHaiRight/Image_MissionBG/Image_TopBtnBG/Toggle_Tab1");
		window.Text_Tab1 = window.GetComponent<TMP_Text>("UI_LiuHaiRight/Image_MissionBG/Image_TopBtnBG/Toggle_Tab1/Background/Text_Tab1");
		window.Toggle_Tab2 = window.GetComponent<Toggle>("UI_LiuHaiRight/Image_MissionBG/Image_TopBtnBG/Toggle_Tab2");
		window.Text_Tab2 = window.GetComponent<TMP_Text>("UI_LiuHaiRight/Image_MissionBG/Image_TopBtnBG/Toggle_Tab2/Background/Text_Tab2");
		window.Toggle_Tab3 = window.GetComponent<Toggle>("UI_LiuHaiRight/Image_MissionBG/Image_TopBtnBG/Toggle_Tab3");
		window.Text_Tab3 = window.GetComponent<TMP_Text>("UI_LiuHaiRight/Image_MissionBG/Image_TopBtnBG/Toggle_Tab3/Background/Text_Tab3");
		// The field is named Image_NotMission but the node in the path is Image_NoMission, so a
		// rename in the hierarchy must follow the path string, not the field name.
		window.Image_NotMission = window.GetComponent<Image>("UI_LiuHaiRight/Image_MissionBG/Image_TopBtnBG/Image_NoMission");
		window.Text_NotMission = window.GetComponent<TMP_Text>("UI_LiuHaiRight/Image_MissionBG/Image_TopBtnBG/Image_NoMission/Text_NotMission");
		window.Button_GetAll = window.GetComponent<Button>("UI_LiuHaiRight/Image_MissionBG/DownBtn/Button_GetAll");
		window.Text_GetAll = window.GetComponent<TMP_Text>("UI_LiuHaiRight/Image_MissionBG/DownBtn/Button_GetAll/Text_GetAll");
		// Button_GetAll and Button_GetAllGray are two separate nodes under DownBtn, each bound
		// with its own label.
		window.Button_GetAllGray = window.GetComponent<Button>("UI_LiuHaiRight/Image_MissionBG/DownBtn/Button_GetAllGray");
		window.Text_GetAllGray = window.GetComponent<TMP_Text>("UI_LiuHaiRight/Image_MissionBG/DownBtn/Button_GetAllGray/Text_GetAllGray");
		window.Image_Left = window.GetComponent<Image>("UI_LiuHaiRight/Image_MissionBG/DownBtn/Image_Left");
		// The path ends in Button_back with a lowercase b while the field is Button_Back; the
		// lookup string is what has to match the node.
		window.Button_Back = window.GetComponent<Button>("Button_Back/Pivot/Button_back");
		window.Text_Back = window.GetComponent<TMP_Text>("Button_Back/Pivot/Button_back/Text_Back");
		window.Button_Home = window.GetComponent<Button>("Button_Back/Pivot/Button_Home");
		window.Text_Progress = window.GetComponent<TMP_Text>("UI_LiuHaiRight/Image_MissionBG/Left/Text_Progress");
		window.Text_Desc = window.GetComponent<TMP_Text>("UI_LiuHaiRight/Image_MissionBG/Left/Text_Desc");
	}
}
