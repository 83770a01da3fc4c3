/*
 * Fills the email window controller's UI fields with components looked up by slash-separated paths
 * under the window's own hierarchy. The paths follow the layout: a Top bar with the close button,
 * title, empty notice and unread badge; a Left column with the bulk collect and delete buttons and
 * a capacity label; and a Right pane with the open email's title, sender, time and collect button.
 */
using UnityEngine;
namespace GameLogic
{
	public class UI_EmailBinder
	{		
		/// <summary>
		/// Each line overwrites its field with the lookup result, so a node that is renamed or
		/// moved needs its path string changed here too.
		/// </summary>
		public static void GetComponents(UI_EmailController window)
		{
			window.Image_EmailBG = window.GetComponent<UnityEngine.UI.Image>("Image_EmailBG");
			window.Button_Close = window.GetComponent<UnityEngine.UI.Button>("Image_EmailBG/Top/Button_Close");
			window.Text_Title = window.GetComponent<TMPro.TMP_Text>("Image_EmailBG/Top/Text_Title");
			window.Text_NoEmail = window.GetComponent<TMPro.TMP_Text>("Image_EmailBG/Top/Text_NoEmail");
			window.Image_EmailLogoS = window.GetComponent<UnityEngine.UI.Image>("Image_EmailBG/Top/Image_EmailLogoS");
			// The unread count text sits inside Image_EmailLogoS, not beside it.
			window.Text_NotRead = window.GetComponent<TMPro.TMP_Text>("Image_EmailBG/Top/Image_EmailLogoS/Text_NotRead");
			window.Button_GetAll = window.GetComponent<UnityEngine.UI.Button>("Image_EmailBG/Left/Button_GetAll");
			window.Text_GetAll = window.GetComponent<TMPro.TMP_Text>("Image_EmailBG/Left/Button_GetAll/Text_GetAll");
			window.Button_DeleteAll = window.GetComponent<UnityEngine.UI.Button>("Image_EmailBG/Left/Button_DeleteAll");
			window.Text_DeleteAll = window.GetComponent<TMPro.TMP_Text>("Image_EmailBG/Left/Button_DeleteAll/Text_DeleteAll");
			window.Text_EmailMax = window.GetComponent<TMPro.TMP_Text>("Image_EmailBG/Left/Text_EmailMax");
			window.Text_EmailMainTitle = window.GetComponent<TMPro.TMP_Text>("Image_EmailBG/Right/Text_EmailMainTitle");
			window.Text_SendName = window.GetComponent<TMPro.TMP_Text>("Image_EmailBG/Right/Text_SendName");
			window.Text_Time = window.GetComponent<TMPro.TMP_Text>("Image_EmailBG/Right/Text_Time");
			window.Image_MusicLogo = window.GetComponent<UnityEngine.UI.Image>("Image_EmailBG/Right/Image_MusicLogo");
			window.Image_SeperateLine = window.GetComponent<UnityEngine.UI.Image>("Image_EmailBG/Right/Image_MusicLogo/Image_SeperateLine");
			// Button_Get's parent, Image_StuffBG, is part of the path but gets no field of its
			// own.
			window.Button_Get = window.GetComponent<UnityEngine.UI.Button>("Image_EmailBG/Right/Image_StuffBG/Button_Get");
			window.Text_Get = window.GetComponent<TMPro.TMP_Text>("Image_EmailBG/Right/Image_StuffBG/Button_Get/Text_Get");
		}
				
	}
}
