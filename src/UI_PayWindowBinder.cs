/*
 * Binds the payment window's fields through the window's GetComponent<T> lookup, one call per
 * field with a component type and a slash-separated path. Apart from the black bars, all paths
 * start under Image_Bg. That subtree holds a back button, title, price and goods-name texts, three
 * payment rows, a debugger row and a pay button.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Generate by Tools. Don't Edit!
/// </summary>
public class UI_PayWindowBinder
{
	public static void GetComponents(UI_PayWindowController window)
	{
		window.Button_Back = window.GetComponent<Button>("Image_Bg/Button_Back");
		window.Text_Title = window.GetComponent<TMP_Text>("Image_Bg/Text_Title");
		window.Text_Price = window.GetComponent<TMP_Text>("Image_Bg/Text_Price");
		window.Text_GoodsName = window.GetComponent<TMP_Text>("Image_Bg/Text_GoodsName");
		// Image_ShortLine is taken from the UI_PaymentMethod child inside the Payment scroll
		// view's Content, while the three rows below are looked up directly under Image_Bg.
		window.Image_ShortLine = window.GetComponent<Image>("Image_Bg/Payment/ScrollView/Viewport/Content/UI_PaymentMethod/Image_ShortLine");
		// Each payment row follows one pattern: icon, name text, a suggest image with its own
		// text, and a select Toggle. The HuaBei row's path segment is UI_HuaBei, while its fields
		// end in Huabei.
		window.Image_Icon_Alipay = window.GetComponent<Image>("Image_Bg/UI_Alipay/Image_Icon_Alipay");
		window.Text_Name_Alipay = window.GetComponent<TMP_Text>("Image_Bg/UI_Alipay/Text_Name_Alipay");
		window.Image_Suggest_Alipay = window.GetComponent<Image>("Image_Bg/UI_Alipay/Image_Suggest_Alipay");
		window.Text_Suggest_Alipay = window.GetComponent<TMP_Text>("Image_Bg/UI_Alipay/Image_Suggest_Alipay/Text_Suggest_Alipay");
		window.Toggle_Select_Alipay = window.GetComponent<Toggle>("Image_Bg/UI_Alipay/Toggle_Select_Alipay");
		window.Image_Icon_Wechat = window.GetComponent<Image>("Image_Bg/UI_Wechat/Image_Icon_Wechat");
		window.Text_Name_Wechat = window.GetComponent<TMP_Text>("Image_Bg/UI_Wechat/Text_Name_Wechat");
		window.Image_Suggest_Wechat = window.GetComponent<Image>("Image_Bg/UI_Wechat/Image_Suggest_Wechat");
		window.Text_Suggest_Wechat = window.GetComponent<TMP_Text>("Image_Bg/UI_Wechat/Image_Suggest_Wechat/Text_Suggest_Wechat");
		window.Toggle_Select_Wechat = window.GetComponent<Toggle>("Image_Bg/UI_Wechat/Toggle_Select_Wechat");
		window.Image_Icon_Huabei = window.GetComponent<Image>("Image_Bg/UI_HuaBei/Image_Icon_Huabei");
		window.Text_Name_Huabei = window.GetComponent<TMP_Text>("Image_Bg/UI_HuaBei/Text_Name_Huabei");
		window.Image_Suggest_Huabei = window.GetComponent<Image>("Image_Bg/UI_HuaBei/Image_Suggest_Huabei");
		window.Text_Suggest_Huabei = window.GetComponent<TMP_Text>("Image_Bg/UI_HuaBei/Image_Suggest_Huabei/Text_Suggest_Huabei");
		window.Toggle_Select_Huabei = window.GetComponent<Toggle>("Image_Bg/UI_HuaBei/Toggle_Select_Huabei");
		window.Image_LongLine1 = window.GetComponent<Image>("Image_Bg/Image_LongLine1");
		window.Button_Pay = window.GetComponent<Button>("Image_Bg/Button_Pay");
		window.Image_TopBlackBar = window.GetComponent<Image>("Image_TopBlackBar");
		window.Image_BottomBlackBar = window.GetComponent<Image>("Image_BottomBlackBar");
		// The debugger toggle is bound last, after the black bars; its path uses a lowercase
		// UI_debugger/Toggle_Select_debugger, while the field is Toggle_Select_Debugger.
		window.Toggle_Select_Debugger = window.GetComponent<Toggle>("Image_Bg/UI_debugger/Toggle_Select_debugger");
	}
}
