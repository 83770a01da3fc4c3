namespace GameWrapper.Pay
{
    /// <summary>
    /// A pay channel's service. The two services take their order fields in different orders: the
    /// debugger service takes a refund flag after the slot index, the WeChat service a param before
    /// the shop id. Each implements one form; the other form forwards to it.
    /// </summary>
    public interface IPaymentService
    {
        void Initialize();
        bool IsAppInitialized();
        bool IsPaying();
        void OnPaymentCallback(string result);
        void OnApplicationPause(bool pauseStatus);

        void BuyGoods(string currencyID, int count, int itemID, int shopID, int goodsID, int index, bool isRefundPunish)
            => BuyGoods(currencyID, count, itemID, 0, shopID, goodsID, index);

        void BuyGoods(string currencyID, int count, int itemID, int param, int shopID, int goodsID, int index)
            => BuyGoods(currencyID, count, itemID, shopID, goodsID, index, false);
    }
}
