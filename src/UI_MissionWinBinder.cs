/*
 * Binds the win screen's background, scene view, win banner with its text, and close button.
 * RawImage_Scene is fetched as a RawImage rather than an Image, so the node must carry that
 * component type.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Generate by Tools. Don't Edit!
/// </summary>
public class UI_MissionWinBinder
{
	public static void GetComponents(UI_MissionWinController window)
	{
		window.Image_Bg = window.GetComponent<Image>("Image_Bg");
		window.RawImage_Scene = window.GetComponent<RawImage>("RawImage_Scene");
		window.Image_WinBG = window.GetComponent<Image>("Image_WinBG");
		window.Text_Win = window.GetComponent<TMP_Text>("Image_WinBG/Text_Win");
		window.Button_Close = window.GetComponent<Button>("Button_Close");
	}
}
