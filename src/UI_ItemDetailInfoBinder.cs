/*
 * Copies the item detail window's view components into its controller's fields, each found by its
 * node path. They come from two panels. ItemInfo holds the item's name, icon, texts, a quantity
 * row, a use button and a source button. ItemChoose holds its own name text and confirm button.
 * Only the background image sits at the root.
 */
using RenterelSDK;
using TMPro;
using UnityEngine.UI;

/// <summary>Fills the UI_ItemDetailInfoController fields from its view.</summary>
public class UI_ItemDetailInfoBinder
{
	public static void GetComponents(UI_ItemDetailInfoController window)
	{
		window.Image_BG = window.GetComponent<Image>("Image_BG");
		window.Text_Name1 = window.GetComponent<TMP_Text>("ItemInfo/ImageBG/Image_Name/Text_Name1");
		window.Image_Item = window.GetComponent<Image>("ItemInfo/ImageBG/Image_Item");
		// The have, number and description texts are children of the item image node.
		window.Text_Have = window.GetComponent<TMP_Text>("ItemInfo/ImageBG/Image_Item/Text_Have");
		window.Text_InfoNum = window.GetComponent<TMP_Text>("ItemInfo/ImageBG/Image_Item/Text_InfoNum");
		window.Text_Describe = window.GetComponent<TMP_Text>("ItemInfo/ImageBG/Image_Item/Text_Describe");
		window.Image_UseBG = window.GetComponent<Image>("ItemInfo/ImageBG/Image_UseBG");
		// Quantity row under Image_UseBG: min, minus, plus and max buttons and the count text; the
		// min and max buttons carry label children.
		window.Button_Min = window.GetComponent<Button>("ItemInfo/ImageBG/Image_UseBG/Button_Min");
		window.Text_Min = window.GetComponent<TMP_Text>("ItemInfo/ImageBG/Image_UseBG/Button_Min/Text_Min");
		window.Button_Minus = window.GetComponent<Button>("ItemInfo/ImageBG/Image_UseBG/Button_Minus");
		window.Button_Plus = window.GetComponent<Button>("ItemInfo/ImageBG/Image_UseBG/Button_Plus");
		window.Button_Max = window.GetComponent<Button>("ItemInfo/ImageBG/Image_UseBG/Button_Max");
		window.Text_Max = window.GetComponent<TMP_Text>("ItemInfo/ImageBG/Image_UseBG/Button_Max/Text_Max");
		window.Text_UseNum = window.GetComponent<TMP_Text>("ItemInfo/ImageBG/Image_UseBG/Text_UseNum");
		window.Button_UseConfirm = window.GetComponent<Button>("ItemInfo/ImageBG/Button_UseConfirm");
		window.Text_Use = window.GetComponent<TMP_Text>("ItemInfo/ImageBG/Button_UseConfirm/Text_Use");
		window.Button_From = window.GetComponent<Button>("ItemInfo/ImageBG/Button_From");
		window.Text_From1 = window.GetComponent<TMP_Text>("ItemInfo/ImageBG/Button_From/Text_From1");
		window.Image_Open = window.GetComponent<Image>("ItemInfo/ImageBG/Button_From/Image_Open");
		window.Text_From2 = window.GetComponent<TMP_Text>("ItemInfo/ImageBG/Button_From/Image_Open/Text_From2");
		// Only the first entry of the source list's content, Button_0, is bound here, together
		// with its two texts; the list itself gets no field.
		window.Button_0 = window.GetComponent<Button>("ItemInfo/ImageBG/Button_From/Image_Open/RenterelScrollView/Viewport/Content/Button_0");
		window.Text_LevelInfo1 = window.GetComponent<TMP_Text>("ItemInfo/ImageBG/Button_From/Image_Open/RenterelScrollView/Viewport/Content/Button_0/Text_LevelInfo1");
		window.Text_GoTo1 = window.GetComponent<TMP_Text>("ItemInfo/ImageBG/Button_From/Image_Open/RenterelScrollView/Viewport/Content/Button_0/Text_GoTo1");
		// From here on the paths belong to the ItemChoose panel; Text_Name2 is its name text and
		// is separate from ItemInfo's Text_Name1.
		window.Text_Name2 = window.GetComponent<TMP_Text>("ItemChoose/ImageBG/Text_Name2");
		window.Button_ChooseConfirm = window.GetComponent<Button>("ItemChoose/ImageBG/Button_ChooseConfirm");
		window.Text_Choose = window.GetComponent<TMP_Text>("ItemChoose/ImageBG/Button_ChooseConfirm/Text_Choose");
	}
}
