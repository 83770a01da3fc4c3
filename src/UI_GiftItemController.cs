/*
 * A popup for using a gift item. Open captures the screen and passes the item id and a max count
 * to UIManager; OnBeforeInit stores them and starts preloading the item icon. OnInit then picks a
 * panel from the item's use type in Param1. A Gift item shows the special panel: the player steps
 * one use count, and every reward row found through Param2 is scaled by that count. An
 * OptionalGift item shows the normal panel: each selectable entry keeps its own count, and their
 * sum is capped by the max count. Both panels cache scroll-cell wrappers by cell instance id and
 * finish through CategoryManager.UseItem.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Framework;
using Gameplay;
using RenterelSDK;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static RenterelSDK.AssetManager;
using static UI_GiftItemBinder;

public class UI_GiftItemController : UIWindow
{
    /// <summary>
    /// 物品界面弹窗堆栈
    /// </summary>
    private readonly List<string> UIStack = new List<string>(new string[] { UINameConst.UI_GiftItem, UINameConst.UI_ItemCategory });
    
    public Button Button_Close_Normal;
    public TMP_Text Text_ItemName_Normal;
    public Image Image_ItemIcon_Normal;
    public TMP_Text Text_Num_HaveNormal;
    public TMP_Text Text_Num_Normal;
    public TMP_Text Text_UsingIntroduce_Normal;
    public RecycleView ScrollView_ItemList_normal;
    public Button Button_Use_Normal;
    
    public Button Button_Close_Special;
    public TMP_Text Text_ItemName_Special;
    public Image Image_ItemIcon_Special;
    public TMP_Text Text_Num_Special;
    public TMP_Text Text_UsingIntroduce_Special;
    public RecycleView ScrollView_ItemList_special;
    public TMP_Text Text_GainDescript;
    public Button Button_Decrease;
    public Button Button_Add;
    public TMP_Text Text_UseNum;
    public Button Button_Zero;
    public TMP_Text Text_Zero;
    public Button Button_Max;
    public TMP_Text Text_Max;
    public Button Button_Use_Special;
    
    public Image Image_TopBlackBar;
    public Image Image_BottomBlackBar;

    private RawImage rawImageGaussianBlurMask;

    /// <summary>
    /// Set only in OnBeforeInit from OpenData; every panel lookup and the final UseItem call go
    /// through this id.
    /// </summary>
    private int ItemID;
        
    /// <summary>
    /// Doubles as the batch switch: a value of 1 selects single-use mode in OnInit, and any other
    /// value, including 0, selects batch mode.
    /// </summary>
    private int ItemUseMaxCount;

    /// <summary>
    /// In the special panel this is how many gift items to use and starts at 1. In the normal panel
    /// RefreshNormalPanelInfo recomputes it as the sum of all selection counts.
    /// </summary>
    private int UseCount;

    /// <summary>
    /// Records which panel OnInit chose; stays None when the use type is unsupported.
    /// </summary>
    private PanelContent panelContent = PanelContent.None;

    /// <summary>
    /// 道具是否能被批量使用
    /// false:代表只能使用一个
    /// true:代表能够批量使用
    /// </summary>
    private bool isPatchUse;
    /// <summary>
    /// True when ItemUseMaxCount is not 1. It is copied into each NormalItem when its cell is first
    /// created.
    /// </summary>
    private bool PatchUse
    {
        get => isPatchUse;
        set => isPatchUse = value;
    }

    /// <summary>
    /// Keyed by cell GameObject instance id, so a recycled scroll cell reuses its wrapper instead
    /// of rebinding buttons.
    /// </summary>
    private Dictionary<int, NormalItem> dicNormalItem = new Dictionary<int, NormalItem>();
    private Dictionary<int, SpecialItem> dicSpecialItem = new Dictionary<int, SpecialItem>();
    private List<ChooseItem> selections = new List<ChooseItem>();
    private List<RewardItemInfo> rewardsItem = new List<RewardItemInfo>();

    GameObject NormalNode;
    GameObject SpecialNode;
    
    private class OpenData
    {
        public int itemID;
        public int useCount;

        public OpenData(int itemID, int count)
        {
            this.itemID = itemID;
            useCount = count;
        }
    }

    /// <summary>
    /// The screenshot is taken before the window exists so OnInit can put it on the blur mask. The
    /// default max count of 1 opens the window in single-use mode.
    /// </summary>
    public static async UniTask<UIWindow> Open(int itemID, int maxUseCount = 1)
    {
        CommonUtils.CaptureScreenshot();

        OpenData data = new OpenData(itemID, maxUseCount);
        return await Singlenton<UIManager>.Instance.CreateAndOpenWindow(UINameConst.UI_GiftItem, data, UIManager.ECanvasRoot.Popup);
    }

    /// <summary>
    /// Fields are assigned only when data is an OpenData. The icon preload starts here because both
    /// Init panels read it synchronously with GetPreLoadResult.
    /// </summary>
    protected override void OnBeforeInit(object data = null)
    {
        var openData = data as OpenData;
        if (openData != null)
        {
            this.ItemID = openData.itemID;
            ItemUseMaxCount = openData.useCount;
            
            string resPath = CommonUtils.GetItemPath(ItemID);
            Singlenton<AssetManager>.Instance.PostPreload<Sprite>(resPath).Forget();
        }
    }

    protected override void OnInit()
    {
        // Fills the public UI fields; it must run before any panel setup touches them.
        UI_GiftItemBinder.GetComponents(this);
        
        rawImageGaussianBlurMask = GetComponent<RawImage>("GaussianBlurMask");
        rawImageGaussianBlurMask.texture = CommonUtils.GetScreenTexture2D();
        rawImageGaussianBlurMask.gameObject.SetActive(true);
        
        NormalNode = FindObj("MainNode/NormalNode");
        SpecialNode = FindObj("MainNode/SpecialNode");
        
        var itemData = Singlenton<CategoryManager>.Instance.GetItemData(ItemID);
        var itemUseType = (cfg.ActorCfg.ItemUseType)itemData.Param1;
        
        // For example, Open(id) gives single use, while Open(id, 5) lets the player spread up to 5
        // picks.
        if (ItemUseMaxCount == 1)
        {
            PatchUse = false;
        }
        else
        {
            PatchUse = true;
        }

        if ((int)itemUseType == (int)cfg.ActorCfg.ItemUseType.Gift)
        {
            panelContent = PanelContent.DirectOpen;
            
            NormalNode.SetActive(false);
            SpecialNode.SetActive(true);

            // Set before InitSpecialPanel, which formats its labels from UseCount.
            UseCount = 1;
            InitSpecialPanel();
        }
        else if ((int)itemUseType == (int)cfg.ActorCfg.ItemUseType.OptionalGift)
        {
            panelContent = PanelContent.OptionalContent;
            
            NormalNode.SetActive(true);
            SpecialNode.SetActive(false);
            
            // One ChooseItem per configured selection, all starting at 0. InitNormalPanel sizes
            // its list from this, so it must be built first.
            selections = new List<ChooseItem>();
            var addItemData = Singlenton<CategoryManager>.Instance.GetItemData(ItemID);
            foreach (var item in addItemData.Selections)
            {
                selections.Add(new ChooseItem(item, 0));
            }
            InitNormalPanel();
        }
        else
        {
            // For an unsupported type neither node is toggled and no panel is built, but the close
            // buttons below are still bound.
            DebugUtil.LogError($"UI_GiftItemController: {itemUseType} is not supported");
        }
        
        BindButton(Button_Close_Normal, OnCloseClick);
        BindButton(Button_Close_Special, OnCloseClick);
    }

    protected override void OnRefresh(object data = null)
    {
        
    }

    protected override void OnCloseClick()
    {
        Singlenton<AudioManager>.Instance.PlayAudio("SE_ui_common_click");
        this.CloseWindow();
    }

    void InitNormalPanel()
    {
        var itemData = Singlenton<CategoryManager>.Instance.GetItemData(ItemID);
        Text_ItemName_Normal.text = itemData.NameLocal.GetLocalizeText();
        Image_ItemIcon_Normal.sprite =
            Singlenton<AssetManager>.Instance.GetPreLoadResult<Sprite>(CommonUtils.GetItemPath(ItemID));

        Text_Num_HaveNormal.text = string.Format(CommonUtils.GetLocalizeText("shop_haveNum"), ItemUseMaxCount);
        Text_Num_Normal.text =
            string.Format(CommonUtils.GetLocalizeText("shop_ExchangeNum"), $"{UseCount}/{ItemUseMaxCount}");
        // The chosen/max counter row is shown only in batch mode.
        Text_Num_Normal.transform.parent.gameObject.SetActive(PatchUse);
        
        ScrollView_ItemList_normal.Init((cell, index) => { RefreshNormalItem(cell, index); });
        ScrollView_ItemList_normal.ShowList(selections.Count, true);
        // With fewer than 6 entries, horizontal scrolling is turned off.
        if (selections.Count < 6)
        {
            ScrollView_ItemList_normal.ScrollRect.horizontal = false;
        }
        
        BindButton(Button_Use_Normal, OptionalUseClick);
    }

    /// <summary>
    /// Builds parallel id and count arrays from entries with a positive count. For example, A=2,
    /// B=0, C=1 sends ids [A,C] and counts [2,1]. If nothing is picked, a tip is shown and the
    /// window stays open.
    /// </summary>
    void OptionalUseClick()
    {
        var ids = new List<uint>();
        var counts = new List<uint>();
        foreach (var item in selections)
        {
            if (item.count > 0)
            {
                ids.Add((uint)item.item.Id);
                counts.Add((uint)item.count);
            }
        }

        if (ids.Count > 0)
        {
            Singlenton<AudioManager>.Instance.PlayAudio("SE_ui_common_click");
            Singlenton<CategoryManager>.Instance.UseItem(ItemID, counts.ToArray(), ids.ToArray());
            CloseWindow();
        }
        else
        {
            CommonUtils.ShowMessageTips(CommonUtils.GetLocalizeText("mail_ChooseItemAtLeast"));
        }
    }

    /// <summary>
    /// Sums every selection's count into UseCount, then rewrites both counter labels.
    /// </summary>
    void RefreshNormalPanelInfo()
    {
        int count = 0;
        foreach (var item in selections)
        {
            count += item.count;
        }

        UseCount = count;

        Text_Num_HaveNormal.text = string.Format(CommonUtils.GetLocalizeText("shop_haveNum"), ItemUseMaxCount);
        Text_Num_Normal.text =
            string.Format(CommonUtils.GetLocalizeText("shop_ExchangeNum"), $"{UseCount}/{ItemUseMaxCount}");
    }

    /// <summary>
    /// A wrapper is made once per cell and captures PatchUse at that moment. Later SetInfo calls
    /// only rebind it to the ChooseItem at this index.
    /// </summary>
    void RefreshNormalItem(GameObject cell, int index)
    {
        if (!dicNormalItem.TryGetValue(cell.GetInstanceID(), out var item))
        {
            item = new NormalItem(cell, OnNormalItemClick, OnItemUIClick, PatchUse);
            dicNormalItem.Add(cell.GetInstanceID(), item);
        }

        var itemData = Singlenton<CategoryManager>.Instance.GetItemData(ItemID);

        item.SetInfo(selections[index]).Forget();
    }

    /// <summary>
    /// Callback for a cell's add (+1) and decrease (-1) buttons. It returns true only when a batch
    /// change is accepted, which tells the cell to refresh its own labels from the shared
    /// ChooseItem.
    /// </summary>
    bool OnNormalItemClick(int itemID, int count)
    {
        int selection = 0;
        ChooseItem normalItem = null;
        foreach (var item in selections)
        {
            // In single mode every count is cleared before summing, so selection stays 0, and only
            // the clicked entry ends at 1.
            if (!PatchUse)
                item.count = 0;
            selection += item.count;
            if (item.item.Id == itemID)
            {
                normalItem = item;
                if (!PatchUse)
                    item.count = 1;
            }
        }

        if (PatchUse)
        {
            // selection is the total before this click. For example, with max 3 and counts 1 and
            // 2, +1 gives 4 and is rejected, while -1 gives 2 and is accepted.
            int codeSelectNum = selection + count;
            if (codeSelectNum >= 0 && codeSelectNum <= ItemUseMaxCount)
            {
                if (normalItem != null)
                {
                    normalItem.count += count;
                    // Clamps a single entry at zero even when the overall total is still in range.
                    if (normalItem.count < 0) normalItem.count = 0;
                }

                RefreshNormalPanelInfo();
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            // Single mode redraws every cell to show the one-hot choice. It returns false because
            // the redraw has already updated the labels.
            ScrollView_ItemList_normal.ShowList(selections.Count, true);
            return false;
        }
    }


    /// <summary>
    /// 道具属性
    /// </summary>
    private class ChooseItem
    {
        public cfg.item.ItemCounts item;
        public int count;

        public ChooseItem(cfg.item.ItemCounts item, int count)
        {
            this.item = item;
            this.count = count;
        }
    }

    /// <summary>
    /// Wraps one selectable cell: icon, per-unit amount, chosen count and add/decrease buttons. The
    /// icon background click goes to the detail callback, not the count callback.
    /// </summary>
    class NormalItem : UIGameObjectWrapper
    {
        public Image itemIcon;
        public Image selectedIcon;
        public TMP_Text itemCount;
        public TMP_Text Num;
        public Button Button_decrease;
        public Button Button_add;
        ChooseItem data;

        public int _itemID;

        private bool isPatchUse;

        private Func<int, int, bool> buttonCallback;

        public NormalItem(GameObject root, Func<int, int, bool> callback, Action<int> OnItemClick, bool isPatchUse,
            bool isScaleShow = true) : base(root, isScaleShow)
        {
            itemIcon = GetComponent<Image>("ItemBg/ItemIcon");
            selectedIcon = GetComponent<Image>("ItemBg/ImageItemChoose");
            itemCount = GetComponent<TMP_Text>("ItemBg/ImageCount/TextCount");
            Num = GetComponent<TMP_Text>("NumBg/Num");
            Button_decrease = GetComponent<Button>("Decrease");
            Button_add = GetComponent<Button>("Add");
            buttonCallback = callback;
            this.isPatchUse = isPatchUse;

            CommonUtils.BindButton(Button_decrease, DecreaseCountClick, true);
            CommonUtils.BindButton(Button_add, AddCountClick, true);

            // Adds a Button to ItemBg so the whole icon is clickable, then reads it back to bind
            // the detail callback.
            FindObj("ItemBg").AddComponent<Button>();
            Button button = GetComponent<Button>("ItemBg");
            CommonUtils.BindButton(button, () => { OnItemClick?.Invoke(_itemID); }, true);

            selectedIcon.gameObject.SetActive(false);
        }

        /// <summary>
        /// Keeps a reference to the shared ChooseItem, so later add/decrease clicks read counts
        /// that the controller has already changed.
        /// </summary>
        public async UniTask SetInfo(ChooseItem item)
        {
            data = item;
            _itemID = item.item.Id;

            int itemID = item.item.Id;

            var itemData = Singlenton<CategoryManager>.Instance.GetItemData(itemID);
            itemIcon.sprite = await Singlenton<AssetManager>.Instance.LoadAssetAsync<Sprite>(CommonUtils.GetItemPath(itemID));

            itemCount.text = item.item.Count.ToString();
            Num.text = item.count.ToString();
            // Replaces the per-unit value set above with the total for the chosen count. For
            // example, a per-unit amount of 10 with 3 chosen shows 30, and 0 chosen shows 0.
            itemCount.text = (item.item.Count * item.count).ToString();
        }

        void AddCountClick()
        {
            Singlenton<AudioManager>.Instance.PlayAudio("SE_ui_common_click");
            if (buttonCallback == null) return;
            // When the controller accepts the change it has already updated data.count, so the
            // labels just re-read it.
            if (buttonCallback(data.item.Id, 1))
            {
                Num.text = data.count.ToString();
                itemCount.text = (data.item.Count * data.count).ToString();
            }
        }

        void DecreaseCountClick()
        {
            Singlenton<AudioManager>.Instance.PlayAudio("SE_ui_common_click");
            if (buttonCallback == null) return;
            // At zero the callback is not called, so a decrease never reaches the controller.
            if (data.count > 0)
            {
                if (buttonCallback(data.item.Id, -1))
                {
                    Num.text = data.count.ToString();
                    itemCount.text = (data.item.Count * data.count).ToString();
                }
            }
        }
    }

    /// <summary>
    /// Builds the fixed-reward panel. It shows the name, the preloaded icon and the use counter,
    /// collects reward rows and binds the stepper and use buttons.
    /// </summary>
    void InitSpecialPanel()
    {
        var itemData = Singlenton<CategoryManager>.Instance.GetItemData(ItemID);
        Text_ItemName_Special.text = itemData.NameLocal.GetLocalizeText();
        Image_ItemIcon_Special.sprite =
            Singlenton<AssetManager>.Instance.GetPreLoadResult<Sprite>(CommonUtils.GetItemPath(ItemID));
        Text_Num_Special.text = string.Format(CommonUtils.GetLocalizeText("shop_haveNum"),
            $"{UseCount}/{ItemUseMaxCount}");
        Text_UseNum.text = UseCount.ToString();
        var NumBg = FindObj("MainNode/SpecialNode/ImageMiddleBg/NumNode");
        NumBg.SetActive(PatchUse);

        var rewardID = itemData.Param2;

        var rewardData = Singlenton<TableManager>.Instance.Tables.Rewards.DataList;
        rewardsItem.Clear();
        // Every Rewards row whose Id equals Param2 becomes one entry, so one reward id can list
        // several items.
        foreach (var rewardItem in rewardData)
        {
            if (rewardItem.Id == rewardID)
            {
                var data = new RewardItemInfo(rewardItem.ItemID, rewardItem.MaxCount);
                rewardsItem.Add(data);
            }
        }

        ScrollView_ItemList_special.Init((cell, index) => { RefreshSpecialItem(cell, index); });
        ScrollView_ItemList_special.ShowList(rewardsItem.Count, true);
        if (rewardsItem.Count < 6)
        {
            ScrollView_ItemList_special.ScrollRect.horizontal = false;
        }

        BindButton(Button_Decrease, DecreaseClick);
        BindButton(Button_Add, AddClick);
        BindButton(Button_Zero, MinClick);
        BindButton(Button_Max, MaxClick);


        BindButton(Button_Use_Special, UseClick);
    }

    /// <summary>
    /// The upper bound is the owned count from CategoryManager, not ItemUseMaxCount. At that limit
    /// an overflow tip naming the item is shown. Redrawing the list rescales every reward by the
    /// new count.
    /// </summary>
    void AddClick()
    {
        var itemCount = Singlenton<CategoryManager>.Instance.GetItemCount(ItemID);
        if (UseCount < itemCount)
        {
            Singlenton<AudioManager>.Instance.PlayAudio("SE_ui_common_click");
            UseCount++;
            Text_UseNum.text = UseCount.ToString();
            Text_Num_Special.text = string.Format(CommonUtils.GetLocalizeText("shop_haveNum"),
                $"{UseCount}/{ItemUseMaxCount}");
            ScrollView_ItemList_special.ShowList(rewardsItem.Count, true);
        }
        else
        {
            var itemName = CommonUtils.GetItemName(ItemID);
            CommonUtils.ShowMessageTips(string.Format(CommonUtils.GetLocalizeText("mail_ItemOverflow"), itemName));
        }
    }


    /// <summary>
    /// The count never drops below 1 through this button.
    /// </summary>
    void DecreaseClick()
    {
        Singlenton<AudioManager>.Instance.PlayAudio("SE_ui_common_click");
        if (UseCount > 1)
        {
            UseCount--;
            Text_UseNum.text = UseCount.ToString();
            Text_Num_Special.text = string.Format(CommonUtils.GetLocalizeText("shop_haveNum"),
                $"{UseCount}/{ItemUseMaxCount}");
            ScrollView_ItemList_special.ShowList(rewardsItem.Count, true);
        }
    }


    /// <summary>
    /// Resets the count to 1, the same floor that DecreaseClick keeps.
    /// </summary>
    void MinClick()
    {
        Singlenton<AudioManager>.Instance.PlayAudio("SE_ui_common_click");
        UseCount = 1;
        Text_UseNum.text = UseCount.ToString();
        Text_Num_Special.text = string.Format(CommonUtils.GetLocalizeText("shop_haveNum"),
            $"{UseCount}/{ItemUseMaxCount}");
        ScrollView_ItemList_special.ShowList(rewardsItem.Count, true);
    }

    /// <summary>
    /// Jumps to the owned count. If the player owns none, UseCount becomes 0 and UseClick shows the
    /// count-error tip.
    /// </summary>
    void MaxClick()
    {
        Singlenton<AudioManager>.Instance.PlayAudio("SE_ui_common_click");
        UseCount = (int)Singlenton<CategoryManager>.Instance.GetItemCount(ItemID);
        Text_UseNum.text = UseCount.ToString();
        Text_Num_Special.text = string.Format(CommonUtils.GetLocalizeText("shop_haveNum"),
            $"{UseCount}/{ItemUseMaxCount}");
        ScrollView_ItemList_special.ShowList(rewardsItem.Count, true);
    }

    /// <summary>
    /// Sends the gift item and the count to CategoryManager only when the count is positive, then
    /// closes.
    /// </summary>
    void UseClick()
    {
        if (UseCount > 0)
        {
            Singlenton<AudioManager>.Instance.PlayAudio("SE_ui_common_click");
            Singlenton<CategoryManager>.Instance.UseItem(ItemID, UseCount);
            CloseWindow();
        }
        else
        {
            CommonUtils.ShowMessageTips(CommonUtils.GetLocalizeText("mail_ItemCountError"));
        }
    }

    /// <summary>
    /// Same wrapper caching as RefreshNormalItem; each cell gets the current UseCount as its
    /// multiplier.
    /// </summary>
    void RefreshSpecialItem(GameObject cell, int index)
    {
        if (!dicSpecialItem.TryGetValue(cell.GetInstanceID(), out var item))
        {
            item = new SpecialItem(cell, OnItemUIClick);
            dicSpecialItem.Add(cell.GetInstanceID(), item);
        }

        var itemData = Singlenton<CategoryManager>.Instance.GetItemData(ItemID);

        item.SetInfo(rewardsItem[index], UseCount).Forget();
    }


    /// <summary>
    /// Opens the detail view without a use button. Its callback closes every window named in
    /// UIStack, looping over a copy of the list.
    /// </summary>
    void OnItemUIClick(int itemID)
    {
        UI_UsingItemController.Open(itemID, () =>
        {
            List<string> stackList = new List<string>();
            stackList.AddRange(UIStack);
            foreach (var uiName in stackList)
            {
                Singlenton<UIManager>.Instance.CloseWindow(uiName);
            }
        }, 
        isShowDetail: true, 
        isShowUseButton: false);
    }

    /// <summary>
    /// 道具奖励属性
    /// </summary>
    private class RewardItemInfo
    {
        public int ID;
        public int Count;

        public RewardItemInfo(int id, int count)
        {
            this.ID = id;
            this.Count = count;
        }
    }

    /// <summary>
    /// Wraps one reward cell. It reuses a Button already on ItemBg and adds one only if none is
    /// there.
    /// </summary>
    class SpecialItem : UIGameObjectWrapper
    {
        public Image itemIcon;
        public TMP_Text itemCount;

        public int _itemID;

        public SpecialItem(GameObject root, Action<int> OnItemClick, bool isScaleShow = true) : base(root, isScaleShow)
        {
            itemIcon = GetComponent<Image>("ItemBg/ItemIcon");
            itemCount = GetComponent<TMP_Text>("ItemBg/ImageCount/TextCount");

            Button button;
            FindObj("ItemBg").TryGetComponent(out button);
            if (button == null)
            {
                button = FindObj("ItemBg").AddComponent<Button>();
            }

            CommonUtils.BindButton(button, () => { OnItemClick?.Invoke(_itemID); }, true);
        }

        public async UniTask SetInfo(RewardItemInfo data, int useCount)
        {
            _itemID = data.ID;

            var itemData = Singlenton<CategoryManager>.Instance.GetItemData(data.ID);
            itemIcon.sprite = await Singlenton<AssetManager>.Instance.LoadAssetAsync<Sprite>(CommonUtils.GetItemPath(data.ID));

            // The shown amount is the reward count times the use count; for example, 5 per gift
            // with 3 gifts shows 15.
            itemCount.text = (data.Count * useCount).ToString();
        }
    }

    /// <summary>
    /// Panel mode chosen in OnInit: DirectOpen for Gift items, OptionalContent for OptionalGift
    /// items.
    /// </summary>
    private enum PanelContent
    {
        None,
        DirectOpen,
        OptionalContent,
    }
}
