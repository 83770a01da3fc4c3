// Items and pay through the windows: requests go out through the message pool (no
// server here), the server's replies are fed to their handlers, and pay services answer unpaid.
using System.Linq;
using Google.Protobuf;
using Gameplay.Net;
using NORSANIX;
using UnityEngine.UI;
using Xunit;
using MSGID = FENRATIA.MSGID;

using static Game.Tests.TestKit;

namespace Game.Tests
{
    /// <summary>
    /// The same "Engine" collection as the AI tests, so xUnit runs them one after another rather
    /// than alongside each other.
    /// </summary>
    [Collection("Engine")]
    public class ItemsShopTests
    {
        public ItemsShopTests()
        {
            // Net setup runs for each test, since xUnit builds a new instance for each.
            NetManager.Instance.Init();
            // Rewards that other tests left waiting are not this test's.
            while (RewardQueueManager.Instance.TryNext(out _)) { }
            // Closes a get-item window that another test may have left open.
            UIManager.Instance.CloseWindow(UINameConst.UI_GetItemWindow);
        }

        /// <summary>
        /// Takes id/count pairs. For example, Hold(2003, 1, 1003, 40) sends two infos (2003×1 and
        /// 1003×40) through the server item handler. An odd number of arguments throws on the
        /// missing count.
        /// </summary>
        static void Hold(params uint[] idCount)
        {
            var pb = new G_Clt_ActorItem { IsAll = true };
            for (int i = 0; i < idCount.Length; i += 2) pb.Infos.Add(new MSG_ItemInfo { Id = idCount[i], Count = idCount[i + 1] });
            Feed(new MSG_G_Clt_ActorItem(), pb);
        }


        /// <summary>
        /// Gives null if no window of that name is loaded. It throws if the loaded window is not a
        /// T.
        /// </summary>
        static T Open<T>(string name) where T : UIWindow => (T)UIManager.Instance.GetLoadedWindowByPath(name);

        static void Reward(ItemSource source, uint id, uint count) =>
            Feed(new MSG_G_Clt_ItemList(), new G_Clt_ItemList { ItemSource = (uint)source, ItemId = { id }, ItemCount = { count } });

        [Fact]
        public void UsingAnItemSpendsItAndShowsWhatItGave()
        {
            Hold(2003, 3);
            var window = (UI_UsingItemController)UI_UsingItemController.Open(2003, null).GetAwaiter().GetResult();
            Assert.Equal("3", window.Text_have_Normal.text);
            // One tap on add raises the amount to 2 (sent below) before use.
            window.Button_Add_Normal.onClick.Invoke();
            window.Button_Use_Normal.onClick.Invoke();

            // Sent yields the pooled message last sent with that id.
            var use = Sent<MSG_Clt_G_UseItem>(MSGID.CltGUseItem).mPB;
            Assert.Equal((2003u, 2u), (use.Id, use.Count));
            Assert.False(window.IsShow());
            // The server's reply: two drinks spent, 40 energy points given.
            Hold(2003, 1, 1003, 40);
            Reward(ItemSource.UseItem, 1003, 40);
            Assert.Equal(1u, CategoryManager.Instance.GetItemCount(2003));
            var got = Open<UI_GetItemWindowController>(UINameConst.UI_GetItemWindow);
            Assert.Equal("40", got.Text_ItemNum.text);
            got.gameObject.GetComponent<Button>().onClick.Invoke();
            Assert.Null(Open<UIWindow>(UINameConst.UI_GetItemWindow));
        }

        [Fact]
        public void UsingMoreThanHeldIsRefusedAndNothingIsSent()
        {
            Hold(2003, 1);
            // Zeroes the pooled message's id as a marker. If it is still zero afterwards, the
            // refused use sent nothing over it.
            Sent<MSG_Clt_G_UseItem>(MSGID.CltGUseItem).mPB.Id = 0;
            Assert.False(CategoryManager.Instance.UseItem(2003, 2));
            Assert.Equal(0u, Sent<MSG_Clt_G_UseItem>(MSGID.CltGUseItem).mPB.Id);
        }

