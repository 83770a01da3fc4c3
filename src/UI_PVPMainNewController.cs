/*
 * The PVP main screen finds each of its widgets by hierarchy path and wires up three buttons.
 * AutoBindField assigns every public field from a path relative to the window root. OnInit then
 * binds the defend-settings button, the back button and the home button.
 */
#region auto binding

using Cysharp.Threading.Tasks;
using Framework;
using Gameplay;
using RenterelSDK;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UI_PVPMainNewController : UIWindow
{
	public Image Image_BG;
	public Image Image_DownD;
	public Image Image_UPD;
	public Image Image_RightD;
	public Image Image_LeftD;
	public Image Image_BGINFO;
	public Image Image_LBD;
	public Button Button_Back;
	public Button Button_back;
	public TMP_Text Text_Back;
	public Button Button_Home;
	public Image Image_PersonInfo;
	public Image Image_TopBG;
	public Image Image_IconMedal1;
	public Image Image_IconMedal2;
	public Image Image_IconMedal3;
	public Image Image_IconMedal4;
	public Image Image_IconMedal5;
	public Image Image_Rank;
	public Image Image_JobIcon;
	public Button Button_Defend;
	public Button Button_SeasonEnd;
	public Button Button_Rank;
	public Button Button_Reward;
	public Button Button_Shop;
	public Button Button_Notice;
	public Image Image_Enemy;
	public TMP_Text Text_Season;
	public TMP_Text Text_TimeAll;
	public TMP_Text Text_TimeLeft;
	public Button Button_ChangeE;
	public TMP_Text Text_ChangeE;
	public Button Button_Nochange;
	public TMP_Text Text_NoChange;
	public Button Button_First;
	public Button Button_Second;
	public Button Button_Third;
	public TMP_Text Text_ChangeTIp;
	public Image Image_NotMission;
	public TMP_Text Text_SeasonEnd;
	public TMP_Text Text_Time;
	public TMP_Text Text_End;
	public Image Image_TopBlackBar;
	public Image Image_BottomBlackBar;

	/// <summary>
	/// Each path must match the prefab hierarchy exactly; if a node is renamed or moved, its field
	/// is looked up at the wrong path.
	/// </summary>
	protected override void AutoBindField()
	{
		Image_BG = GetComponent<Image>("Image_BG");
		Image_DownD = GetComponent<Image>("Image_BG/Image_DownD");
		Image_UPD = GetComponent<Image>("Image_BG/Image_UPD");
		Image_RightD = GetComponent<Image>("Image_BG/Image_RightD");
		Image_LeftD = GetComponent<Image>("Image_BG/Image_LeftD");
		Image_BGINFO = GetComponent<Image>("Image_BG/Image_BGINFO");
		Image_LBD = GetComponent<Image>("Image_BG/Image_BGINFO/Image_LBD");
		// Button_Back is the parent container, and Button_back, the clickable back button, is its
		// child; the two names differ only by letter case.
		Button_Back = GetComponent<Button>("Button_Back");
		Button_back = GetComponent<Button>("Button_Back/Button_back");
		Text_Back = GetComponent<TMP_Text>("Button_Back/Button_back/Text_Back");
		Button_Home = GetComponent<Button>("Button_Back/Button_Home");
		Image_PersonInfo = GetComponent<Image>("Image_PersonInfo");
		Image_TopBG = GetComponent<Image>("Image_PersonInfo/Image_TopBG");
		// The five medal icons sit under a TextName node that has no field of its own.
		Image_IconMedal1 = GetComponent<Image>("Image_PersonInfo/Image_TopBG/TextName/Image_IconMedal1");
		Image_IconMedal2 = GetComponent<Image>("Image_PersonInfo/Image_TopBG/TextName/Image_IconMedal2");
		Image_IconMedal3 = GetComponent<Image>("Image_PersonInfo/Image_TopBG/TextName/Image_IconMedal3");
		Image_IconMedal4 = GetComponent<Image>("Image_PersonInfo/Image_TopBG/TextName/Image_IconMedal4");
		Image_IconMedal5 = GetComponent<Image>("Image_PersonInfo/Image_TopBG/TextName/Image_IconMedal5");
		Image_Rank = GetComponent<Image>("Image_PersonInfo/Image_Rank");
		// The job icon is nested under Head/ImageHeadIcon2, neither of which is bound to a field.
		Image_JobIcon = GetComponent<Image>("Image_PersonInfo/Head/ImageHeadIcon2/Image_JobIcon");
		Button_Defend = GetComponent<Button>("Image_PersonInfo/Button_Defend");
		Button_SeasonEnd = GetComponent<Button>("Image_PersonInfo/Button_SeasonEnd");
		Button_Rank = GetComponent<Button>("Image_PersonInfo/Button_Rank");
		Button_Reward = GetComponent<Button>("Image_PersonInfo/Button_Reward");
		Button_Shop = GetComponent<Button>("Image_PersonInfo/Button_Shop");
		Button_Notice = GetComponent<Button>("Image_PersonInfo/Button_Notice");
		Image_Enemy = GetComponent<Image>("Image_Enemy");
		Text_Season = GetComponent<TMP_Text>("Image_Enemy/Text_Season");
		Text_TimeAll = GetComponent<TMP_Text>("Image_Enemy/Text_TimeAll");
		Text_TimeLeft = GetComponent<TMP_Text>("Image_Enemy/Text_TimeLeft");
		Button_ChangeE = GetComponent<Button>("Image_Enemy/ChangeEnemy/Button_ChangeE");
		Text_ChangeE = GetComponent<TMP_Text>("Image_Enemy/ChangeEnemy/Button_ChangeE/Text_ChangeE");
		Button_Nochange = GetComponent<Button>("Image_Enemy/ChangeEnemy/Button_Nochange");
		Text_NoChange = GetComponent<TMP_Text>("Image_Enemy/ChangeEnemy/Button_Nochange/Text_NoChange");
		// The three enemy slot buttons are bound to fields here but get no click handler in this
		// class.
		Button_First = GetComponent<Button>("Image_Enemy/Enemy/Button_First");
		Button_Second = GetComponent<Button>("Image_Enemy/Enemy/Button_Second");
		Button_Third = GetComponent<Button>("Image_Enemy/Enemy/Button_Third");
		Text_ChangeTIp = GetComponent<TMP_Text>("Image_Enemy/Text_ChangeTIp");
		Image_NotMission = GetComponent<Image>("Image_Enemy/Image_NotMission");
		Text_SeasonEnd = GetComponent<TMP_Text>("Image_Enemy/Image_NotMission/Text_SeasonEnd");
		Text_Time = GetComponent<TMP_Text>("Image_Enemy/Image_NotMission/Text_Time");
		Text_End = GetComponent<TMP_Text>("Image_Enemy/Image_NotMission/Text_End");
		Image_TopBlackBar = GetComponent<Image>("Image_TopBlackBar");
		Image_BottomBlackBar = GetComponent<Image>("Image_BottomBlackBar");
	}

	/// <summary>
	/// OnInit binds only these three buttons, so any other button above stays without a handler
	/// unless code elsewhere adds one.
	/// </summary>
	protected override void OnInit()
	{
		// The window task is discarded with Forget, so the click handler returns without awaiting
		// the settings window.
		BindButton(Button_Defend, () => UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_DefendSetting).Forget());
		// Binds the nested Button_back, not its Button_Back container; it closes only this window.
		BindButton(Button_back, () => CloseWindow());
		// The home button closes every normal window except the main panel.
		BindButton(Button_Home, () => UIManager.Instance.CloseAllNormalExcept(UINameConst.UI_MainPanel));
	}
}
#endregion
