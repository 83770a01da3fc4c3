/*
 * Copies the gift item window's view components into its controller's fields, each found by its
 * node path. Under MainNode are two layouts, NormalNode and SpecialNode, each with its own close
 * button, name, icon, count text, usage text, item list and use button. The special layout adds a
 * gain description and a quantity row. The two black bars sit at the window's root.
 */
using RenterelSDK;
using TMPro;
using UnityEngine.UI;

/// <summary>Fills the UI_GiftItemController fields from its view.</summary>
public class UI_GiftItemBinder
{
	public static void GetComponents(UI_GiftItemController window)
	{
		// Normal layout: the close button is under its top bar, the name and icon are under
		// ImageIcon, and the rest is under content, with Text_Num_Normal inside NumBg.
		window.Button_Close_Normal = window.GetComponent<Button>("MainNode/NormalNode/ImageBgBar/Button_Close_Normal");
		window.Text_ItemName_Normal = window.GetComponent<TMP_Text>("MainNode/NormalNode/ImageIcon/Text_ItemName_Normal");
		window.Image_ItemIcon_Normal = window.GetComponent<Image>("MainNode/NormalNode/ImageIcon/Image_ItemIcon_Normal");
		window.Text_Num_HaveNormal = window.GetComponent<TMP_Text>("MainNode/NormalNode/content/Text_Num_HaveNormal");
		window.Text_Num_Normal = window.GetComponent<TMP_Text>("MainNode/NormalNode/content/NumBg/Text_Num_Normal");
		window.Text_UsingIntroduce_Normal = window.GetComponent<TMP_Text>("MainNode/NormalNode/content/Text_UsingIntroduce_Normal");
		window.ScrollView_ItemList_normal = window.GetComponent<RecycleView>("MainNode/NormalNode/content/ScrollView_ItemList_normal");
		window.Button_Use_Normal = window.GetComponent<Button>("MainNode/NormalNode/content/Button_Use_Normal");
		// Special layout: the same close, name and icon nodes, but its texts and list sit under
		// ImageMiddleBg.
		window.Button_Close_Special = window.GetComponent<Button>("MainNode/SpecialNode/ImageBgBar/Button_Close_Special");
		window.Text_ItemName_Special = window.GetComponent<TMP_Text>("MainNode/SpecialNode/ImageIcon/Text_ItemName_Special");
		window.Image_ItemIcon_Special = window.GetComponent<Image>("MainNode/SpecialNode/ImageIcon/Image_ItemIcon_Special");
		window.Text_Num_Special = window.GetComponent<TMP_Text>("MainNode/SpecialNode/ImageMiddleBg/Text_Num_Special");
		window.Text_UsingIntroduce_Special = window.GetComponent<TMP_Text>("MainNode/SpecialNode/ImageMiddleBg/Text_UsingIntroduce_Special");
		window.ScrollView_ItemList_special = window.GetComponent<RecycleView>("MainNode/SpecialNode/ImageMiddleBg/ScrollView_ItemList_special");
		window.Text_GainDescript = window.GetComponent<TMP_Text>("MainNode/SpecialNode/ImageMiddleBg/Text_GainDescript");
		// Quantity row under NumNode: decrease and add buttons, the count text, and zero and max
		// buttons whose labels are child nodes of those buttons.
		window.Button_Decrease = window.GetComponent<Button>("MainNode/SpecialNode/ImageMiddleBg/NumNode/Button_Decrease");
		window.Button_Add = window.GetComponent<Button>("MainNode/SpecialNode/ImageMiddleBg/NumNode/Button_Add");
		window.Text_UseNum = window.GetComponent<TMP_Text>("MainNode/SpecialNode/ImageMiddleBg/NumNode/Text_UseNum");
		window.Button_Zero = window.GetComponent<Button>("MainNode/SpecialNode/ImageMiddleBg/NumNode/Button_Zero");
		window.Text_Zero = window.GetComponent<TMP_Text>("MainNode/SpecialNode/ImageMiddleBg/NumNode/Button_Zero/Text_Zero");
		window.Button_Max = window.GetComponent<Button>("MainNode/SpecialNode/ImageMiddleBg/NumNode/Button_Max");
		window.Text_Max = window.GetComponent<TMP_Text>("MainNode/SpecialNode/ImageMiddleBg/NumNode/Button_Max/Text_Max");
		// Unlike the other special nodes, the use button hangs directly under SpecialNode.
		window.Button_Use_Special = window.GetComponent<Button>("MainNode/SpecialNode/Button_Use_Special");
		window.Image_TopBlackBar = window.GetComponent<Image>("Image_TopBlackBar");
		window.Image_BottomBlackBar = window.GetComponent<Image>("Image_BottomBlackBar");
	}
}
