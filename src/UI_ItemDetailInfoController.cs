/*
 * Shows a popup window with the details of one inventory item, and lets the player use it, pick a
 * reward from it, or jump to where it is obtained. Open takes a screenshot, then creates the
 * window with an OpenData packet, which OnBeforeInit unpacks before OnInit builds the content. The
 * nested ItemInfoPopup holds two sub-panels that share the same root object. InfoPanel shows the
 * name, icon, count, description, source list and amount controls. ChoosePanel lists the
 * selectable rewards of a chest item. Jumps and closes from either panel go back through
 * ItemInfoPopup.CloseWindow, which destroys the window and then runs the caller's close callback.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Gameplay;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UI_ItemDetailInfoController : UIWindow
{
    public Image Image_BG;
    public Image Image_Name;
    public TMP_Text Text_Name1;
    public Image Image_Item;
    public TMP_Text Text_Have;
    public TMP_Text Text_InfoNum;
    public TMP_Text Text_Describe;
    public Image Image_UseBG;
    public Button Button_Min;
    public TMP_Text Text_Min;
    public Button Button_Minus;
    public Button Button_Plus;
    public Button Button_Max;
    public TMP_Text Text_Max;
    public TMP_Text Text_UseNum;
    public Button Button_UseConfirm;
    public TMP_Text Text_Use;
    public Button Button_From;
    public TMP_Text Text_From1;
    public Image Image_Open;
    public TMP_Text Text_From2;
    public Button Button_0;
    public TMP_Text Text_LevelInfo1;
    public TMP_Text Text_GoTo1;
    public TMP_Text Text_Name2;
    public Button Button_ChooseConfirm;
    public TMP_Text Text_Choose;

    private ItemInfoPopup panel;

    private int ItemID;

    /// <summary>
    /// Carries the arguments of Open to OnBeforeInit through the window manager's opaque data
    /// parameter.
    /// </summary>
    private class OpenData
    {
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

    /// <summary>
    /// The screenshot is taken before the window exists, so OnInit can put the current screen
    /// texture behind the popup. hideUseBtn suppresses every use and confirm control in both
    /// sub-panels.
    /// </summary>
    public static UniTask<UIWindow> Open(int itemID, Action JumpCloseCallback, bool hideUseBtn = false)
    {
        Gameplay.CommonUtils.CaptureScreenshot(true);
        var openData = new OpenData(itemID, JumpCloseCallback, hideUseBtn);
        return RenterelSDK.Singlenton<UIManager>.Instance.CreateAndOpenWindow(
            UINameConst.UI_ItemDetailInfo, openData, UIManager.ECanvasRoot.Popup);
    }

    RawImage GaussianBlurMask;

    private Action callback;

    private bool hideUseBtn;

    protected override void OnBeforeInit(object data = null)
    {
        // The cast requires data to be an OpenData. Any other type throws InvalidCastException,
        // and null leaves openArg null, so the next line throws.
        var openArg = (OpenData)data;
        ItemID = openArg.itemID;
        callback = openArg.CloseCallback;
        hideUseBtn = openArg.HideUseBtn;
    }

    protected override void OnInit()
    {
        UI_ItemDetailInfoBinder.GetComponents(this);

        // The mask shows the texture captured in Open; it has to be assigned here, after the
        // components of the window exist.
        GaussianBlurMask = GetComponent<RawImage>("GaussianBlurMask");
        GaussianBlurMask.texture = Gameplay.CommonUtils.GetScreenTexture2D();

        // The close action destroys the window first and then invokes the caller's callback.
        // InfoPanel uses it after jumping to a level, shop or item target.
        panel = new ItemInfoPopup(gameObject, () => { base.CloseWindow(UIWindowCloseType.Destroy);
            callback?.Invoke(); }, hideUseBtn);
        // The window always opens in the Info state. The Choose state is reached only through
        // UseItem on a selectable chest.
        panel.ShowPopup(ItemInfoPopup.ItemInfoPanelState.Info, ItemID);

        AddBgClose(OnCloseClick);
    }

    protected override void OnRefresh(object data = null)
    {
    }

    /// <summary>
    /// Background clicks land here. This path destroys the window without invoking the callback
    /// stored from OpenData.
    /// </summary>
    protected override void OnCloseClick()
    {
        base.CloseWindow(UIWindowCloseType.Destroy);
        base.OnCloseClick();
    }

    /// <summary>
    /// Owns both sub-panels for the window's lifetime and switches between them. Each panel gets
    /// this popup as its parent on every Show, so it can hide the popup or close the window.
    /// </summary>
    private class ItemInfoPopup : RenterelSDK.UIGameObjectWrapper
    {
        public enum ItemInfoPanelState
        {
            Info,
            Choose,
        }

        private GameObject BG;
        private GameObject ItemInfopanel;
        private GameObject ItemChoosepanel;
        InfoPanel infoPanel;
        ChoosePanel choosePanel;
        private Action closeWindowAction;

        /// <summary>
        /// Both panels are built up front, so their bindings exist before ShowPopup is first
        /// called.
        /// </summary>
        public ItemInfoPopup(GameObject go, Action closeWindow, bool hideUseBtn = false, bool isScale = true) : base(go, isScale)
        {
            BG = CommonUtils.GetGameObject(go, "Image_BG");
            closeWindowAction = closeWindow;

            ItemInfopanel = CommonUtils.GetGameObject(go, "ItemInfo");
            infoPanel = new InfoPanel(ItemInfopanel, hideUseBtn);
            ItemChoosepanel = CommonUtils.GetGameObject(go, "ItemChoose");
            choosePanel = new ChoosePanel(ItemChoosepanel, hideUseBtn);

            // A Button is added to the background at runtime, so a click outside the content only
            // hides the panels and leaves the window itself open.
            BG.AddComponent<Button>().onClick.AddListener((() => HidePopup()));
        }

        public void ShowPopup(ItemInfoPanelState panel, int itemID)
        {
            IsScaleShow = true;
            switch (panel)
            {
                case ItemInfoPanelState.Info:
                    infoPanel.Show(itemID, this);
                    break;
                case ItemInfoPanelState.Choose:
                    choosePanel.Show(itemID, this);
                    break;
            }
        }

        /// <summary>
        /// Hides both panels whichever one is showing. ChoosePanel's Dispose override also clears
        /// its selection here.
        /// </summary>
        public void HidePopup()
        {
            IsScaleShow = false;
            infoPanel.Hide();
            choosePanel.Hide();
        }

        public void CloseWindow()
        {
            closeWindowAction();
        }

        /// <summary>
        /// Detail view for one item. Show fills it from the item's config row, and the buttons
        /// change usageAmount, which UseItem then consumes.
        /// </summary>
        private class InfoPanel : RenterelSDK.UIGameObjectWrapper
        {
            private int ID;
            private cfg.ActorCfg.DataItem dataItem;
            private bool hideUseBtn;

            private GameObject UseTextInput;
            private GameObject UseConfirmButton;

            private TMPro.TextMeshProUGUI NameText;
            private Image itemIcon;
            private TMPro.TextMeshProUGUI itemCount;
            private GameObject itemFrom;
            private TMPro.TextMeshProUGUI itemInfoText;

            /// <summary>
            /// Amount chosen for a batch use. Show resets it to 1, and UpdateUsageAmount keeps it
            /// between 1 and the owned count whenever a button changes it.
            /// </summary>
            private int usageAmount = 1;
            private GameObject MinButton;
            private GameObject MinusButton;
            private GameObject PlusButton;
            private GameObject MaxButton;

            private RenterelSDK.RenterelScrollView scrollView;

            private ItemInfoPopup parentPopup;

            /// <summary>
            /// Binder must run first, because BindPanelButtons and SetSourcePanel read the objects
            /// it looks up.
            /// </summary>
            public InfoPanel(GameObject Root, bool hideUseBtn = false, bool isScale = false) : base(Root, isScale)
            {
                this.hideUseBtn = hideUseBtn;
                Root.SetActive(true);
                Binder(Root);
                BindPanelButtons();
                SetSourcePanel();
            }

            /// <summary>
            /// The method is async void, so the caller does not wait for it. Everything after the
            /// sprite await, including the count, the source button and the use controls, is
            /// updated only once the icon has loaded.
            /// </summary>
            public async void Show(int itemID, ItemInfoPopup parent)
            {
                IsScaleShow = true;
                ID = itemID;
                parentPopup = parent;
                usageAmount = 1;
                dataItem = RenterelSDK.Singlenton<CategoryManager>.Instance.GetItemData(itemID);
                var itemName = CommonUtils.GetLocalizeText(dataItem.NameLocal);
                NameText.text = itemName;

                var spritePath = CommonUtils.GetItemPath(itemID);
                itemIcon.sprite = await LoadAssetAsync<Sprite>(spritePath);

                itemCount.text = RenterelSDK.Singlenton<Gameplay.Net.Actor>.Instance.Item.GetItemCount(itemID).ToString();
                // The source button appears only when the item's Acquisition list has at least one
                // entry.
                itemFrom.SetActive(AcquisitionAmount() > 0);
                var useType = (cfg.ActorCfg.ItemUseType)dataItem.Param1;
                // Param1 decides the controls. Any type other than None shows the confirm button,
                // and the amount row is added only when the type is neither SelectChest nor
                // JumpTo. For example, a SelectChest item gets a confirm button with no amount
                // row.
                UpdateItemButtons(useType != cfg.ActorCfg.ItemUseType.None, useType != cfg.ActorCfg.ItemUseType.SelectChest && useType != cfg.ActorCfg.ItemUseType.JumpTo);

                var introduction = CommonUtils.GetLocalizeText(dataItem.IntroductionKey);
                itemInfoText.text = introduction;

                // The source list always starts collapsed, whatever state the previous item left
                // it in.
                CommonUtils.GetGameObject(itemFrom, "Image_Open").SetActive(false);
            }

            public void Hide()
            {
                IsScaleShow = false;
                Dispose();
            }

            private void Binder(GameObject Root)
            {
                UseConfirmButton =
                    Gameplay.CommonUtils.GetGameObject(Root, "ImageBG/Button_UseConfirm");
                UseTextInput =
                    Gameplay.CommonUtils.GetGameObject(Root, "ImageBG/Image_UseBG");
                NameText = Gameplay.CommonUtils
                    .GetComponent<TMPro.TextMeshProUGUI>(
                        Root, "ImageBG/Image_Name/Text_Name1");
                itemIcon =
                    Gameplay.CommonUtils.GetComponent<Image>(Root,
                        "ImageBG/Image_Item");
                itemCount = Gameplay.CommonUtils
                    .GetComponent<TMPro.TextMeshProUGUI>(
                        Root, "ImageBG/Image_Item/Text_InfoNum");
                itemFrom =
                    Gameplay.CommonUtils.GetGameObject(Root,
                        "ImageBG/Button_From");
                itemInfoText = GetComponent<TMPro.TextMeshProUGUI>("ImageBG/Image_Item/Text_Describe");

                MinButton = Gameplay.CommonUtils.GetGameObject(Root,
                    "ImageBG/Image_UseBG/Button_Min");
                MinusButton = Gameplay.CommonUtils.GetGameObject(Root,
                    "ImageBG/Image_UseBG/Button_Minus");
                PlusButton = Gameplay.CommonUtils.GetGameObject(Root,
                    "ImageBG/Image_UseBG/Button_Plus");
                MaxButton = Gameplay.CommonUtils.GetGameObject(Root,
                    "ImageBG/Image_UseBG/Button_Max");
            }

            private void UpdateItemButtons(bool isItemUsable, bool isItemBatchUse)
            {
                // When hideUseBtn is set, both controls stay hidden whatever the item type.
                if (!hideUseBtn)
                {
                    UseConfirmButton.SetActive(isItemUsable);
                    UseTextInput.SetActive(isItemUsable & isItemBatchUse);
                }
                else
                {
                    UseConfirmButton.SetActive(false);
                    UseTextInput.SetActive(false);
                }

                // The amount text is rewritten even when its row is hidden, so it reads the reset
                // value of 1 when the row shows again.
                var text_usenum = Gameplay.CommonUtils
                    .GetComponent<TMPro.TextMeshProUGUI>(
                        UseTextInput, "Text_UseNum");
                text_usenum.text = usageAmount.ToString();
            }

            private void BindPanelButtons()
            {
                // Toggles the source list open or closed, and reloads its rows from the current
                // item's Acquisition list.
                CommonUtils.BindButton(itemFrom.GetComponent<Button>(),
                    () =>
                    {
                        var itemOpen = CommonUtils.GetGameObject(itemFrom,
                            "Image_Open");
                        itemOpen.SetActive(!itemOpen.activeSelf);

                        scrollView.UpdateData(true);
                    }
                );
                // Min and Max set the amount directly, while Minus and Plus step by one. All four
                // rely on UpdateUsageAmount to clamp the result.
                CommonUtils.BindButton(MinButton.GetComponent<Button>(),
                    () => { UpdateUsageAmount(1); }
                );
                CommonUtils.BindButton(MinusButton.GetComponent<Button>(),
                    () => { UpdateUsageAmount(usageAmount - 1); }
                );
                CommonUtils.BindButton(PlusButton.GetComponent<Button>(),
                    () => { UpdateUsageAmount(usageAmount + 1); }
                );
                CommonUtils.BindButton(MaxButton.GetComponent<Button>(),
                    () => { UpdateUsageAmount(MaxAmount()); }
                );
                CommonUtils.BindButton(UseConfirmButton.GetComponent<Button>(),
                    UseItem
                );
            }

            private void SetSourcePanel()
            {
                scrollView = CommonUtils.GetComponent<RenterelSDK.RenterelScrollView>(itemFrom, "Image_Open/RenterelScrollView");

                // The row count comes from AcquisitionAmount, so the list follows whichever item
                // Show last loaded.
                scrollView.SetItemCountFunc(AcquisitionAmount);
                scrollView.SetUpdateFunc((index, item) =>
                    {
                        item.gameObject.SetActive(true);
                        // Listeners are cleared before binding, so a row keeps no click target
                        // from an earlier update.
                        item.GetComponent<Button>().onClick.RemoveAllListeners();
                        var JumpID = dataItem.Acquisition[index];
                        var text_1 = CommonUtils
                            .GetComponent<TMPro.TextMeshProUGUI>
                                (item.gameObject,
                                    "Text_LevelInfo1");
                        var text_2 = CommonUtils
                            .GetComponent<TMPro.TMP_Text>(item.gameObject,
                                "Text_GoTo1");
                        // Entries above 100000 are treated as level ids and the rest as shop ids.
                        // For example, 100001 takes the level branch and 5 takes the shop branch.
                        if (JumpID > 100000)
                        {
                            text_1.text = RenterelSDK.Singlenton<Gameplay.Level.LevelManager>.Instance.LevelIDToNum(JumpID) + " "
                                                                                                               + RenterelSDK.Singlenton<Gameplay.Level.LevelManager>.Instance.LevelIDToName(
                                                                                                                   JumpID);
                            CommonUtils.BindButton(
                                item.gameObject.GetComponent<Button>(),
                                () => { JumpToLevel(JumpID); }
                            );

                            var button = item.gameObject.GetComponent<Button>();
                            // With no Button on the row, the row keeps its label and click
                            // binding, but its colours and jump text are left as they were.
                            if (button == null) return;
                            // A locked level gets a non-interactable row, dark text and a
                            // half-transparent icon. An unlocked one gets full colour and the jump
                            // label.
                            if (RenterelSDK.Singlenton<Gameplay.Level.LevelManager>.Instance.CheckLevelUnlock(JumpID))
                            {
                                button.interactable = true;
                                text_1.color = Color.white;
                                Gameplay.CommonUtils
                                    .GetComponent<Image>(item.gameObject, "icon").color =
                                    new Color(1, 1, 1, 1);
                                // 包裹界面跳转
                                text_2.text = CommonUtils.GetLocalizeText("Package_JumpTo");
                            }
                            else
                            {
                                button.interactable = false;
                                text_1.color = new Color(0.2f, 0.2f, 0.2f, 1);
                                Gameplay.CommonUtils
                                    .GetComponent<Image>(item.gameObject, "icon").color =
                                    new Color(1, 1, 1, 0.5f);
                                // 包裹界面锁定
                                text_2.text = CommonUtils.GetLocalizeText("Package_Lock");
                            }
                        }
                        else
                        {
                            // Shop rows are always interactable here. JumpToShop checks that the
                            // shop id exists only when the row is clicked.
                            var data = RenterelSDK.Singlenton<ShopManager>.Instance.GetShopData(JumpID);
                            text_1.text = CommonUtils.GetLocalizeText(data.Name);
                            CommonUtils.BindButton(
                                item.gameObject.GetComponent<Button>(),
                                () => { JumpToShop(JumpID); }
                            );

                            var button = item.gameObject.GetComponent<Button>();
                            button.interactable = true;
                            text_1.color = Color.white;
                            Gameplay.CommonUtils
                                .GetComponent<Image>(item.gameObject, "icon").color =
                                new Color(1, 1, 1, 1);
                            // 包裹界面跳转
                            text_2.text = CommonUtils.GetLocalizeText("Package_JumpTo");
                        }
                    }
                );
            }

            /// <summary>
            /// Returns 0, and logs the item id as an error, when no item is loaded or the item has
            /// no Acquisition list. This keeps both the source button and the list empty.
            /// </summary>
            private int AcquisitionAmount()
            {
                if (dataItem != null && dataItem.Acquisition != null)
                    return dataItem.Acquisition.Length;
                else
                {
                    DebugUtil.LogError("" + ID.ToString());
                    return 0;
                }
            }

            /// <summary>
            /// Clamping happens low first, then high. With 5 owned, Plus from 5 gives 6, which
            /// becomes 5. With 0 owned, 1 passes the low check and is then cut to 0, so the amount
            /// can end at 0.
            /// </summary>
            private void UpdateUsageAmount(int amount)
            {
                usageAmount = amount;
                if (usageAmount < 1) usageAmount = 1;
                if (usageAmount > MaxAmount()) usageAmount = MaxAmount();
                var text_usenum = Gameplay.CommonUtils
                    .GetComponent<TMPro.TextMeshProUGUI>(
                        UseTextInput, "Text_UseNum");
                text_usenum.text = usageAmount.ToString();
            }

            private int MaxAmount()
            {
                // The upper bound comes from CategoryManager's count, while Show displays the
                // count from the Actor's item store.
                return (int)RenterelSDK.Singlenton<CategoryManager>.Instance.GetItemCount(ID);
            }

            private void UseItem()
            {
                // The config row is fetched again, so the branch follows the current Param1 rather
                // than the copy cached by Show.
                var itemData = RenterelSDK.Singlenton<CategoryManager>.Instance.GetItemData(ID);
                var type = (cfg.ActorCfg.ItemUseType)itemData.Param1;
                DebugUtil.Log(
                    "use item, item id is: " + ID.ToString() + " type is: " + type.ToString());
                if (type == cfg.ActorCfg.ItemUseType.SelectChest)
                {
                    DebugUtil.Log("use selectable chest");
                    // This panel is hidden before the same popup switches to the reward list for
                    // the same item id.
                    Hide();
                    parentPopup.ShowPopup(ItemInfoPopup.ItemInfoPanelState.Choose, ID);
                }
                else if (type == cfg.ActorCfg.ItemUseType.JumpTo)
                {
                    // A JumpTo item with no jump type configured only logs an error, and the
                    // window stays open.
                    var jumpType = RenterelSDK.Singlenton<CategoryManager>.Instance.ItemJumpType(ID);
                    if (jumpType != cfg.JumpFuncType.None)
                    {
                        DebugUtil.Log("jump to: " + jumpType.ToString());
                        // The window is closed from the callback handed to JumpFunc, not directly
                        // here.
                        JumpToManager.JumpFunc<int, Action>(jumpType, itemData.JumpToParam, () => {
                            parentPopup.CloseWindow();
                        });
                    }
                    else
                    {
                        DebugUtil.LogError("cannot use!");
                    }
                }
                else
                {
                    DebugUtil.Log("use item!");
                    //检测能源点，购买能源点背包超上限后就不能使用了
                    if (RenterelSDK.Singlenton<EnergyManager>.Instance.isItemCanBuyEnergy(ID, Gameplay.Common.GLConfig.Inst.data.EnergyPointID))
                    {
                        EnergyManager.ItemLimitedReason reason;
                        var amount = RenterelSDK.Singlenton<EnergyManager>.Instance.MaxConsumeAmountWithoutConvert(ID, out  reason);
                        // 已经达到数量
                        if (usageAmount > amount)
                        {
                            Gameplay.CommonUtils.ShowMessageTips(
                                Gameplay.CommonUtils.GetLocalizeText("BuyEnergy_failed_overflow"));
                            return;
                        }
                    }

                    // A third argument of 0 means no chosen reward. ChoosePanel passes the picked
                    // item id in that place.
                    RenterelSDK.Singlenton<CategoryManager>.Instance.UseItem(ID, usageAmount, 0);
                    // After a normal use, the popup is hidden but the window is not destroyed.
                    parentPopup.HidePopup();
                }
            }

            private void JumpToLevel(int level)
            {
                // The unlock check is repeated at click time. A locked level only logs, and
                // nothing else happens.
                if (RenterelSDK.Singlenton<Gameplay.Level.LevelManager>.Instance
                        .CheckLevelUnlock(level))
                {
                    // The same flag is set before both level and shop jumps.
                    RenterelSDK.Singlenton<SignUpManager>.Instance.DoNotShowDailyAccumulate = true;
                    Gameplay.JumpToManager
                        .JumpFunc<int, Action>(cfg.JumpFuncType.StageId, level, () => {
                            parentPopup.CloseWindow();
                        });
                }
                else
                    DebugUtil.Log("level is locked: " + level);
            }

            private void JumpToShop(int ShopId)
            {
                var localTable = RenterelSDK.Singlenton<Framework.TableManager>.Instance.Tables.Shop;
                // An id missing from the local Shop table logs and returns, leaving the window
                // open.
                if (!localTable.DataMap.ContainsKey(ShopId))
                {
                    DebugUtil.Log("Jump to shop detail failed, shop id not found: " + ShopId);
                    return;
                }

                RenterelSDK.Singlenton<SignUpManager>.Instance.DoNotShowDailyAccumulate = true;
                Gameplay.JumpToManager
                    .JumpFunc<int, Action>(cfg.JumpFuncType.ShopIndex, ShopId, () => {
                        parentPopup.CloseWindow();
                    });
            }
        }

        /// <summary>
        /// Reward picker for a selectable chest. Rows come from the item's Selections list, clicks
        /// toggle ids in chosenItems, and the confirm button uses the first chosen id.
        /// </summary>
        private class ChoosePanel : RenterelSDK.UIGameObjectWrapper
        {
            private int ID;

            private RenterelSDK.RenterelScrollView itemView;
            /// <summary>
            /// Keyed by GameObject instance id, so each row object gets one ChooseItem, and its
            /// click binding is made only once.
            /// </summary>
            private Dictionary<int, ChooseItem> ViewContentButton = new Dictionary<int, ChooseItem>();

            private Button chooseConfirmButton;
            private ItemInfoPopup parentPopup;

            /// <summary>
            /// At 1, picking a new reward replaces the current one. A value of 0 or less would lift
            /// the cap, because of the check in ItemChoose.
            /// </summary>
            private int maxChooseAmount = 1;
            private List<int> chosenItems = new List<int>();

            public ChoosePanel(GameObject go, bool hideUseBtn = false, bool isScale = false) : base(go, isScale)
            {
                go.SetActive(true);
                itemView = GetComponent<RenterelSDK.RenterelScrollView>("ImageBG/RenterelScrollView");
                chooseConfirmButton = GetComponent<Button>("ImageBG/Button_ChooseConfirm");

                // The count and row callbacks read ID on each refresh, so they always follow the
                // item set by the latest Show.
                itemView.SetItemCountFunc(ChooseItemsCount);
                itemView.SetUpdateFunc(UpdateItem);

                if (hideUseBtn)
                    chooseConfirmButton.gameObject.SetActive(false);
                
                CommonUtils.BindButton(chooseConfirmButton, () => { ConfirmChoose(); });
            }

            public void Show(int itemID, ItemInfoPopup parent)
            {
                ID = itemID;
                IsScaleShow = true;
                parentPopup = parent;
                // ID must be set before this refresh, because the count and row callbacks look up
                // the item by ID.
                itemView.UpdateData(true);
            }

            public void Hide()
            {
                IsScaleShow = false;
                Dispose();
            }

            /// <summary>
            /// The selection is cleared whenever the panel is disposed, so each Show starts with
            /// nothing chosen.
            /// </summary>
            protected override void Dispose(bool isDisposing)
            {
                chosenItems.Clear();
                base.Dispose(isDisposing);
            }

            private int ChooseItemsCount()
            {
                var itemData = RenterelSDK.Singlenton<CategoryManager>.Instance.GetItemData(ID);
                return (itemData.Selections).Count;
            }

            private void UpdateItem(int index, RectTransform item)
            {
                var go = item.gameObject;
                go.SetActive(true);
                if (!ViewContentButton.TryGetValue(go.GetInstanceID(), out var chooseItem))
                {
                    chooseItem = new ChooseItem(go, ItemChoose);
                    ViewContentButton.Add(go.GetInstanceID(), chooseItem);
                }

                var itemData = RenterelSDK.Singlenton<CategoryManager>.Instance.GetItemData(ID);
                var itemAndCount = itemData.Selections[index];
                // Each row gets its reward's id and count, plus whether that id is currently
                // chosen, which drives its highlight.
                ViewContentButton[go.GetInstanceID()]
                    .RefreshData(itemAndCount.Id, itemAndCount.Count, chosenItems.Contains(itemAndCount.Id));
            }

            private void ItemChoose(int itemID)
            {
                // Clicking a chosen id unselects it. Otherwise the oldest pick is dropped once the
                // cap is reached. With chosen [7] and a cap of 1, clicking 9 gives [9], and
                // clicking 9 again gives [].
                if (chosenItems.Contains(itemID))
                {
                    chosenItems.Remove(itemID);
                }
                else
                {
                    if (maxChooseAmount > 0 && chosenItems.Count >= maxChooseAmount)
                    {
                        chosenItems.RemoveAt(0);
                    }
                    chosenItems.Add(itemID);
                }

                // All rows are refreshed so every highlight matches the new selection.
                itemView.UpdateData(true);
            }

            private void ConfirmChoose()
            {
                // Does nothing until a reward is chosen. Only the first entry is used, always with
                // an amount of 1.
                if (chosenItems.Count > 0)
                {
                    var chosenItemID = chosenItems[0];
                    RenterelSDK.Singlenton<CategoryManager>.Instance.UseItem(ID, 1, chosenItemID);
                    parentPopup.HidePopup();
                }
            }

            private class ChooseItem : RenterelSDK.UIGameObjectWrapper
            {
                private int itemID;

                private Action<int> callback;

                private GameObject chosenCircle;

                public ChooseItem(GameObject go, Action<int> OnClick, bool isScale = true) : base(go, isScale)
                {
                    chosenCircle = CommonUtils.GetGameObject(go, "ChooseRect");
                    callback = OnClick;
                    CommonUtils.BindButton(go.GetComponent<Button>(), OnButtonClicked);
                }

                /// <summary>
                /// The icon is reloaded only when the row's item id changes, so selection-only
                /// refreshes skip the asset load. On a change, itemID is stored and the count and
                /// highlight are updated only after the sprite has loaded.
                /// </summary>
                public async void RefreshData(int itemID, int itemCount, bool isChosen)
                {
                    if (this.itemID != itemID)
                    {
                        Dispose();
                        Image icon = GetComponent<Image>("ItemIcon");
                        var spritePath = CommonUtils.GetItemPath(itemID);
                        icon.sprite = await LoadAssetAsync<Sprite>(spritePath);
                        this.itemID = itemID;
                    }
                    
                    var countText = GetComponent<TMPro.TextMeshProUGUI>("ImageCount/TextCount");
                    countText.text = itemCount.ToString();
                    chosenCircle.SetActive(isChosen);
                }

                /// <summary>
                /// Reports the id currently shown by this row, so a reused row reports its latest
                /// item.
                /// </summary>
                private void OnButtonClicked()
                {
                    callback?.Invoke(itemID);
                }
            }
        }
    }
}
