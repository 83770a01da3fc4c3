/*
 * Fills the favor panel controller's fields with components looked up by path. Left holds the
 * poster and the name block. Right holds the favor meter with its slider, the give and member info
 * buttons, and a title list. The back and home buttons and the black bars use the same paths as in
 * the character favor binder.
 */
using UnityEngine;
namespace GameLogic
{
	public class UI_FavorPanelBinder
	{		
		public static void GetComponents(UI_FavorPanelController window)
		{
			window.Button_back = window.GetComponent<UnityEngine.UI.Button>("Button_Back/Pivot/Button_back");
			window.Text_Back = window.GetComponent<TMPro.TMP_Text>("Button_Back/Pivot/Button_back/Text_Back");
			window.Button_Home = window.GetComponent<UnityEngine.UI.Button>("Button_Back/Pivot/Button_Home");
			window.Image_Poster00 = window.GetComponent<UnityEngine.UI.Image>("Left/ImagePosterBG/Hide/Image_Poster00");
			// Image_BG_Rect is a child of Image_Poster00, and both sit under a Hide node that has
			// no field.
			window.Image_BG_Rect = window.GetComponent<UnityEngine.UI.Image>("Left/ImagePosterBG/Hide/Image_Poster00/Image_BG_Rect");
			window.img_flag = window.GetComponent<UnityEngine.UI.Image>("Left/Image_NameInfo/img_flag");
			window.Image_Profession_Logo = window.GetComponent<UnityEngine.UI.Image>("Left/Image_NameInfo/Image_Profession_Logo");
			window.Text_CharacterName = window.GetComponent<TMPro.TMP_Text>("Left/Image_NameInfo/Text_CharacterName");
			window.Text_CharacterRegion = window.GetComponent<TMPro.TMP_Text>("Left/Image_NameInfo/Text_CharacterRegion");
			window.Text_CharacterNickName = window.GetComponent<TMPro.TMP_Text>("Left/Image_NameInfo/Text_CharacterNickName");
			window.Image_Favor = window.GetComponent<UnityEngine.UI.Image>("Right/Image_Favor");
			window.Text_Favor = window.GetComponent<TMPro.TMP_Text>("Right/Image_Favor/Text_Favor");
			window.Text_FavorNumber = window.GetComponent<TMPro.TMP_Text>("Right/Image_Favor/Text_FavorNumber");
			// The rank number text sits under Icon_Max, a node with no field, not directly on
			// Image_Favor.
			window.Text_FavorRankNumber = window.GetComponent<TMPro.TMP_Text>("Right/Image_Favor/Icon_Max/Text_FavorRankNumber");
			window.Slider_Favor = window.GetComponent<UnityEngine.UI.Slider>("Right/Image_Favor/Slider_Favor");
			window.Button_Give = window.GetComponent<UnityEngine.UI.Button>("Right/Button_Give");
			window.Button_MemberInfo = window.GetComponent<UnityEngine.UI.Button>("Right/Button_MemberInfo");
			window.ScrollView_Title = window.GetComponent<PhxhSDK.RecycleView>("Right/ScrollView_Title");
			// Text_Order and Text_Desc come from the single Item node inside ScrollView_Title's
			// content, so each refers to that one object, not to every row.
			window.Text_Order = window.GetComponent<TMPro.TMP_Text>("Right/ScrollView_Title/Viewport/Content/Item/Text_Order");
			window.Text_Desc = window.GetComponent<TMPro.TMP_Text>("Right/ScrollView_Title/Viewport/Content/Item/Text_Desc");
			window.Image_TopBlackBar = window.GetComponent<UnityEngine.UI.Image>("Image_TopBlackBar");
			window.Image_BottomBlackBar = window.GetComponent<UnityEngine.UI.Image>("Image_BottomBlackBar");
		}
				
	}
}
