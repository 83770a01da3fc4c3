using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Buying one shop good for currency: the good's item, the count to buy (1 up to what the
/// currency held pays for) with its total price (nothing opens it, so its purchase is not bound).
/// </summary>
public class UI_ExChangeShopPurchaseController : UIWindow
{
    public Image Image_ItemIcon;
    public TMP_Text Text_ItemPrice;
    public TMP_Text Text_TopDesc;
    public TMP_Text Text_ItemDesc;
    public Image Image_BtnBar;
    public TMP_Text Text_BuyCount;
    public TMP_Text Text_Num;
    public TMP_InputField Text_NumInputField;
    public Button Button_Min;
    public Button Button_Minus;
    public Button Button_Max;
    public Button Button_Plus;
    public TMP_Text Text_HoldingNum;
    public Button Button_Purchase;
    public TMP_Text Text_Buy;
    public TMP_Text Text_PriceDesc;
    public TMP_Text Text_Price;
    public Image Image_Price;
    public Image Image_TopBlackBar;
    public Image Image_BottomBlackBar;

    int _count = 1;
    NORSANIX.MSG_ShopItem _good;

    /// <summary>Opens the purchase of the good at index of the shop's list (Actor.Shop).</summary>
    public static UniTask<UIWindow> Open(int shopId, int index) =>
        UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_ExChangeShopPurchase, (shopId, index), UIManager.ECanvasRoot.Popup);

    protected override void OnInit()
    {
        GameLogic.UI_ExChangeShopPurchaseBinder.GetComponents(this);
        BindButton(Button_Min, () => SetCount(1));
        BindButton(Button_Minus, () => SetCount(_count - 1));
        BindButton(Button_Plus, () => SetCount(_count + 1));
        BindButton(Button_Max, () => SetCount(int.MaxValue));
        AddBgClose(() => CloseWindow());
    }

    protected override async void OnShow(object data = null)
    {
        if (!(data is (int shopId, int index))) return;
        if (!ShopManager.Instance.TryGetGood(shopId, index, out _good, out var item)) return;
        Text_TopDesc.text = CommonUtils.GetLocalizeText(item.NameLocal);
        Text_ItemDesc.text = CommonUtils.GetLocalizeText(item.IntroductionKey);
        Text_HoldingNum.text = CategoryManager.Instance.GetItemCount(item.ID).ToString();
        Text_ItemPrice.text = _good.PriceCount.ToString();
        SetCount(1);
        Image_ItemIcon.sprite = await LoadAssetAsync<Sprite>(item.IconPath);
        Image_Price.sprite = await LoadAssetAsync<Sprite>(CommonUtils.GetItemPath((int)_good.PriceId));
    }

    /// <summary>The count stays within 1 and what the held currency pays for (and what is left to buy).</summary>
    void SetCount(int count)
    {
        long max = _good.PriceCount == 0 ? 999 : CategoryManager.Instance.GetItemCount((int)_good.PriceId) / _good.PriceCount;
        if (_good.MaxPurchaseCount >= 0) max = System.Math.Min(max, _good.MaxPurchaseCount - _good.PurchasedCount);
        _count = (int)System.Math.Max(1, System.Math.Min(count, max));
        Text_Num.text = _count.ToString();
        Text_Price.text = ((long)_good.PriceCount * _count).ToString();
    }
}
