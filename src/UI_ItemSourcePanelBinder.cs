/*
 * Copies the item source window's view components into its controller's fields, each found by its
 * node path. They are the close button, the item's name, icon, type, number and description, and
 * the source RecycleView with its title text, all under Image_Bg.
 */
using RenterelSDK;
using TMPro;
using UnityEngine.UI;

/// <summary>Fills the UI_ItemSourcePanelController fields from its view.</summary>
public class UI_ItemSourcePanelBinder
{
	public static void GetComponents(UI_ItemSourcePanelController window)
	{
		window.Button_Close = window.GetComponent<Button>("Image_Bg/Button_Close");
		window.Text_ItemName = window.GetComponent<TMP_Text>("Image_Bg/Text_ItemName");
		window.Image_ItemIcon = window.GetComponent<Image>("Image_Bg/Image_ItemIcon");
		window.Text_ItemType = window.GetComponent<TMP_Text>("Image_Bg/Text_ItemType");
		window.Text_ItemNum = window.GetComponent<TMP_Text>("Image_Bg/Text_ItemNum");
		window.Text_ItemDesc = window.GetComponent<TMP_Text>("Image_Bg/Text_ItemDesc");
		window.ScrollView_Source = window.GetComponent<RecycleView>("Image_Bg/ScrollView_Source");
		window.Text_Source = window.GetComponent<TMP_Text>("Image_Bg/Text_Source");
		// The two black bars sit at the root, outside Image_Bg.
		window.Image_TopBlackBar = window.GetComponent<Image>("Image_TopBlackBar");
		window.Image_BottomBlackBar = window.GetComponent<Image>("Image_BottomBlackBar");
	}
}