        [Fact]
        public void ChosenGiftRewardsAreSentAndShownOneByOne()
        {
            Hold(2002, 2);
            var gift = (UI_GiftItemController)UI_GiftItemController.Open(2002, 2).GetAwaiter().GetResult();
            var rows = gift.ScrollView_ItemList_normal.ScrollRect.content;
            rows.GetChild(1).Find("Add").GetComponent<Button>().onClick.Invoke();
            rows.GetChild(3).Find("Add").GetComponent<Button>().onClick.Invoke();
            // Item counts are 1-based children of the list content: rows 1 and 3 are picked.
            rows.GetChild(3).Find("Add").GetComponent<Button>().onClick.Invoke(); // a third pick passes the two held
            Assert.Equal("1", rows.GetChild(3).Find("NumBg/Num").GetComponent<TMPro.TMP_Text>().text);
            gift.Button_Use_Normal.onClick.Invoke();

            var use = Sent<MSG_Clt_G_UseItems>(MSGID.CltGUseItems).mPB;
            Assert.Equal(new uint[] { 1001, 1004 }, use.Ids.ToArray());
            Assert.Equal(new uint[] { 1, 1 }, use.Counts.ToArray());
            // One reply carrying both items, 10 of 1001 and 5 of 1004.
            Feed(new MSG_G_Clt_ItemList(), new G_Clt_ItemList { ItemSource = (uint)ItemSource.UseSelectableChest, ItemId = { 1001, 1004 }, ItemCount = { 10, 5 } });
            var got = Open<UI_GetItemWindowController>(UINameConst.UI_GetItemWindow);
            Assert.Equal("10", got.Text_ItemNum.text);
            // Dismissing the first get-item window brings up the next reward.
            got.gameObject.GetComponent<Button>().onClick.Invoke();
            got = Open<UI_GetItemWindowController>(UINameConst.UI_GetItemWindow);
            Assert.Equal("5", got.Text_ItemNum.text);
            got.CloseWindow();
        }

        [Fact]
        public void AnExchangeWithTooFewCoinsIsRefused()
        {
            Hold(1004, 10);
            var window = UI_ExchangePanelController.Open(1).GetAwaiter().GetResult();
            var exchange = window.FindObj("Image_Bg/ScrollView/Viewport/Content").transform.GetChild(1).Find("Button_Exchange").GetComponent<Button>();
            Assert.Equal("10/50", window.GetComponent<TMPro.TMP_Text>("Image_Bg/DebrailsInfo/TextDebrails").text);
            // The same zero-marker check as above, here on the exchange message.
            Sent<MSG_Clt_G_PatioExchange>(MSGID.CltGPatioExchange).mPB.GachaId = 0;
            exchange.onClick.Invoke();
            Assert.Equal(0u, Sent<MSG_Clt_G_PatioExchange>(MSGID.CltGPatioExchange).mPB.GachaId);

            // Holding 60 updates the shown "held/needed" count in the open window.
            Hold(1004, 60);
            Assert.Equal("60/50", window.GetComponent<TMPro.TMP_Text>("Image_Bg/DebrailsInfo/TextDebrails").text);
            exchange.onClick.Invoke();
            Assert.Equal(1u, Sent<MSG_Clt_G_PatioExchange>(MSGID.CltGPatioExchange).mPB.GachaId);
            window.CloseWindow();
        }

