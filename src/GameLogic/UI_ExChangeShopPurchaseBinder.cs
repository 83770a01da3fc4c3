/*
 * Fills the exchange shop purchase controller's fields with components found by path under the
 * window. The item icon and price come from MainNode/Left, the descriptions and quantity bar from
 * MainNode/Right, and the two black bars from the window root, outside MainNode.
 */
using UnityEngine;
namespace GameLogic
{
	public class UI_ExChangeShopPurchaseBinder
	{		
		public static void GetComponents(UI_ExChangeShopPurchaseController window)
		{
			window.Image_ItemIcon = window.GetComponent<UnityEngine.UI.Image>("MainNode/Left/ImageItemBg/Image_ItemIcon");
			window.Text_ItemPrice = window.GetComponent<TMPro.TMP_Text>("MainNode/Left/ImageItemBg/Text_ItemPrice");
			window.Text_TopDesc = window.GetComponent<TMPro.TMP_Text>("MainNode/Right/Text_TopDesc");
			window.Text_ItemDesc = window.GetComponent<TMPro.TMP_Text>("MainNode/Right/Text_ItemDesc");
			window.Image_BtnBar = window.GetComponent<UnityEngine.UI.Image>("MainNode/Right/Image_BtnBar");
			window.Text_BuyCount = window.GetComponent<TMPro.TMP_Text>("MainNode/Right/Image_BtnBar/Text_BuyCount");
			window.Text_Num = window.GetComponent<TMPro.TMP_Text>("MainNode/Right/Image_BtnBar/Text_Num");
			// Text_NumInputField is looked up as a TMP_InputField, not a TMP_Text, so it is an
			// editable field despite the Text_ prefix.
			window.Text_NumInputField = window.GetComponent<TMPro.TMP_InputField>("MainNode/Right/Image_BtnBar/Text_NumInputField");
			// The four quantity buttons, Min, Minus, Max and Plus, all sit directly on
			// Image_BtnBar beside the count, number and holding texts.
			window.Button_Min = window.GetComponent<UnityEngine.UI.Button>("MainNode/Right/Image_BtnBar/Button_Min");
			window.Button_Minus = window.GetComponent<UnityEngine.UI.Button>("MainNode/Right/Image_BtnBar/Button_Minus");
			window.Button_Max = window.GetComponent<UnityEngine.UI.Button>("MainNode/Right/Image_BtnBar/Button_Max");
			window.Button_Plus = window.GetComponent<UnityEngine.UI.Button>("MainNode/Right/Image_BtnBar/Button_Plus");
			window.Text_HoldingNum = window.GetComponent<TMPro.TMP_Text>("MainNode/Right/Image_BtnBar/Text_HoldingNum");
			window.Button_Purchase = window.GetComponent<UnityEngine.UI.Button>("MainNode/Right/Button_Purchase");
			window.Text_Buy = window.GetComponent<TMPro.TMP_Text>("MainNode/Right/Button_Purchase/Text_Buy");
			window.Text_PriceDesc = window.GetComponent<TMPro.TMP_Text>("MainNode/Right/Button_Purchase/ImageBg/Text_PriceDesc");
			window.Text_Price = window.GetComponent<TMPro.TMP_Text>("MainNode/Right/Button_Purchase/ImageBg/Price/Text_Price");
			// Image_Price is a child of Text_Price, two levels under the purchase button's
			// ImageBg.
			window.Image_Price = window.GetComponent<UnityEngine.UI.Image>("MainNode/Right/Button_Purchase/ImageBg/Price/Text_Price/Image_Price");
			window.Image_TopBlackBar = window.GetComponent<UnityEngine.UI.Image>("Image_TopBlackBar");
			window.Image_BottomBlackBar = window.GetComponent<UnityEngine.UI.Image>("Image_BottomBlackBar");
		}
				
	}
}
