// 自动生成 UI组件绑定
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using PhxhSDK;

public class UI_ShopBinder
{
    /// <summary>
    /// Binds the back and home navigation, the top tab scroll view with one tab item's parts, and
    /// the premium shop button.
    /// </summary>
    public static void GetComponents(UI_ShopController window)
    {
        window.Button_back = window.GetComponent<Button>("Button_Back/Pivot/Button_back");
		window.Text_Back = window.GetComponent<TMP_Text>("Button_Back/Pivot/Button_back/Text_Back");
		window.Button_Home = window.GetComponent<Button>("Button_Back/Pivot/Button_Home");
		// The scroll view is fetched as RecycleView, the type from the imported PhxhSDK namespace,
		// not as a Unity ScrollRect.
		window.ScrollView_TopToggle = window.GetComponent<RecycleView>("ShopNode/ScrollView_TopToggle");
		// These six paths go through Content/Item, so they bind the components of the node named
		// Item; normal-state parts sit under Button_Normal, active-state parts under Active.
		window.Button_Normal = window.GetComponent<Button>("ShopNode/ScrollView_TopToggle/Viewport/Content/Item/Button_Normal");
		window.Image_NormalIcon = window.GetComponent<Image>("ShopNode/ScrollView_TopToggle/Viewport/Content/Item/Button_Normal/Image_NormalIcon");
		window.Text_NormalTitle = window.GetComponent<TMP_Text>("ShopNode/ScrollView_TopToggle/Viewport/Content/Item/Button_Normal/Text_NormalTitle");
		window.Image_ActiveBg = window.GetComponent<Image>("ShopNode/ScrollView_TopToggle/Viewport/Content/Item/Active/Image_ActiveBg");
		window.Image_ActiveIcon = window.GetComponent<Image>("ShopNode/ScrollView_TopToggle/Viewport/Content/Item/Active/Image_ActiveIcon");
		window.Text_ActiveTitle = window.GetComponent<TMP_Text>("ShopNode/ScrollView_TopToggle/Viewport/Content/Item/Active/Text_ActiveTitle");
		// Button_PremiumShop lives under Main/Left, outside ShopNode.
		window.Button_PremiumShop = window.GetComponent<Button>("Main/Left/Button_PremiumShop");
    }
}
