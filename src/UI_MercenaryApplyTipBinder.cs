/*
 * Binds the tip's close, cancel and confirm buttons, its content text and the two black bars to
 * the controller through the window's path-based GetComponent<T> lookup.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Generate by Tools. Don't Edit!
/// </summary>
public class UI_MercenaryApplyTipBinder
{
	public static void GetComponents(UI_MercenaryApplyTipController window)
	{
		window.Button_Close = window.GetComponent<Button>("MainNode/ImageTopBar/Button_Close");
		window.Button_Cancel = window.GetComponent<Button>("MainNode/Button_Cancel");
		window.Button_Confirm = window.GetComponent<Button>("MainNode/Button_Confirm");
		window.Text_Content = window.GetComponent<TMP_Text>("MainNode/Text_Content");
		window.Image_TopBlackBar = window.GetComponent<Image>("Image_TopBlackBar");
		window.Image_BottomBlackBar = window.GetComponent<Image>("Image_BottomBlackBar");
	}
}
