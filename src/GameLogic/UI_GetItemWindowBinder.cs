/*
 * Fills the item reward window's controller fields by path under Image_BG: the item picture, a bar
 * on it holding the count text, the item name and a continue prompt.
 */
using UnityEngine;
namespace GameLogic
{
	public class UI_GetItemWindowBinder
	{		
		public static void GetComponents(UI_GetItemWindowController window)
		{
			window.Image_ItemPic = window.GetComponent<UnityEngine.UI.Image>("Image_BG/Image_ItemPic");
			window.Image_Bar = window.GetComponent<UnityEngine.UI.Image>("Image_BG/Image_ItemPic/Image_Bar");
			window.Text_ItemNum = window.GetComponent<TMPro.TMP_Text>("Image_BG/Image_ItemPic/Image_Bar/Text_ItemNum");
			window.Text_IteamName = window.GetComponent<TMPro.TMP_Text>("Image_BG/Text_IteamName");
			window.Text_Continue = window.GetComponent<TMPro.TMP_Text>("Image_BG/Text_Continue");
		}
				
	}
}
