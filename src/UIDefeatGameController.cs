/*
 * Defeat screen for a lost battle. Open captures a screenshot before creating the window, because
 * OnInit puts that captured texture on the GaussianBlurMask image. On show, the screen fills in
 * the elapsed fight time, the level's energy-point cost and a random localized tip. It also plays
 * a dialogue line for the first character of the selected normal team. Continue stops and releases
 * all audio, then leaves the level. OnBack returns false.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using RenterelSDK;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Framework;
using Gameplay;
using Gameplay.Common;
using Gameplay.Level;
using cfg.item;

/// <summary>
/// 战败界面
/// </summary>
// ReSharper disable once CheckNamespace

public class UIDefeatGameController : UIWindow
{
	#region 脚本工具生成的代码
	public Image Image_FailedBG;
	public Image Image_Tip;
	public TMP_Text Text_Failed;
	public TMP_Text Text_FightTime;
	public Image Image_Clock;
	public TMP_Text Text_Time;
	public Image Image_PhysicalPower;
	public TMP_Text Text_PPNum;
	public TMP_Text Text_PhysicalPowerBack;
	public TMP_Text Text_FailedDescribe0;
	public TMP_Text Text_FailedDescribe1;
	public TMP_Text Text_FailedDescribe2;
	public Image Image_AccountLogo;
	public Button Button_Continue;
	public TMP_Text Text_Continue;
	#endregion

	private List<TMP_Text> _txtTips;
	private RawImage rawImageGaussianBlurMask;

	public static async UniTask<UIWindow> Open()
	{
		CommonUtils.CaptureScreenshot(true);
		return await Singlenton<UIManager>.Instance.CreateAndOpenWindow(UINameConst.UIDefeatGame);
	}

	protected override void OnInit()
	{
		UIDefeatGameBinder.GetComponents(this);
		rawImageGaussianBlurMask = this.GetComponent<RawImage>("GaussianBlurMask");
		rawImageGaussianBlurMask.texture = CommonUtils.GetScreenTexture2D();

		// Of these three, only Text_FailedDescribe0 receives a tip in _RefreshTips.
		_txtTips = new List<TMP_Text>()
		{
			Text_FailedDescribe0,
			Text_FailedDescribe1,
			Text_FailedDescribe2,
		};
		
		BindButton(Button_Continue, () =>
		{
			Singlenton<AudioManager>.Instance.StopAll();
			Singlenton<AudioManager>.Instance.ReleaseAllAudios();
			Singlenton<LevelManager>.Instance.ExitLevelDirectly();
		});
	}


	public override async UniTask<bool> OnBack(object data = null)
	{
		return false;
	}

	protected override void OnShow(object data = null)
	{
		_Refresh();
	}

	protected override void OnHide()
	{
		// Hiding the screen stops every sound through the audio manager's object.
		Singlenton<AudioManager>.Instance.AudioMgrObj.StopAllSounds();
	}

	private void _Refresh()
	{
		_RefreshTime();
		_RefreshPhysical();
		_RefreshTips();

		var t = Singlenton<TeamEditManager>.Instance.GetSelectTeam(TeamMode.Normal);
		var ids = t.GetAllCharacters();
		// A team with no characters plays no dialogue.
		if (ids.Count > 0)
			Singlenton<DialogueManager>.Instance.PlayDialogue((int)ids[0], cfg.DialogueCfg.E_DialogueType.Burn);
	}

	private void _RefreshTime()
	{
		int minute = TeamManager.Instance.GetFightPastMinute(); //获取战斗过去的分钟数
		int second = TeamManager.Instance.GetFightPastSecond(); //获取战斗过去的秒数

		string g = "";
		// Each part is padded to two digits, so 3 minutes 7 seconds gives 03:07; minutes of 100 or
		// more print in full.
		if (minute >= 10)
		{
			g += minute.ToString();
		}
		else
		{
			g += "0";
			g += minute.ToString();
		}

		g += ":";

		if (second >= 10)
		{
			g += second.ToString();
		}
		else
		{
			g += "0";
			g += second.ToString();
		}

		Text_Time.text = g;
	}

	private void _RefreshPhysical()
	{
		var currentLevelId = Singlenton<LevelManager>.Instance.CurrentLevel.ID;
		var levelData = Singlenton<TableManager>.Instance.Tables.Level.GetOrDefault(currentLevelId);
		// A level missing from the table leaves the count text unchanged.
		if (levelData != null)
		{
			//检查关卡配置的消耗类型为体力点数时的消耗数量
			var costItems = levelData.CostItems;
			// The matching entry shows as x plus its count, for example x6; a level with no cost
			// items clears the text.
			if (costItems.Count > 0)
			{
				// If the level costs items but none is the energy point, Find returns null and
				// the count text is left empty.
				var energyPointItem = costItems.Find(item => item.Id == GLConfig.Inst.data.EnergyPointID);
				if (energyPointItem == null)
				{
					Text_PPNum.text = "";
					return;
				}
				var currentEnergyPointCount = energyPointItem.Count;
				Text_PPNum.text = $"x{currentEnergyPointCount}";
			}
			else
			{
				Text_PPNum.text = "";
			}
		}
	}

	void _RefreshTips()
	{
		//随机选取一条战败tip
		var count = GLConfig.Inst.data.BattleFailedTipsNumber;
		int index1 = 1;
		// Integer Random.Range excludes its max, so count + 1 makes every tip from 1 to count
		// reachable; a count of 5 picks 1 to 5.
		int index = Random.Range(index1, count + 1);
		var key = $"battle_failed_tips_{index}";
		Text_FailedDescribe0.text = CommonUtils.GetLocalizeText(key, false);
	}

	/// <summary>
	/// 递归随机，随机不同index，如1 2 8
	/// </summary>
	/// <param name="used"></param>
	/// <param name="start"></param>
	/// <param name="end"></param>
	/// <returns></returns>
	private int RecurseRandom(int[] used, int start, int end)
	{
		// Keeps redrawing from start up to end (end excluded) until the value is not in used. The
		// range must hold at least one unused value for this to return.
		int rand = Random.Range(start, end);
		if (used.Contains(rand))
		{
			return RecurseRandom(used, start, end);
		}
		else
			return rand;
	}
}
