/*
 * Fills the controller's UI fields for a two-section dialog, looking up each one with the window's
 * GetComponent<T> call from a component type and a slash-separated hierarchy path. One section
 * holds the MercenaryLogin nodes: a single price input plus its own cancel and confirm buttons.
 * The other holds the RewardPost nodes: price, count and level inputs plus its own cancel and post
 * buttons.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Generate by Tools. Don't Edit!
/// </summary>
public class UI_MercenaryApplyBinder
{
	public static void GetComponents(UI_MercenaryApplyController window)
	{
		window.Image_TopBar = window.GetComponent<Image>("MercenaryApply/MainNode/Image_TopBar");
		window.Image_Bg = window.GetComponent<Image>("MercenaryApply/MainNode/Image_Bg");
		window.Button_Close = window.GetComponent<Button>("MercenaryApply/MainNode/Button_Close");
		// The login section's fields carry no suffix, while most matching reward-post fields below
		// end in Post (InputField_PricePost, Button_CancelPost), so each pair reads from a
		// different subtree.
		window.Text_MercenaryLogin = window.GetComponent<TMP_Text>("MercenaryApply/MainNode/MercenaryLogin/Text_MercenaryLogin");
		window.Text_DescriptionMercenary = window.GetComponent<TMP_Text>("MercenaryApply/MainNode/MercenaryLogin/Text_DescriptionMercenary");
		window.Image_Coin = window.GetComponent<Image>("MercenaryApply/MainNode/MercenaryLogin/TextPrice/Image_Coin");
		window.InputField_Price = window.GetComponent<TMP_InputField>("MercenaryApply/MainNode/MercenaryLogin/TextPrice/InputField_Price");
		window.Button_Cancel = window.GetComponent<Button>("MercenaryApply/MainNode/MercenaryLogin/Button_Cancel");
		window.Button_Confirm = window.GetComponent<Button>("MercenaryApply/MainNode/MercenaryLogin/Button_Confirm");
		window.Text_RewardPost = window.GetComponent<TMP_Text>("MercenaryApply/MainNode/RewardPost/Text_RewardPost");
		window.Text_DescriptionLegion = window.GetComponent<TMP_Text>("MercenaryApply/MainNode/RewardPost/Text_DescriptionLegion");
		window.Image_CoinPost = window.GetComponent<Image>("MercenaryApply/MainNode/RewardPost/TextPrice/Image_CoinPost");
		window.InputField_PricePost = window.GetComponent<TMP_InputField>("MercenaryApply/MainNode/RewardPost/TextPrice/InputField_PricePost");
		window.Text_CoinNum = window.GetComponent<TMP_Text>("MercenaryApply/MainNode/RewardPost/TextPrice/Text_CoinNum");
		window.InputField_Count = window.GetComponent<TMP_InputField>("MercenaryApply/MainNode/RewardPost/TextNumber/InputField_Count");
		window.InputField_Level = window.GetComponent<TMP_InputField>("MercenaryApply/MainNode/RewardPost/TextNumber/InputField_Level");
		window.Text_Desc = window.GetComponent<TMP_Text>("MercenaryApply/MainNode/RewardPost/TextNumber/Text_Desc");
		window.Button_CancelPost = window.GetComponent<Button>("MercenaryApply/MainNode/RewardPost/Button_CancelPost");
		window.Button_Post = window.GetComponent<Button>("MercenaryApply/MainNode/RewardPost/Button_Post");
		// The two black bars use paths without the MercenaryApply/MainNode prefix, so they are
		// looked up at a different level of the hierarchy than every other field here.
		window.Image_TopBlackBar = window.GetComponent<Image>("Image_TopBlackBar");
		window.Image_BottomBlackBar = window.GetComponent<Image>("Image_BottomBlackBar");
	}
}
