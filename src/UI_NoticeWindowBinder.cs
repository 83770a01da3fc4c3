/*
 * Binds the notice window's background image and, beneath it, the title text, info text and
 * confirm button to the controller's fields by path.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Generate by Tools. Don't Edit!
/// </summary>
public class UI_NoticeWindowBinder
{
	public static void GetComponents(UI_NoticeWindowController window)
	{
		window.Image_Bg = window.GetComponent<Image>("Image_Bg");
		window.Text_Title = window.GetComponent<TMP_Text>("Image_Bg/Text_Title");
		window.Text_Info = window.GetComponent<TMP_Text>("Image_Bg/Text_Info");
		window.Button_Confirm = window.GetComponent<Button>("Image_Bg/Button_Confirm");
	}
}