        [Fact]
        public void AGiftCodeSendsTheCodeAndShowsItsAwards()
        {
            var window = (UIGiftCodeController)UIManager.Instance.CreateAndOpenWindow(UINameConst.UIGiftCode).GetAwaiter().GetResult();
            window.InputField_LogIn.text = "WELCOME";
            window.GetComponent<Button>("bg/DuiHuanBtn").onClick.Invoke();
            Assert.Equal("WELCOME", Sent<MSG_Clt_G_GiftCode>(MSGID.CltGGiftCode).mPB.Code);
            // A code the server doesn't know: an error result, no awards.
            var err = new G_Clt_OpResult { MsgId = (uint)MSGID.CltGGiftCode, Result = (uint)OpResult.GiftCodeCodeError }.ToByteArray();
            var result = new MSG_G_Clt_OpResult();
            result.Import(err, 0, err.Length);
            result.Execute(null);
            Assert.Null(Open<UIWindow>(UINameConst.UIGiftCodeAwards));

            // A reward from the GiftCode source is what opens the awards window.
            Reward(ItemSource.GiftCode, 1001, 30);
            var awards = Open<UIGiftCodeAwardsController>(UINameConst.UIGiftCodeAwards);
            Assert.Equal("Item_DiamondX30", awards.GetComponent<TMPro.TMP_Text>("Text_AwardsText").text);
            awards.CloseWindow();
            window.CloseWindow();
        }

        [Fact]
        public void APurchaseStaysUnpaidUnlessTheTestSetsItPaid()
        {
            Hold(1001, 0);
            IAPManager.Instance.Init();
            var diamonds = UI_BuyDiamondController.Open().GetAwaiter().GetResult();
            var content = diamonds.FindObj("Image_BG/RenterelScrollView/Viewport/Content").transform;
            // Buying the second diamond row opens the pay window.
            content.GetChild(1).GetComponent<Button>().onClick.Invoke();
            var pay = (UI_PayWindowController)UIManager.Instance.GetLoadedWindowByPath(UINameConst.UI_Pay);
            Assert.Equal("6", pay.Text_Price.text);

            pay.Toggle_Select_Wechat.isOn = true; // WeChat is absent: refused at once
            pay.Button_Pay.onClick.Invoke();
            Assert.DoesNotContain(BIManager.Instance.Events, e => e.Name == "payment_fail");

            content.GetChild(1).GetComponent<Button>().onClick.Invoke();
            pay = (UI_PayWindowController)UIManager.Instance.GetLoadedWindowByPath(UINameConst.UI_Pay);
            pay.Toggle_Select_Debugger.isOn = true;
            pay.Button_Pay.onClick.Invoke();
            // The debugger pay service answers unpaid, with 403 as the reason.
            Assert.Equal("403", BIManager.Instance.Events.Last(e => e.Name == "payment_fail").Fields["fail_reason"]);
            Assert.False(WaitingForServer.Instance.IsWaiting(WaitingForServer.EventName.Pay));
            // Nothing was paid, so the diamonds stay at 0.
            Assert.Equal(0u, CategoryManager.Instance.GetItemCount(1001));
            // An app store purchase is never checked here (the receipt keys are not decoded): it is not confirmed.
            var product = new UnityEngine.Purchasing.Product(new UnityEngine.Purchasing.ProductDefinition("com.game.diamond60", UnityEngine.Purchasing.ProductType.Consumable)) { receipt = "{}" };
            Assert.Throws<UnityEngine.Purchasing.Security.IAPSecurityException>(() => IAPManager.Instance.Store.ProcessPurchase(new UnityEngine.Purchasing.PurchaseEventArgs(product)));

            HttpHelper.TestService = (url, body) => new WebRequestResult { code = 0, message = "{\"code\":0,\"data\":{\"order_sn\":\"T1\"}}" };
            try { IAPManager.Instance.CheckAndBuyGoods(1, 0, 0, 0, 0, false); }
            finally { HttpHelper.TestService = null; }
            // The order number from the stubbed reply is reported as the successful payment's
            // order id.
            Assert.Equal("T1", BIManager.Instance.Events.Last(e => e.Name == "payment_success").Fields["order_id"]);
            diamonds.CloseWindow();
        }
    }
}
