/*
 * Assigns the gift code window's two fields by looking each one up by path in the window's
 * hierarchy.
 */
using RenterelSDK;
using TMPro;
using UnityEngine.UI;

/// <summary>Fills the UIGiftCodeController fields from its view.</summary>
public class UIGiftCodeBinder
{
	public static void GetComponents(UIGiftCodeController window)
	{
		// The input sits under bg, but the title text is looked up at the window root.
		window.InputField_LogIn = window.GetComponent<TMP_InputField>("bg/InputField_LogIn");
		window.Text_DuiHuanMaitle = window.GetComponent<TMP_Text>("Text_DuiHuanMaitle");
	}
}
