/*
 * Shows one item on two pages, a plain one and a detail one that lists the item's sources, with
 * only one page visible at a time. Both pages are filled from the same item id and the same chosen
 * count. OnInit must run first, because the Page objects capture the fields the binder fills.
 * OnShow must then store the OpenData before anything reads _open. Count buttons on either page go
 * through SetCount, which clamps the count and redraws both pages.
 */
using System;
using cfg;
using cfg.ActorCfg;
using Cysharp.Threading.Tasks;
using Framework.EventManager;
using Gameplay;
using Gameplay.Common;
using Gameplay.Level;
using PhxhSDK;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An item's window: its info and count held, a count to use (1 to the count held) and the use
/// button; the detail page also lists where the item comes from, each row a jump there.
/// </summary>
public class UI_UsingItemController : UIWindow
{
    /// <summary>
    /// Fields ending in _Normal feed the plain page's Page object; the unsuffixed, _Source and
    /// _source ones feed the detail page's.
    /// </summary>
    public Image Image_MiddleBg_Normal;
    public Image Image_ItemIcon_Normal;
    public TMP_Text Text_have_Normal;
    public TMP_Text Text_ItemIntroduce_Normal;
    public TMP_Text Text_ItemType_Normal;
    public Image Image_UseNumBg_Normal;
    public Button Button_Decrease_Normal;
    public Image Image_Decrease_Normal;
    public Button Button_Add_Normal;
    public Image Image_Add_Normal;
    public TMP_Text Text_Num_Normal;
    public Button Button_Zero_Normal;
    public TMP_Text Text_Zero_Normal;
    public Button Button_Max_Normal;
    public TMP_Text Text_Max_Normal;
    public Button Button_Use_Normal;
    public TMP_Text Text_ItemName_Normal;
    public Button Button_Source_Normal;
    public Button Button_Close_Normal;
    public Button Button_Close;
    public TMP_Text Text_ItemName_Source;
    public Button Button_Source;
    public Image Image_MiddleBg_source;
    public Image Image_ItemIcon_Source;
    public TMP_Text Text_have;
    public TMP_Text Text_ItemIntroduce;
    public TMP_Text Text_ItemType;
    public Image Image_UseNumBg_source;
    public Button Button_Decrease;
    public Image Image_Decrease;
    public Button Button_Add;
    public Image Image_Add;
    public Image Image_NumBg;
    public TMP_Text Text_Num_Source;
    public Button Button_Zero;
    public TMP_Text Text_Zero;
    public Button Button_Max;
    public TMP_Text Text_Max;
    public Button Button_Use;
    /// <summary>
    /// Each row is drawn by RefreshSource, which finds Text_Left, Text_Right and Button_Go inside
    /// the cell it is given.
    /// </summary>
    public PhxhSDK.RecycleView ScrollView_Source;
    public Image Image_Bg;
    public TMP_Text Text_Left;
    public TMP_Text Text_Right;
    public Button Button_Go;
    public Image Image_TopBlackBar;
    public Image Image_BottomBlackBar;
    public Button Button_ExchangeNormal;
    public Button Button_ExchangeSource;

    /// <summary>
    /// Passed through CreateAndOpenWindow to OnShow; any other data leaves the window as it was.
    /// </summary>
    public class OpenData
    {
        public int ItemID;
        /// <summary>
        /// Called only after a jump has closed this window; closing through Use or the close
        /// buttons does not call it.
        /// </summary>
        public Action JumpCloseCallback;
        public bool IsShowDetail, IsShowUseButton;
    }

