/*
 * Lets the player enter a team name of at most MAX_LENGT characters and returns it through a
 * callback. OnInit wires the input field, both buttons and two nickname events, and OnShow stores
 * the callback that Open passed as window data. Confirm runs local checks and then hands the text
 * to NetHelper.CheckString. The callback fires and the window closes only on EventNickNameLegal,
 * while EventNickNameIllegal may clear the field.
 */
using System;
using Cysharp.Threading.Tasks;
using Framework.EventManager;
using Gameplay;
using Gameplay.Naming;
using Gameplay.Net;
using RenterelSDK;
using UnityEngine;
using UnityEngine.UI;

public class UI_EditTeamNameController : UIWindow
{
	public Image  Image_BG;//自动绑定
	public Button Button_Close;//自动绑定
	public TMPro.TMP_Text Text_Title;//自动绑定
	public TMPro.TMP_Text Text_Info;//自动绑定
	public TMPro.TMP_InputField InputField_TeamName;//自动绑定
	public Button Button_Confirm;//自动绑定
	public TMPro.TMP_Text Text_Confirm;//自动绑定
	public TMPro.TMP_Text Text_Tip;//自动绑定

	#region AutoMethod
	protected override void AutoBindField()
	{
		Image_BG=GetComponent<Image>("Image_BG");
		Button_Close=GetComponent<Button>("MainNode/Button_Close");
		Text_Title=GetComponent<TMPro.TMP_Text>("MainNode/Text_Title");
		Text_Info=GetComponent<TMPro.TMP_Text>("MainNode/Text_Info");
		InputField_TeamName=GetComponent<TMPro.TMP_InputField>("MainNode/InputField_TeamName");
		Button_Confirm=GetComponent<Button>("MainNode/Button_Confirm");
		Text_Confirm=GetComponent<TMPro.TMP_Text>("MainNode/Button_Confirm/Text_Confirm");
		Text_Tip=GetComponent<TMPro.TMP_Text>("MainNode/Text_Tip");
	}
	#endregion

	#region DataMember
	/// <summary>
	/// Limit shared by the confirm check and the remaining-character tip.
	/// </summary>
	private const int MAX_LENGT = 8;
	private Action<string> onChangeNameBack;
	#endregion

	#region Funciton
	/// <summary>
	/// The callback travels as window data and is picked up by OnShow.
	/// </summary>
	public static async UniTask<UIWindow> Open(Action<string> changeNameBack)
	{
		return await UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_WriteTeamName,changeNameBack);
	}
	protected override void OnInit() {
		InputField_TeamName.onValueChanged.AddListener(ValidateInput);
		BindButton(Button_Confirm, OnConfirm);
		BindButton(Button_Close, OnClose);
		Singlenton<EventManager<EventName>>.Instance.Register(EventName.EventNickNameLegal,DoNameIsLegal);
		Singlenton<EventManager<EventName>>.Instance.Register<uint>(EventName.EventNickNameIllegal,DoNameIsIllegal);
		RefreshTip();
	}

	private void OnClose()
	{
		CloseWindow();
	}

	/// <summary>
	/// Blank or whitespace-only text and text over the limit stop here with a tip. Only text
	/// passing both checks reaches CheckString, and nothing closes until the legal-name event
	/// arrives.
	/// </summary>
	private void OnConfirm()
	{
		if (string.IsNullOrWhiteSpace(InputField_TeamName.text))
		{
			Text_Tip.text = CommonUtils.GetLocalizeText("PlayerInfo_NameUnRegular");
		}
		else if (InputField_TeamName.text.Length > MAX_LENGT)
		{
			Text_Tip.text = string.Format(CommonUtils.GetLocalizeText("PlayerInfo_NameLengthLimited"), MAX_LENGT);
		}else
			NetHelper.CheckString(InputField_TeamName.text);
	}

	private void ValidateInput(string input)
	{
		RefreshTip();
		InputField_TeamName.text = Singlenton<NamingManager>.Instance.ValidateInput(input);
	}

	private void RefreshTip()
	{
		string tip = CommonUtils.GetLocalizeText("PlayerInfo_NamePreEdit");
		// The remaining count is clamped at zero: with a limit of 8, three characters show 5 and
		// ten characters show 0.
		Text_Tip.text = string.Format(tip, Mathf.Max(MAX_LENGT - InputField_TeamName.text.Length, 0));
	}

	private void DoNameIsLegal()
	{
		onChangeNameBack?.Invoke(InputField_TeamName.text);
		OnClose();
	}

	private void DoNameIsIllegal(uint errorID)
	{
		// Only error ID 2 empties the field; other IDs leave the text unchanged.
		if (errorID == 2)
		{
			InputField_TeamName.text = "";
		}
	}

	protected override void OnShow(object data = null)
	{
		// Null data leaves no callback, which DoNameIsLegal tolerates through its null check.
		onChangeNameBack = (Action<string>)data;
	}

	protected override void OnRefresh(object data = null) { 
		
	}
	
	protected override void OnHide() { 
	
	}
	
	/// <summary>
	/// Matches the registrations in OnInit, so a released window stops receiving nickname events.
	/// </summary>
	protected override void OnRelease() {
		Singlenton<EventManager<EventName>>.Instance.Unregister(EventName.EventNickNameLegal,DoNameIsLegal);
		Singlenton<EventManager<EventName>>.Instance.Unregister<uint>(EventName.EventNickNameIllegal,DoNameIsIllegal);
	}
	#endregion
}
