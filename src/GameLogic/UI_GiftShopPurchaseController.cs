/*
 * Shows one gift good. The show data is a (shopId, index) pair that OnShow unpacks and looks up
 * through ShopManager. OnShow then fills the name, price, contents list and offer timer before it
 * awaits the two icons. The contents list is _contents: first each reward row whose Id equals the
 * item's Param2, then each of the item's selections. ScrollView_ItemList draws these rows one cell
 * at a time through RefreshContent.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Buying one gift from a shop: the gift, what it holds (its reward rows, or the rewards to
/// choose from), when the offer ends and its price (nothing opens it, so its purchase is not bound).
/// </summary>
public class UI_GiftShopPurchaseController : UIWindow
{
    public Image Image_ItemNameBg;
    public TMP_Text Text_ItemName1;
    public Image ImageItemBg;
    public Image Image_ItemIcon;
    public Image ImageTimeBg;
    public TMP_Text Text_Time;
    public TMP_Text Text_ItemName;
    public PhxhSDK.RecycleView ScrollView_ItemList;
    public Button Button_Purchase;
    public TMP_Text Text_Buy;
    public TMP_Text Text_PriceDesc;
    public TMP_Text Text_Price;
    public Image Image_Price;
    public Image Image_TopBlackBar;
    public Image Image_BottomBlackBar;
    public Image TopImg;
    public TMP_Text Text_ChooseItem;

    /// <summary>
    /// Rows in display order: reward rows first, then selections.
    /// </summary>
    readonly List<(int Id, int Count)> _contents = new List<(int, int)>();

    public static UniTask<UIWindow> Open(int shopId, int index) =>
        UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_GiftShopPurchase, (shopId, index), UIManager.ECanvasRoot.Popup);

    protected override void OnInit()
    {
        GameLogic.UI_GiftShopPurchaseBinder.GetComponents(this);
        // The scroll view calls RefreshContent back for each cell it draws.
        ScrollView_ItemList.Init(RefreshContent);
        AddBgClose(() => CloseWindow());
    }

    protected override async void OnShow(object data = null)
    {
        // Any other data, null included, leaves the window showing what it showed before.
        if (!(data is (int shopId, int index))) return;
        if (!ShopManager.Instance.TryGetGood(shopId, index, out var good, out var item)) return;
        Text_ItemName.text = Text_ItemName1.text = CommonUtils.GetLocalizeText(item.NameLocal);
        Text_Price.text = good.PriceCount.ToString();
        // Cleared on each show so that a reopened window does not add to the previous gift's rows.
        _contents.Clear();
        // The whole reward table is scanned, and every row with a matching Id is added, in table
        // order.
        foreach (var row in TableManager.Instance.Tables.Rewards.DataList)
            if (row.Id == item.Param2) _contents.Add((row.ItemID, row.MaxCount));
        foreach (var choice in item.Selections) _contents.Add((choice.Id, choice.Count));
        // TopImg is shown only when the gift has rewards to choose from.
        TopImg.gameObject.SetActive(item.Selections.Count > 0);
        ScrollView_ItemList.ShowList(_contents.Count);
        // A long, so the result can go below zero. For example, an EndTime of 1000 at server time
        // 400 leaves 600 seconds, shown as 0.00:10:00.
        long left = (long)good.EndTime - Gameplay.Net.NetManager.Instance.ServerTime;
        // An EndTime of 0 hides the timer whatever the server time.
        ImageTimeBg.gameObject.SetActive(good.EndTime > 0 && left > 0);
        // Once the offer has run out the text keeps its old value, but its background is hidden.
        if (left > 0) Text_Time.text = System.TimeSpan.FromSeconds(left).ToString(@"d\.hh\:mm\:ss");
        // The texts and list are set before the first await, so they show while the icons are
        // still loading.
        Image_ItemIcon.sprite = await LoadAssetAsync<Sprite>(item.IconPath);
        Image_Price.sprite = await LoadAssetAsync<Sprite>(CommonUtils.GetItemPath((int)good.PriceId));
    }

    void RefreshContent(GameObject cell, int index)
    {
        // The index comes from the scroll view, which ShowList sized to _contents.Count.
        var (id, count) = _contents[index];
        CommonUtils.GetComponent<TMP_Text>(cell, "Text_Count").text = count.ToString();
        CommonUtils.GetComponent<TMP_Text>(cell, "Text_Name").text = CommonUtils.GetItemName(id);
        var icon = CommonUtils.GetComponent<Image>(cell, "Image_Icon");
        // The load is not awaited: the cell's texts are set at once and its sprite arrives later.
        AssetManager.Instance.LoadAssetAsync<Sprite>(CommonUtils.GetItemPath(id), sprite => icon.sprite = sprite).Forget();
    }
}
