/*
 * Fills the pre-battle controller's public UI fields by looking up components at fixed child paths
 * under the window. The controller calls it first in OnInit, before binding buttons, so every
 * field it binds must already be set here. Each path has to match the window's child hierarchy
 * exactly; renaming or moving a child in the layout means updating the string here too.
 */
using UnityEngine.UI;
using TMPro;
using UnityEngine;

#region Template
public partial class UI_BeforeFightBinder
{
	public static void GetComponents(UI_BeforeFightController window)
	{
		// Top bar: back and home buttons.
		window.Button_Back = window.GetComponent<Button>("UI_Topbtn/Button_Back");
		window.Text_Back = window.GetComponent<TMP_Text>("UI_Topbtn/Button_Back/Text_Back");
		window.Button_Home = window.GetComponent<Button>("UI_Topbtn/Button_Home");
		// Team header: the name label plus the arrow and settings buttons nested under it.
		window.Image_TeamName = window.GetComponent<Image>("Image_TeamName");
		window.Button_Arrow = window.GetComponent<Button>("Image_TeamName/Button_Arrow");
		window.Button_Setting = window.GetComponent<Button>("Image_TeamName/Button_Setting");
		window.Text_Setting = window.GetComponent<TMP_Text>("Image_TeamName/Button_Setting/Text_Setting");
		window.Text_TeamName = window.GetComponent<TMP_Text>("Image_TeamName/Text_TeamName");
		window.Button_Right = window.GetComponent<Button>("Button_Right");
		window.Button_Left = window.GetComponent<Button>("Button_Left");
		// Sweep area: the count bar with plus and minus buttons and its number label.
		window.Image_SweepBar = window.GetComponent<Image>("UI_Sweep/Image_SweepBar");
		window.Button_Plus = window.GetComponent<Button>("UI_Sweep/Image_SweepBar/Button_Plus");
		window.Button_Minus = window.GetComponent<Button>("UI_Sweep/Image_SweepBar/Button_Minus");
		window.Text_SweepNum = window.GetComponent<TMP_Text>("UI_Sweep/Image_SweepBar/Text_SweepNum");
		// The material bar and its labels are nested inside the fight-start button, so their paths
		// pass through Button_FightStart.
		window.Button_FightStart = window.GetComponent<Button>("UI_Sweep/Button_FightStart");
		window.Image_MaterialBar = window.GetComponent<Image>("UI_Sweep/Button_FightStart/Image_MaterialBar");
		window.Text_MaterialNum01 = window.GetComponent<TMP_Text>("UI_Sweep/Button_FightStart/Image_MaterialBar/Text_MaterialNum01");
		window.Text_MaterialNum02 = window.GetComponent<TMP_Text>("UI_Sweep/Button_FightStart/Image_MaterialBar/Text_MaterialNum02");
		window.Image_MaterialArrow = window.GetComponent<Image>("UI_Sweep/Button_FightStart/Image_MaterialBar/Image_MaterialArrow");
		window.Text_FightStart = window.GetComponent<TMP_Text>("UI_Sweep/Button_FightStart/Text_FightStart");
		window.Button_SweepOn = window.GetComponent<Button>("UI_Sweep/Button_SweepOn");
		window.Button_SweepOff = window.GetComponent<Button>("UI_Sweep/Button_SweepOff");
	}
}
#endregion
