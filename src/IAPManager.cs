using System.Collections.Generic;
using cfg.ChargeCfg;
using GameWrapper.Pay;
using Gameplay.Pay;

/// <summary>
/// Paid products: the diamond list (from the CurrencyShopCfg table), the chosen pay channel and
/// its service, and the app store (IAPHandle). Every order goes to the channel's service; what is
/// bought arrives from the game server once the order is paid.
/// </summary>
public class IAPManager : Singlenton<IAPManager>, IInitable
{
    public enum PayChannel { Alipay, WeChat, Debugger, AppStore }

    public PayChannel CurrentPayChannel { get; private set; } = PayChannel.Alipay;
    /// <summary>The player's id with the third-party pay service.</summary>
    public string OpenId { get; set; } = "";
    /// <summary>The diamond products, keyed from 1 in table order.</summary>
    public Dictionary<int, DataCurrencyShopCfg> IapShopItem { get; } = new Dictionary<int, DataCurrencyShopCfg>();
    /// <summary>Store product id to the product's row id.</summary>
    public Dictionary<string, int> AppleProductDic { get; } = new Dictionary<string, int>();
    readonly HashSet<string> _ownedNonConsumables = new HashSet<string>();
    readonly Dictionary<PayChannel, IPaymentService> _services = new Dictionary<PayChannel, IPaymentService>();
    public IAPHandle Store { get; private set; }

    public void Init()
    {
        IapShopItem.Clear();
        AppleProductDic.Clear();
        var consumable = new List<string>();
        var nonConsumable = new List<string>();
        foreach (var row in TableManager.Instance.Tables.CurrencyShopCfg.DataList)
        {
            if (row.ProductTypes == ProductType.Diamond) IapShopItem[IapShopItem.Count + 1] = row;
            if (string.IsNullOrEmpty(row.ProductId)) continue;
            AppleProductDic[row.ProductId] = row.Id;
            (row.Consumable ? consumable : nonConsumable).Add(row.ProductId);
        }
        _services[PayChannel.Debugger] = new DebuggerServiceImpl();
        _services[PayChannel.WeChat] = new WxPayServiceImpl();
        foreach (var service in _services.Values) service.Initialize();
        Store = new IAPHandle { ConsumableGoods = consumable, NonConsumableGoods = nonConsumable };
        Store.InitIap();
    }

    public void Release() => _services.Clear();

    public void SetCurrentPayChannel(PayChannel channel) => CurrentPayChannel = channel;

    public bool OwnedNonConsumableGood(string productId) => _ownedNonConsumables.Contains(productId);

    public IPaymentService GetService(PayChannel channel) => _services.TryGetValue(channel, out var s) ? s : null;

    /// <summary>
    /// Orders one of a paid product through the current channel: refused with a tip when the
    /// channel has no working service, ignored while that service is still paying.
    /// </summary>
    public void CheckAndBuyGoods(int currencyID, int itemID, int shopID, int goodsID, int index, bool isRefundPunish)
    {
        var service = GetService(CurrentPayChannel);
        if (service == null || !service.IsAppInitialized())
        {
            DebugUtil.LogWarning("IAPManager: pay channel {0} is not available", CurrentPayChannel);
            UITipsManager.ShowTips(CommonUtils.GetLocalizeText("Pay_not_buy"), EShowTipType.Error);
            return;
        }
        if (service.IsPaying()) return;
        var cfg = TableManager.Instance.Tables.CurrencyShopCfg.GetOrDefault(currencyID);
        var key = PurchaseOrderBITracker.MakeKey(currencyID.ToString(), 1, itemID, shopID, goodsID, index);
        PurchaseOrderBITracker.CachePending(key, new PurchaseOrderBITracker.PendingOrderInfo()
            .Add("payment_channel", CurrentPayChannel.ToString()).Add("product_purchase_id", currencyID)
            .Add("product_name", cfg?.Name).Add("amount", cfg?.NowPriceRMB ?? 0));
        service.BuyGoods(currencyID.ToString(), 1, itemID, shopID, goodsID, index, isRefundPunish);
    }
}
