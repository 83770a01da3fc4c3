/*
 * Fills the character favor screen controller's fields by path lookup under the window. The Left
 * side holds the poster, the name block, and the cloth and look buttons. The Right side holds
 * three tab toggles over a Content area with info, word and personal nodes, and each of those
 * nodes has a scroll view. The back and home buttons sit under Button_Back/Pivot, and the black
 * bars sit at the root.
 */
using UnityEngine;
namespace GameLogic
{
	public class UI_FavorCharacterBinder
	{		
		public static void GetComponents(UI_FavorCharacterController window)
		{
			window.Image_Poster = window.GetComponent<UnityEngine.UI.Image>("Left/Hide/Image_Poster");
			// The container node is Button_Back and the bound button inside it is Button_back; the
			// case difference is part of the path.
			window.Button_back = window.GetComponent<UnityEngine.UI.Button>("Button_Back/Pivot/Button_back");
			window.Text_Back = window.GetComponent<TMPro.TMP_Text>("Button_Back/Pivot/Button_back/Text_Back");
			window.Button_Home = window.GetComponent<UnityEngine.UI.Button>("Button_Back/Pivot/Button_Home");
			window.img_flag = window.GetComponent<UnityEngine.UI.Image>("Left/Image_NameInfo/img_flag");
			window.Image_Profession_Logo = window.GetComponent<UnityEngine.UI.Image>("Left/Image_NameInfo/Image_Profession_Logo");
			window.Text_CharacterName = window.GetComponent<TMPro.TMP_Text>("Left/Image_NameInfo/Text_CharacterName");
			window.Text_CharacterRegion = window.GetComponent<TMPro.TMP_Text>("Left/Image_NameInfo/Text_CharacterRegion");
			window.Text_CharacterNickName = window.GetComponent<TMPro.TMP_Text>("Left/Image_NameInfo/Text_CharacterNickName");
			window.Button_Cloth = window.GetComponent<UnityEngine.UI.Button>("Left/Button_Cloth");
			window.Button_Look = window.GetComponent<UnityEngine.UI.Button>("Left/Button_Look");
			window.Image_TopBlackBar = window.GetComponent<UnityEngine.UI.Image>("Image_TopBlackBar");
			window.Image_BottomBlackBar = window.GetComponent<UnityEngine.UI.Image>("Image_BottomBlackBar");
			// Each tab's label text sits under its toggle's Background node.
			window.Toggle_Tab0 = window.GetComponent<UnityEngine.UI.Toggle>("Right/TopToggle/Toggle_Tab0");
			window.Text_Tab0 = window.GetComponent<TMPro.TMP_Text>("Right/TopToggle/Toggle_Tab0/Background/Text_Tab0");
			window.Toggle_Tab1 = window.GetComponent<UnityEngine.UI.Toggle>("Right/TopToggle/Toggle_Tab1");
			window.Text_Tab1 = window.GetComponent<TMPro.TMP_Text>("Right/TopToggle/Toggle_Tab1/Background/Text_Tab1");
			window.Toggle_Tab2 = window.GetComponent<UnityEngine.UI.Toggle>("Right/TopToggle/Toggle_Tab2");
			window.Text_Tab2 = window.GetComponent<TMPro.TMP_Text>("Right/TopToggle/Toggle_Tab2/Background/Text_Tab2");
			// ScrollView_Attri and ScrollView_Personal are looked up as PhxhSDK.RecycleView, while
			// ScrollView_Info and ScrollView_Word are looked up as PhxhSDK.PhxhScrollViewEx.
			window.ScrollView_Attri = window.GetComponent<PhxhSDK.RecycleView>("Right/Content/CharacterInfoNode/Top/ScrollView_Attri");
			// These texts are found at a single Item node inside the scroll view's content, so
			// each field holds the one component at that path, not one per row.
			window.Text_BasicInfo = window.GetComponent<TMPro.TMP_Text>("Right/Content/CharacterInfoNode/Top/ScrollView_Attri/Viewport/Content/Item/Text_BasicInfo");
			window.Text_Attri = window.GetComponent<TMPro.TMP_Text>("Right/Content/CharacterInfoNode/Top/ScrollView_Attri/Viewport/Content/Item/Text_Attri");
			window.Text_AttriNum = window.GetComponent<TMPro.TMP_Text>("Right/Content/CharacterInfoNode/Top/ScrollView_Attri/Viewport/Content/Item/Text_AttriNum");
			window.Text_AttriDesc = window.GetComponent<TMPro.TMP_Text>("Right/Content/CharacterInfoNode/Top/ScrollView_Attri/Viewport/Content/Item/Text_AttriDesc");
			window.ScrollView_Info = window.GetComponent<PhxhSDK.PhxhScrollViewEx>("Right/Content/CharacterInfoNode/Down/ScrollView_Info");
			window.Text_UnLock = window.GetComponent<TMPro.TMP_Text>("Right/Content/CharacterInfoNode/Down/ScrollView_Info/Viewport/Content/Item/Text_UnLock");
			window.ScrollView_Word = window.GetComponent<PhxhSDK.PhxhScrollViewEx>("Right/Content/CharacterWordNode/ScrollView_Word");
			window.Text_Content = window.GetComponent<TMPro.TMP_Text>("Right/Content/CharacterWordNode/ScrollView_Word/Viewport/Content/Item/ImageTextBg/Text_Content");
			window.ScrollView_Personal = window.GetComponent<PhxhSDK.RecycleView>("Right/Content/PersonalNode/ScrollView_Personal");
			// Image_Region is bound last, out of path order, and reads the node ImageRegion, which
			// has no underscore, unlike its field name.
			window.Image_Region = window.GetComponent<UnityEngine.UI.Image>("Left/Image_NameInfo/ImageRegion");
		}
				
	}
}
