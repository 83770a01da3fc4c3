// The shop's display goods with their limits, prices and free red dots; the patio; a scroll view's static content; the faction introduction.
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Shares the engine collection, so these tests never run alongside the others that use the
    /// shared managers and windows.
    /// </summary>
    [Collection("Engine")]
    public class ShopPatioAndFactionTests
    {
        /// <summary>
        /// Every good sits in shop 9001 with PriceCount 7. Limits and prices then depend only on
        /// the id and the count bought.
        /// </summary>
        static ShopItemForDisplay Good(uint id, uint bought) =>
            new ShopItemForDisplay(new ShopItem { id = id, PurchaseCount = bought, PriceCount = 7 }, 9001);

        [Fact]
        public void TableLimitsAndPriceCountDown()
        {
            var box = Good(1, 4);
            // For id 1 with 4 bought: the limit is 10, leaving 10 - 4 = 6. GetPriceCount gives 50,
            // not the 7 set on the ShopItem.
            Assert.Equal((10, 6, 50, false, true), (box.GetMaxPurchaseCount(), box.RemainSoldCount(), box.GetPriceCount(), box.IsFree(), box.CanPurchase()));
            var drink = Good(2, 500);
            // Id 2 still shows 999 remaining after 500 bought, so its purchases are not subtracted
            // from its limit.
            Assert.Equal((999, 999, false), (drink.GetMaxPurchaseCount(), drink.RemainSoldCount(), drink.IsSoldOut()));
            // Id 3 is sold out after a single purchase.
            Assert.True(Good(3, 1).IsSoldOut());
        }

        [Fact]
        public void FreeGoodIsRedUntilSoldOutOrDisposed()
        {
            var root = new RedPointNodeShop(990001);
            var free = Good(3, 0);
            free.InitShopRedNode(root);
            // A free good that is not sold out adds one message to the root node, and Dispose
            // takes it away again.
            Assert.Equal(1, root.MessageCount);
            free.Dispose();
            Assert.Equal(0, root.MessageCount);

            var soldOut = Good(3, 1);
            soldOut.InitShopRedNode(root);
            // Once id 3 has been bought it is sold out, so it adds no red dot and stores no red
            // entry.
            Assert.Equal(0, root.MessageCount);
            Assert.False(ShopManager.Instance.RedStorage.CheckStorageShopItemRed(9001, 3));
        }

        [Fact]
        public void PatioListsEachGoodWithItsPrice()
        {
            var data = new NormalShopDataForGacha();
            data.normalShopItemDatas.Add(new NormalShopItemData { id = 2001, price = 30 });
            data.normalShopItemDatas.Add(new NormalShopItemData { id = 2003, price = 45 });
            var patio = (UI_PatioController)UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_Patio, data).GetAwaiter().GetResult();
            var prices = patio.gameObject.GetComponentsInChildren<TMPro.TextMeshProUGUI>();
            // GetComponentsInChildren returns the texts in hierarchy order, so the prices follow
            // the order of the added data: 30, then 45.
            Assert.Equal(new[] { "30", "45" }, System.Array.ConvertAll(prices, t => t.text));
            patio.CloseWindow();
        }

        [Fact]
        public void ScrollViewsNotFilledAsListsKeepTheirContent()
        {
            var tip = UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_AgeTip).GetAwaiter().GetResult();
            // The age tip's scroll view is not driven as a list, so its text stays active.
            Assert.True(((UI_AgeTipController)tip).Text_Content.gameObject.activeInHierarchy);
            tip.CloseWindow();
        }

        [Fact]
        public void FactionIntroShowsEachFactionsBondTiers()
        {
            var panel = (UICharacterRegionIntroducePanelController)UICharacterRegionIntroducePanelController.Open().GetAwaiter().GetResult();
            var texts = System.Array.ConvertAll(panel.ScrollView_JobIntro.gameObject.GetComponentsInChildren<TMPro.TextMeshProUGUI>(), t => t.name + "=" + t.text);
            // A faction with two bond tiers lists them after a newline, joined by a grey bar. One
            // with a single tier (201) has no separator.
            Assert.Contains("Text_Effective=Bounds_Desc_\n101<color=#797A78>|</color>102", texts);
            Assert.Contains("Text_Effective=Bounds_Desc_\n201", texts);
            panel.CloseWindow();
        }
    }
}
