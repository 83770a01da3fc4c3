/*
 * Fills the legion battle application screen's controller fields by path. Every node except the
 * black bars at the root is under LegionBattleApply/MainNode.
 */
using UnityEngine;
namespace GameLogic
{
	public class UI_LegionBattleApplyBinder
	{		
		public static void GetComponents(UI_LegionBattleApplyController window)
		{
			// Unlike on the favor screens, Button_back and Button_Home sit directly under
			// Button_Back, with no Pivot node in between.
			window.Button_back = window.GetComponent<UnityEngine.UI.Button>("LegionBattleApply/MainNode/Button_Back/Button_back");
			window.Text_Back = window.GetComponent<TMPro.TMP_Text>("LegionBattleApply/MainNode/Button_Back/Button_back/Text_Back");
			window.Button_Home = window.GetComponent<UnityEngine.UI.Button>("LegionBattleApply/MainNode/Button_Back/Button_Home");
			// Two state panels are bound: Image_CanApply with the time text and Button_Help0, and
			// Image_StopApply with Button_Help1.
			window.Image_CanApply = window.GetComponent<UnityEngine.UI.Image>("LegionBattleApply/MainNode/Image_CanApply");
			window.Text_Time = window.GetComponent<TMPro.TMP_Text>("LegionBattleApply/MainNode/Image_CanApply/Text_Time");
			window.Button_Help0 = window.GetComponent<UnityEngine.UI.Button>("LegionBattleApply/MainNode/Image_CanApply/Button_Help0");
			window.Image_StopApply = window.GetComponent<UnityEngine.UI.Image>("LegionBattleApply/MainNode/Image_StopApply");
			window.Button_Help1 = window.GetComponent<UnityEngine.UI.Button>("LegionBattleApply/MainNode/Image_StopApply/Button_Help1");
			window.Image_TopBlackBar = window.GetComponent<UnityEngine.UI.Image>("Image_TopBlackBar");
			window.Image_BottomBlackBar = window.GetComponent<UnityEngine.UI.Image>("Image_BottomBlackBar");
		}
				
	}
}
