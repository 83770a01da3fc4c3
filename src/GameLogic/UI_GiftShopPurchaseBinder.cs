/*
 * Fills the gift shop purchase controller's fields by path lookup. The item art and time sit under
 * MainNode/Left/ImageItemBg, and the contents list and purchase button sit under MainNode/Right.
 * The name strip, the TopImg header and the black bars sit outside MainNode.
 */
using UnityEngine;
namespace GameLogic
{
	public class UI_GiftShopPurchaseBinder
	{		
		public static void GetComponents(UI_GiftShopPurchaseController window)
		{
			window.Image_ItemNameBg = window.GetComponent<UnityEngine.UI.Image>("Image_ItemNameBg");
			window.Text_ItemName1 = window.GetComponent<TMPro.TMP_Text>("Image_ItemNameBg/Text_ItemName1");
			// The field ImageItemBg reads the Image_quality node inside ImageItemBg, not the
			// ImageItemBg node itself.
			window.ImageItemBg = window.GetComponent<UnityEngine.UI.Image>("MainNode/Left/ImageItemBg/Image_quality");
			window.Image_ItemIcon = window.GetComponent<UnityEngine.UI.Image>("MainNode/Left/ImageItemBg/Image_ItemIcon");
			window.ImageTimeBg = window.GetComponent<UnityEngine.UI.Image>("MainNode/Left/ImageItemBg/ImageTimeBg");
			window.Text_Time = window.GetComponent<TMPro.TMP_Text>("MainNode/Left/ImageItemBg/ImageTimeBg/Text_Time");
			// Text_ItemName is under MainNode, while Text_ItemName1 belongs to the separate
			// Image_ItemNameBg strip at the root.
			window.Text_ItemName = window.GetComponent<TMPro.TMP_Text>("MainNode/Text_ItemName");
			window.ScrollView_ItemList = window.GetComponent<PhxhSDK.RecycleView>("MainNode/Right/ScrollView_ItemList");
			window.Button_Purchase = window.GetComponent<UnityEngine.UI.Button>("MainNode/Right/Button_Purchase");
			// The purchase button's texts and price image are nested under its NormalBuy child,
			// not directly under the button.
			window.Text_Buy = window.GetComponent<TMPro.TMP_Text>("MainNode/Right/Button_Purchase/NormalBuy/Text_Buy");
			window.Text_PriceDesc = window.GetComponent<TMPro.TMP_Text>("MainNode/Right/Button_Purchase/NormalBuy/ImageBg/Text_PriceDesc");
			window.Text_Price = window.GetComponent<TMPro.TMP_Text>("MainNode/Right/Button_Purchase/NormalBuy/ImageBg/Text_Price");
			window.Image_Price = window.GetComponent<UnityEngine.UI.Image>("MainNode/Right/Button_Purchase/NormalBuy/ImageBg/Text_Price/Image_Price");
			window.Image_TopBlackBar = window.GetComponent<UnityEngine.UI.Image>("Image_TopBlackBar");
			window.Image_BottomBlackBar = window.GetComponent<UnityEngine.UI.Image>("Image_BottomBlackBar");
			window.TopImg = window.GetComponent<UnityEngine.UI.Image>("BgRoot/TopImg");
			window.Text_ChooseItem = window.GetComponent<TMPro.TMP_Text>("BgRoot/TopImg/Text_ChooseItem");
		}
				
	}
}