    /// <summary>
    /// With the defaults, the plain page opens with its use button shown.
    /// </summary>
    public static UniTask<UIWindow> Open(int itemID, Action jumpCloseCallback, bool isShowDetail = false, bool isShowUseButton = true) =>
        UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_UsingItem,
            new OpenData { ItemID = itemID, JumpCloseCallback = jumpCloseCallback, IsShowDetail = isShowDetail, IsShowUseButton = isShowUseButton });

    /// <summary>
    /// Null until an OnShow receives OpenData; only OnItemCountChanged checks it for null.
    /// </summary>
    OpenData _open;
    /// <summary>
    /// Changed only by OnShow's reset and by SetCount, so after any button press it lies between 1
    /// and the held count (or is 1 when none are held).
    /// </summary>
    int _count = 1;
    /// <summary>
    /// Both pages are redrawn together, so switching pages never shows a stale count.
    /// </summary>
    Page _normal, _source;

    /// <summary>The detail page (with the item's sources) or the plain page, with or without the use button.</summary>
    protected override void OnShow(object data = null)
    {
        if (!(data is OpenData open)) return;
        _open = open;
        // When a node is not found, the ?. skips it; otherwise exactly one of the two nodes is
        // active.
        FindObj("MainNode/SourceNode")?.SetActive(open.IsShowDetail);
        FindObj("MainNode/NormalNode")?.SetActive(!open.IsShowDetail);
        // Both use buttons are set because the user may switch to the other page after opening.
        Button_Use.gameObject.SetActive(open.IsShowUseButton);
        Button_Use_Normal.gameObject.SetActive(open.IsShowUseButton);
        _count = 1;
        // The icon load is started without awaiting, and Refresh runs right after it.
        AssetManager.Instance.PostPreload<Sprite>(CommonUtils.GetItemPath(open.ItemID)).Forget();
        Refresh();
        // With no item data, the source list gets zero rows.
        var item = CategoryManager.Instance.GetItemData(open.ItemID);
        ScrollView_Source.Init(RefreshSource);
        ScrollView_Source.ShowList(item?.Acquisition.Length ?? 0);
    }

    protected override void OnInit()
    {
        // Must come before the Page constructors, which copy the field references they are handed
        // at this point.
        UI_UsingItemBinder.GetComponents(this);
        _normal = new Page(this, Text_ItemName_Normal, Image_ItemIcon_Normal, Text_have_Normal, Text_ItemIntroduce_Normal, Text_ItemType_Normal, Text_Num_Normal,
            Button_Decrease_Normal, Button_Add_Normal, Button_Zero_Normal, Button_Max_Normal, Button_Use_Normal, Button_Close_Normal);
        _source = new Page(this, Text_ItemName_Source, Image_ItemIcon_Source, Text_have, Text_ItemIntroduce, Text_ItemType, Text_Num_Source,
            Button_Decrease, Button_Add, Button_Zero, Button_Max, Button_Use, Button_Close);
        // Switching pages keeps the chosen count, since both pages already show it.
        BindButton(Button_Source_Normal, () => ShowPage(true));
        BindButton(Button_Source, () => ShowPage(false));
        // Registered once here and removed in OnRelease, so the handler stays across repeated
        // shows.
        EventManager<EventName>.Instance.Register<uint>(EventName.ItemCountChanged, OnItemCountChanged);
    }

    protected override void OnRelease() => EventManager<EventName>.Instance.Unregister<uint>(EventName.ItemCountChanged, OnItemCountChanged);

    void ShowPage(bool detail)
    {
        FindObj("MainNode/SourceNode")?.SetActive(detail);
        FindObj("MainNode/NormalNode")?.SetActive(!detail);
    }

    /// <summary>
    /// Read fresh on each use, so it follows count changes made elsewhere.
    /// </summary>
    int Held => (int)CategoryManager.Instance.GetItemCount(_open.ItemID);

    void OnItemCountChanged(uint id)
    {
        // Re-clamps the current choice. For example, a count of 5 with the held count dropping to
        // 3 becomes 3; both pages' held texts redraw as well.
        if (_open != null && id == _open.ItemID) SetCount(_count);
    }

    /// <summary>The count to use stays within 1 and the count held.</summary>
    void SetCount(int count)
    {
        // Worked cases: with 10 held, 11 becomes 10 and 0 becomes 1; with 0 held, Min gives 0 and
        // Max lifts it to 1.
        _count = System.Math.Max(1, System.Math.Min(count, Held));
        Refresh();
    }

    void Refresh()
    {
        _normal.Show(_open.ItemID, _count);
        _source.Show(_open.ItemID, _count);
    }

    /// <summary>Gifts open the gift window, jump items jump, others are used (energy items only as far as the energy cap allows).</summary>
    void Use()
    {
        var item = CategoryManager.Instance.GetItemData(_open.ItemID);
        if (item == null) return;
        // Param1 holds the use type; any type not listed here falls through to the energy check
        // and plain use.
        switch ((ItemUseType)item.Param1)
        {
            case ItemUseType.Gift:
            case ItemUseType.OptionalGift:
                // The gift window gets the full held count rather than the chosen count, and this
                // window closes without waiting for it to open.
                UI_GiftItemController.Open(item.ID, Held).Forget();
                CloseWindow();
                return;
            case ItemUseType.JumpTo:
                // The window stays open until JumpFunc calls back.
                Jump(item.JumpType, item.JumpToParam);
                return;
        }
        // Only items that buy the configured energy point are checked; a count over the amount
        // allowed keeps the window open with a tip.
        if (EnergyManager.Instance.isItemCanBuyEnergy(item.ID, GLConfig.Inst.data.EnergyPointID)
            && _count > EnergyManager.Instance.MaxConsumeAmountWithoutConvert(item.ID, out _))
        {
            CommonUtils.ShowMessageTips(CommonUtils.GetLocalizeText("BuyEnergy_failed_overflow"));
            return;
        }
        // On a false result the window stays open with the same count.
        if (CategoryManager.Instance.UseItem(item.ID, _count)) CloseWindow();
    }

    /// <summary>
    /// The callback closes this window before calling the opener's callback; use jumps and source
    /// rows share it.
    /// </summary>
    void Jump(JumpFuncType type, int param) => JumpToManager.JumpFunc(type, param, () =>
    {
        CloseWindow();
        _open.JumpCloseCallback?.Invoke();
    });

    /// <summary>A source row: a level (ids above 100000, open when the level is) or a shop.</summary>
    void RefreshSource(GameObject cell, int index)
    {
        // The list was given the Acquisition array's length, so index stays in range; with no item
        // data, no rows exist to call this.
        int id = CategoryManager.Instance.GetItemData(_open.ItemID).Acquisition[index];
        var levels = LevelManager.Instance;
        // For example, id 100005 is a level that opens only once unlocked, while id 3 is a shop
        // and is always open.
        bool isLevel = id > 100000, open = !isLevel || levels.CheckLevelUnlock(id);
        CommonUtils.GetComponent<TMP_Text>(cell, "Text_Left").text = isLevel
            ? $"{levels.LevelIDToNum(id)} {levels.LevelIDToName(id)}"
            : CommonUtils.GetLocalizeText(ShopManager.Instance.GetShopData(id)?.Name ?? "");
        CommonUtils.GetComponent<TMP_Text>(cell, "Text_Right").text = CommonUtils.GetLocalizeText(open ? "Package_JumpTo" : "Package_Lock");
        var go = CommonUtils.GetComponent<Button>(cell, "Button_Go");
        // A locked level's button is drawn but cannot be pressed.
        go.interactable = open;
        // The jump parameter is the row's own id, taken as a stage id or a shop index.
        CommonUtils.BindButton(go, () => Jump(isLevel ? JumpFuncType.StageId : JumpFuncType.ShopIndex, id));
    }

    /// <summary>One page's item info and count buttons.</summary>
    class Page
    {
        readonly TMP_Text _name, _have, _intro, _type, _num;
        readonly Image _icon;

        /// <summary>
        /// All buttons bind to the window, so both pages share one count, one Use and one close.
        /// </summary>
        public Page(UI_UsingItemController w, TMP_Text name, Image icon, TMP_Text have, TMP_Text intro, TMP_Text type, TMP_Text num,
            Button decrease, Button add, Button zero, Button max, Button use, Button close)
        {
            (_name, _icon, _have, _intro, _type, _num) = (name, icon, have, intro, type, num);
            // At 1, decrease stays 1 through the clamp.
            w.BindButton(decrease, () => w.SetCount(w._count - 1));
            w.BindButton(add, () => w.SetCount(w._count + 1));
            // Sets the count to 1, the lowest value the clamp allows.
            w.BindButton(zero, () => w.SetCount(1));
            // With none held, the clamp still gives 1.
            w.BindButton(max, () => w.SetCount(w.Held));
            w.BindButton(use, w.Use);
            w.BindButton(close, () => w.CloseWindow());
        }

        public void Show(int itemId, int count)
        {
            var item = CategoryManager.Instance.GetItemData(itemId);
            // A missing item leaves this page's texts and icon as they were.
            if (item == null) return;
            _name.text = CommonUtils.GetLocalizeText(item.NameLocal);
            _have.text = CategoryManager.Instance.GetItemCount(itemId).ToString();
            _intro.text = CommonUtils.GetLocalizeText(item.IntroductionKey);
            _type.text = CommonUtils.GetLocalizeText(item.IntroductionTitleKey);
            _num.text = count.ToString();
            // Takes whatever result the preload holds under the item's IconPath.
            _icon.sprite = AssetManager.Instance.GetPreLoadResult<Sprite>(item.IconPath);
        }
    }
}
