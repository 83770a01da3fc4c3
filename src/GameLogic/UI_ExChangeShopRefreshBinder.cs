/*
 * Fills the exchange shop refresh prompt's controller fields by path: two tip texts, the
 * Toggle_NoTip checkbox, and the cancel and refresh buttons under MainNode/ImageBg, plus the two
 * black bars at the root.
 */
using UnityEngine;
namespace GameLogic
{
	public class UI_ExChangeShopRefreshBinder
	{		
		public static void GetComponents(UI_ExChangeShopRefreshController window)
		{
			window.Text_Desc = window.GetComponent<TMPro.TMP_Text>("MainNode/ImageBg/Tip/Text_Desc");
			window.Text_Desc1 = window.GetComponent<TMPro.TMP_Text>("MainNode/ImageBg/Tip/Text_Desc1");
			// Toggle_NoTip is a Toggle, so it carries an on or off state rather than a click.
			window.Toggle_NoTip = window.GetComponent<UnityEngine.UI.Toggle>("MainNode/ImageBg/Toggle_NoTip");
			window.Button_Cancel = window.GetComponent<UnityEngine.UI.Button>("MainNode/ImageBg/Button_Cancel");
			window.Button_Refresh = window.GetComponent<UnityEngine.UI.Button>("MainNode/ImageBg/Button_Refresh");
			window.Image_TopBlackBar = window.GetComponent<UnityEngine.UI.Image>("Image_TopBlackBar");
			window.Image_BottomBlackBar = window.GetComponent<UnityEngine.UI.Image>("Image_BottomBlackBar");
		}
				
	}
}
