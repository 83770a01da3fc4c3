/*
 * Fills the legion application panel controller's fields by path. Every node except the two black
 * bars at the root is under LegionInfo/MainNode. The header texts, the close button and the name,
 * level and online labels come first. Then comes a member list whose row parts are bound from one
 * template item.
 */
using UnityEngine;
namespace GameLogic
{
	public class UI_LegionApplyPanelBinder
	{		
		public static void GetComponents(UI_LegionApplyPanelController window)
		{
			window.Image_Bg = window.GetComponent<UnityEngine.UI.Image>("LegionInfo/MainNode/Image_Bg");
			window.Image_TopBar = window.GetComponent<UnityEngine.UI.Image>("LegionInfo/MainNode/Image_TopBar");
			window.Button_Close = window.GetComponent<UnityEngine.UI.Button>("LegionInfo/MainNode/Button_Close");
			// Text_MemberInfo and Text_Description sit on MainNode itself, while the name, level
			// and online texts are grouped under TextNode.
			window.Text_MemberInfo = window.GetComponent<TMPro.TMP_Text>("LegionInfo/MainNode/Text_MemberInfo");
			window.Text_Description = window.GetComponent<TMPro.TMP_Text>("LegionInfo/MainNode/Text_Description");
			window.Text_Name = window.GetComponent<TMPro.TMP_Text>("LegionInfo/MainNode/TextNode/Text_Name");
			window.Text_Level = window.GetComponent<TMPro.TMP_Text>("LegionInfo/MainNode/TextNode/Text_Level");
			window.Text_IsOnline = window.GetComponent<TMPro.TMP_Text>("LegionInfo/MainNode/TextNode/Text_IsOnline");
			window.ScrollView_MemberList = window.GetComponent<PhxhSDK.RecycleView>("LegionInfo/MainNode/ScrollView_MemberList");
			// These row fields point at the single MemberItem node inside the list's content, so
			// each holds that one object, not one per list row.
			window.Image_IsdoubleBg = window.GetComponent<UnityEngine.UI.Image>("LegionInfo/MainNode/ScrollView_MemberList/Viewport/Content/MemberItem/Image_IsdoubleBg");
			window.Text_MemberName = window.GetComponent<TMPro.TMP_Text>("LegionInfo/MainNode/ScrollView_MemberList/Viewport/Content/MemberItem/Text_MemberName");
			window.Text_MemberLevel = window.GetComponent<TMPro.TMP_Text>("LegionInfo/MainNode/ScrollView_MemberList/Viewport/Content/MemberItem/Text_MemberLevel");
			// Button_Refuse, Button_Agree and Image_AlreadyAgree are siblings directly on
			// MemberItem, next to the name and level texts.
			window.Button_Refuse = window.GetComponent<UnityEngine.UI.Button>("LegionInfo/MainNode/ScrollView_MemberList/Viewport/Content/MemberItem/Button_Refuse");
			window.Button_Agree = window.GetComponent<UnityEngine.UI.Button>("LegionInfo/MainNode/ScrollView_MemberList/Viewport/Content/MemberItem/Button_Agree");
			window.Image_AlreadyAgree = window.GetComponent<UnityEngine.UI.Image>("LegionInfo/MainNode/ScrollView_MemberList/Viewport/Content/MemberItem/Image_AlreadyAgree");
			window.Image_TopBlackBar = window.GetComponent<UnityEngine.UI.Image>("Image_TopBlackBar");
			window.Image_BottomBlackBar = window.GetComponent<UnityEngine.UI.Image>("Image_BottomBlackBar");
		}
				
	}
}
