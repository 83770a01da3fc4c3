/*
 * Shows an item's name, type, description, stock count and icon, with a scrolling list of the
 * places the item can be obtained. Open passes the item ID, a close callback and a flag to the
 * window through OpenData. OnBeforeInit unpacks that data and starts preloading the icon sprite,
 * OnInit reads the preloaded sprite, and OnRelease unloads it by the same path. Each list row is
 * an ItemSourceTab: a source ID above 100000 is shown as a level and any other ID as a shop. A
 * successful jump from a row closes this window and then runs the caller's callback.
 */
#region auto binding

using Framework;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using RenterelSDK;
using System;
using cfg.ActorCfg;
using Gameplay;
using Gameplay.Level;
using YooAsset;
using Cysharp.Threading.Tasks;
using UnityEngine.Playables;
using cfg;

public class UI_ItemSourcePanelController : UIWindow
{
	public Button Button_Close;
	public TMP_Text Text_ItemName;
	public Image Image_ItemIcon;
	public TMP_Text Text_ItemType;
	public TMP_Text Text_ItemNum;
	public TMP_Text Text_ItemDesc;
	public RecycleView ScrollView_Source;
	public TMP_Text Text_Source;
	public Image Image_TopBlackBar;
	public Image Image_BottomBlackBar;

	private int ItemID;
	private Action onWindowCloseCallback;

	private bool hideUseBtn;

	public static UniTask<UIWindow> Open(int itemID, Action JumpCloseCallback, bool hideUseBtn = false)
	{
		CommonUtils.CaptureScreenshot(true);

		var data = new OpenData(itemID, JumpCloseCallback, hideUseBtn);
		return UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_ItemSourcePanel, data);
	}

	/// <summary>
	/// Runs before OnInit, so the preload starts before the sprite is read there; data must be an
	/// OpenData, since its fields are read straight after the cast.
	/// </summary>
	protected override void OnBeforeInit(object data = null)
	{
		OpenData openData = (OpenData)data;
		ItemID = openData.itemID;
		onWindowCloseCallback = openData.CloseCallback;
		hideUseBtn = openData.HideUseBtn;
		var path = CommonUtils.GetItemPath(ItemID);
		// The preload task is fired with Forget and not awaited, so opening the window does not
		// wait on it.
		Singlenton<AssetManager>.Instance.PostPreload<Sprite>(path).Forget();
	}

	protected override void OnInit()
	{
		//界面ui绑定 勿动
		UI_ItemSourcePanelBinder.GetComponents(this);

		DataItem itemConfig = Singlenton<CategoryManager>.Instance.GetItemData(ItemID);

		Text_ItemName.text = itemConfig.NameLocal.GetLocalizeText();
		Text_ItemType.text = itemConfig.IntroductionTitleKey.GetLocalizeText();
		Text_ItemDesc.text = itemConfig.IntroductionKey.GetLocalizeText();

		if (itemConfig.HideStockNumber)
			Text_ItemNum.gameObject.SetActive(false);
		else
		{
			//认识物品数量
			Text_ItemNum.text = Singlenton<CategoryManager>.Instance.GetItemCount(ItemID).ToString();
		}
		//获取图片
		var path = CommonUtils.GetItemPath(ItemID);
		// Reads the result of the preload started in OnBeforeInit; the path is rebuilt from the
		// same ItemID, so both calls name the same asset.
		Image_ItemIcon.sprite = Singlenton<AssetManager>.Instance.GetPreLoadResult<Sprite>(path);

		AddBgClose(OnCloseClick);
		BindButton(Button_Close, OnCloseClick);

		ScrollView_Source.Init(RefreshItem);
		// The row count is the length of Acquisition, and RefreshItem fills each visible cell from
		// its index.
		ScrollView_Source.ShowList(itemConfig.Acquisition.Length);
	}

	/// <summary>
	/// Keyed by the cell GameObject's instance ID, so a recycled cell keeps one wrapper and one
	/// button binding instead of binding again on every refresh.
	/// </summary>
	private Dictionary<int, ItemSourceTab> dicScrollItem = new Dictionary<int, ItemSourceTab>();
	private void RefreshItem(GameObject cell, int index)
	{
		if (!dicScrollItem.TryGetValue(cell.GetInstanceID(), out var item))
		{
			// A jump closes this window first and then runs the callback given to Open.
			item = new ItemSourceTab(cell, () =>
			{
				CloseWindow();
				onWindowCloseCallback?.Invoke();
			});
			dicScrollItem.Add(cell.GetInstanceID(), item);
		}

		DataItem itemConfig = Singlenton<CategoryManager>.Instance.GetItemData(ItemID);
		item.SetInfo(itemConfig.Acquisition[index]);
	}

	/// <summary>
	/// Wraps one list row; its child widgets are found by path under the cell root.
	/// </summary>
	private class ItemSourceTab : UIGameObjectWrapper
	{
		public TMP_Text Text_Source;
		public Button Button_Jump;
		public TMP_Text Text_GoTo;

		public Action CloseAction;
		/// <summary>
		/// Set by SetInfo and read on click, so a reused row acts on the last ID it was given.
		/// </summary>
		int JumpID;
		public ItemSourceTab(GameObject root, Action closeAction, bool isScaleShow = true) : base(root, isScaleShow)
		{
			Text_Source = GetComponent<TMP_Text>("Text_Source");
			Button_Jump = GetComponent<Button>("Button");
			Text_GoTo = GetComponent<TMP_Text>("Button/Text_GoTo");
			CloseAction = closeAction;
			Button_Jump.BindButton(JumpAction);
		}

		public void SetInfo(int ID)
		{
			JumpID = ID;
			// IDs above 100000 are treated as levels: 100001 takes this branch, while 100000 falls
			// through to the shop branch.
			if (JumpID > 100000)
			{
				Text_Source.text = $"{Singlenton<LevelManager>.Instance.LevelIDToNum(JumpID)} {Singlenton<LevelManager>.Instance.LevelIDToName(JumpID)}";
				// A locked level gets a disabled button, dark grey text and the lock label; an
				// unlocked one gets white text and the jump label.
				if (Singlenton<LevelManager>.Instance.CheckLevelUnlock(JumpID))
				{
					Button_Jump.interactable = true;
					Text_Source.color = Color.white;
					Text_GoTo.text = "Package_JumpTo".GetLocalizeText();
				}
				else
				{
					Button_Jump.interactable = false;
					Text_Source.color = new Color(0.2f, 0.2f, 0.2f, 1f);
					Text_GoTo.text = "Package_Lock".GetLocalizeText();
				}
				return;
			}

			ShopData data = ShopManager.Instance.GetShopData(JumpID);
			Text_Source.text = data.Name.GetLocalizeText();
			Button_Jump.interactable = true;
			Text_Source.color = Color.white;
			Text_GoTo.text = "Package_JumpTo".GetLocalizeText();
		}

		void JumpAction()
		{
			if (JumpID > 100000)
			{
				JumpToLevel(JumpID);
				return;
			}

			JumpToShop(JumpID);
		}

		/// <summary>
		/// Unlock is checked again at click time; a locked level only logs and leaves the window
		/// open.
		/// </summary>
		void JumpToLevel(int level)
		{
			if (Singlenton<LevelManager>.Instance.CheckLevelUnlock(level))
			{
				Singlenton<SignUpManager>.Instance.DoNotShowDailyAccumulate = true;
				JumpToManager.JumpFunc(JumpFuncType.JumpToLevel, level, () =>
				{
					CloseAction?.Invoke();
				});
			}
			else DebugUtil.Log("level is locked: " + level);
		}

		void JumpToShop(int ShopId)
		{
			var tableConfig = Singlenton<Framework.TableManager>.Instance.Tables.Shop;
			// A shop ID that is not in the Shop table only logs, and the window stays open.
			if (!tableConfig.DataMap.ContainsKey(ShopId))
			{
				DebugUtil.Log("Jump to shop detail failed, shop id not found: " + ShopId);
				return;
			}
			Singlenton<SignUpManager>.Instance.DoNotShowDailyAccumulate = true;
			JumpToManager.JumpFunc(JumpFuncType.ShowShopDetail, ShopId, () =>
			{
				CloseAction?.Invoke();
			});
		}
	}

	protected override void OnShow(object data = null)
	{

	}

	protected override void OnRefresh(object data = null)
	{

	}

	protected override void OnHide()
	{

	}

	/// <summary>
	/// Unloads the icon that was preloaded in OnBeforeInit.
	/// </summary>
	protected override void OnRelease()
	{
		//释放图集资源
		var path = CommonUtils.GetItemPath(ItemID);
		Singlenton<AssetManager>.Instance.Unload(path);
	}

	/// <summary>
	/// Closes the window before the base handler runs.
	/// </summary>
	protected override void OnCloseClick()
	{
		CloseWindow();
		base.OnCloseClick();
	}

	//如果需要传入参数继承此类OpenData实现自己的参数字段
	class OpenData
	{
		//自行增加具体类型与参数
		public int itemID;
		public Action CloseCallback;
		public bool HideUseBtn;
		public OpenData(int itemID, Action CloseCallback, bool hideUseBtn)
		{
			HideUseBtn = hideUseBtn;
			this.itemID = itemID;
			this.CloseCallback = CloseCallback;
		}
	}
}
#endregion
