// The item, gift-code, sign-in and legion jobs through the client's own code and socket
// against the game-server stand-in, in-process on a free port.
using System;
using System.Linq;
using Gameplay;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Gameplay.Legion;
using Gameplay.Net;
using NORSANIX;
using UnityEngine;
using Xunit;
using static Game.Tests.NetTests;

namespace Game.Tests
{
    /// <summary>
    /// The Engine collection makes xUnit run these tests one after another, since they share the
    /// client singletons and the socket.
    /// </summary>
    [Collection("Engine")]
    public class StandInJobsTests : IDisposable
    {
        public StandInJobsTests()
        {
            NetManager.Instance.Init();
            // TryNext is called until it returns false, which empties any rewards queued by
            // earlier tests so their popups do not show up here.
            while (RewardQueueManager.Instance.TryNext(out _)) { }
        }

        public void Dispose()
        {
            // Runs after each test: closes the client socket and the item popup a reward may have
            // left open.
            NetManager.Instance.CloseClient();
            UIManager.Instance.CloseWindow(UINameConst.UI_GetItemWindow);
        }

        /// <summary>
        /// Reads the client's own count, which changes only once the server's pushes arrive. That
        /// is why checks wait with Pump.
        /// </summary>
        static uint Held(int id) => CategoryManager.Instance.GetItemCount(id);

        static (GameServer.Server, uint) Player(string name)
        {
            var server = LoggedIn(name);
            return (server, server.GetAccount(LoginType.Phxh, name).ActorId);
        }

        [Fact]
        public void ItemsAreUsedByTheirRowsAndPatioCoinsExchanged()
        {
            var (server, actor) = Player("user");
            // Sets the count directly in the server's account, not through a push.
            server.GetAccount(LoginType.Phxh, "user").Items[1003] = 0; // a new account's full energy spent
            server.Give(actor, 2003, 3);
            server.Give(actor, 2002, 1);
            server.Give(actor, 1004, 50);
            // Waits on the last of the three gifts before using any of them.
            Assert.True(Pump(() => Held(1004) == 50));
            Assert.True(CategoryManager.Instance.UseItem(2003, 2)); // energy drinks: 20 points each
            // Two drinks at 20 each: 0 + 2 × 20 = 40, with 3 − 2 = 1 drink left.
            Assert.True(Pump(() => Held(1003) == 40));
            Assert.Equal(1u, Held(2003));
            // This overload passes the chosen entries as parallel arrays: count 1 of item 1004. 50
            // coins + 5 = 55.
            Assert.True(CategoryManager.Instance.UseItem(2002, new uint[] { 1 }, new uint[] { 1004 })); // the chosen 5 patio coins
            Assert.True(Pump(() => Held(1004) == 55));
            NetHelper.PatioExchange(1, 1);
            Assert.True(Pump(() => Actor.Instance.Character.Characters.ContainsKey(102)));
            // The exchange brings character 102 and leaves 5 of the 55 coins, so it cost 50.
            Assert.Equal(5u, Held(1004));
            server.Stop();
        }

        [Fact]
        public void AClaimedGiftIsUsedFromItsRewardCellAndItsRewardsReachTheBag()
        {
            var server = LoggedIn("claimer");
            var tasks = UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_MissionPannel).GetAwaiter().GetResult();
            // The eight 0.1-second frames give 0.8 s of engine time, more than the window's
            // half-second wait.
            for (int i = 0; i < 8; i++) UnityEngine.EngineLoop.Frame(0.1f); // the task window's OnShow waits half a second
            // The row path matches the first cloned row under the list, which is the one claimed
            // here.
            const string list = "UI_LiuHaiRight/Image_MissionBG/Image_TopBtnBG/PhxhScrollView/Viewport/Content", row = list + "/Item(Clone)/";
            TestKit.Tap(tasks, row + "Button_Claim"); // the day's login task: a supply box
            Assert.True(Pump(() => Held(2001) == 1));
            // Claimed, the login task's row goes below those still in progress.
            var content = tasks.FindObj(list).transform;
            // The row is found again by its description among the active rows, because it moves
            // after the claim.
            var claimed = Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).gameObject)
                .First(r => r.activeSelf && CommonUtils.GetComponent<TMPro.TMP_Text>(r, "Text_Desc")?.text == "Task_Daily_Login");
            // Tapping the reward cell opens the item-use window, whose use button opens the gift
            // window. That window's special use opens the box.
            CommonUtils.GetComponent<Button>(claimed, "GenericItem").OnPointerClick(new PointerEventData());
            TestKit.Tap(UIManager.Instance.GetLoadedWindowByPath(UINameConst.UI_UsingItem), "MainNode/SourceNode/content/Button_Use");
            TestKit.Tap(UIManager.Instance.GetLoadedWindowByPath(UINameConst.UI_GiftItem), "MainNode/SpecialNode/Button_Use_Special");
            Assert.True(Pump(() => Held(1002) == 100 && Held(1001) == 5)); // the box's Rewards row
            // Opening the box uses it up.
            Assert.Equal(0u, Held(2001));
            tasks.CloseWindow();
            server.Stop();
        }

        [Fact]
        public void AGiftCodeGivesItsRewards()
        {
            var server = LoggedIn("gifted");
            var window = (UIGiftCodeController)UIManager.Instance.CreateAndOpenWindow(UINameConst.UIGiftCode).GetAwaiter().GetResult();
            window.InputField_LogIn.text = "WELCOME";
            TestKit.Tap(window, "bg/DuiHuanBtn");
            // Waits for the awards window, which opens only after the server's answer to the code.
            Assert.True(Pump(() => UIManager.Instance.GetLoadedWindowByPath(UINameConst.UIGiftCodeAwards) != null));
            var awards = UIManager.Instance.GetLoadedWindowByPath(UINameConst.UIGiftCodeAwards);
            Assert.Equal("Item_GoldX100, Item_DiamondX5", awards.GetComponent<TMPro.TMP_Text>("Text_AwardsText").text);
            awards.CloseWindow();
            // The rewards are in the bag once the awards window has been shown.
            Assert.Equal((100u, 5u), (Held(1002), Held(1001)));
            window.CloseWindow();
            server.Stop();
        }

        [Fact]
        public void ANewAccountsMainScreenListsTheSignInDaysGivesDayOnesRewardAndClosesOnATap()
        {
            // The sign-in manager is set up before login, so it handles the sign-in push that
            // comes with it.
            SignUpManager.Instance.Init();
            var server = LoggedIn("signer");
            // The first sign-in table row gives the expected reward for each day.
            var days = TableManager.Instance.Tables.SignCfg.DataList[0].Rewards;
            UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_MainPanel).GetAwaiter().GetResult();
            SignUpManager.Instance.Release(); // the sign-in's push queues no popup for the tests after
            // Waits for day 1's reward from the table to reach the bag.
            Assert.True(Pump(() => Held(days[0].Id) == days[0].Count)); // the sign-in's day 1
            var popup = UIManager.Instance.GetLoadedWindowByPath(UINameConst.UI_GetItemWindow);
            Assert.Equal(days[0].Count.ToString(), popup.GetComponent<TMPro.TMP_Text>("Image_BG/Image_ItemPic/Image_Bar/Text_ItemNum").text);
            var daily = UIManager.Instance.GetLoadedWindowByPath(UINameConst.UI_DailyBonus);
            var cells = daily.FindObj("ImageBG/Reward/ScrollView_Reward/Viewport/Content").transform;
            var shown = new System.Collections.Generic.List<string>();
            // Inactive cells are skipped, so only the shown days are compared with the table's
            // counts in order.
            for (int i = 0; i < cells.childCount; i++)
                if (cells.GetChild(i).gameObject.activeSelf) shown.Add(CommonUtils.GetComponent<TMPro.TMP_Text>(cells.GetChild(i).gameObject, "Text_Count").text);
            Assert.Equal(days.ConvertAll(d => d.Count.ToString()), shown);
            // An empty path taps the window's root, which closes the bonus.
            TestKit.Tap(daily, "");
            Assert.False(daily.IsShow());
            UIManager.Instance.CloseWindow(UINameConst.UI_MainPanel);
            server.Stop();
        }

        [Fact]
        public void AGameMastersLegionReachesItsLeaderWhoseSettingsAreSaved()
        {
            // LegionManager.Init runs before login, so the server's legion pushes are handled.
            LegionManager.Instance.Init();
            var (server, actor) = Player("leader");
            // The legion is created on the server side, and the client learns of it only through
            // the push that Pump waits for.
            Assert.Equal(OpResult.Ok, server.CreateLegion(actor, "Iron"));
            Assert.True(Pump(() => LegionManager.Instance.MyLegion.ID == 1));
            // The creator is the legion's only member and its commander.
            Assert.Equal((1, actor), (LegionManager.Instance.MyLegion.MemberCount, LegionManager.Instance.MyLegion.CommanderID));

            var settings = UI_LegionSettingPanelController.Open().GetAwaiter().GetResult();
            // The head picker shows the legion's own head, on its row and in the large icon, as the settings do.
            const string left = "CorpsSetting/MainNode/Image_Bg/MainLeft/";
            // Tapping the head icon opens the head picker.
            TestKit.Tap(settings, left + "Image_CorpsHead/Image_HeadBg/Image_HeadIcon");
            string Head(string path) => settings.GetComponent<Image>(left + path).sprite.name;
            // The picker's first shown row is child 1 of the scroll content.
            var firstRow = settings.FindObj(left + "Image_ChooseNode/ScrollView_RoleChoose/Viewport/Content").transform.GetChild(1);
            Assert.Equal(Head("Image_CorpsHead/Image_HeadBg/Image_HeadIcon"), firstRow.Find("ImageHeadBg/ImageHeadIcon").GetComponent<Image>().sprite.name);
            firstRow.Find("Button").GetComponent<Button>().OnPointerClick(new PointerEventData());
            Assert.Equal(Head("Image_CorpsHead/Image_HeadBg/Image_HeadIcon"), Head("Image_ChooseNode/HeadUsing/ImageHeadBg/ImageHeadIcon"));
            var name = settings.GetComponent<TMPro.TMP_InputField>("CorpsSetting/MainNode/Image_Bg/MainRight/Image_CorpsName/InputField_LegionName");
            name.text = "Hawks";
            // Setting the text does not raise onEndEdit, so it is raised by hand to store the
            // typed name.
            name.onEndEdit.Invoke(name.text);
            TestKit.Tap(settings, "CorpsSetting/MainNode/Image_Bg/Button_Close");
            // Closing with a changed setting asks for confirmation, and the confirm sends the
            // change.
            TestKit.Tap(UIManager.Instance.GetLoadedWindowByPath(UINameConst.UINoticeTwo), "Image_BG/Button_Confirm");
            Assert.True(Pump(() => LegionManager.Instance.MyLegion.Name == "Hawks"));
            LegionManager.Instance.Release();
            server.Stop();
        }

        [Fact]
        public void TheMainScreensLegionButtonTurnsOnWithTheLegionAndTheSessionEndLosesIt()
        {
            LegionManager.Instance.Init();
            var (server, actor) = Player("member");
            // Clears any legion the client may still hold from an earlier test.
            TestKit.Feed(FENRATIA.MSGID.LgCltLoseLegion, new Lg_Clt_LoseLegion()); // none held from before
            // Reopens the main panel on each call and returns its legion button, so the second
            // account and the re-login each read it afresh.
            GameObject Button() => UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_MainPanel).GetAwaiter().GetResult().FindObj("Button_UI_LegionSettingPanel");
            var button = Button();
            Assert.False(button.activeSelf);
            server.CreateLegion(actor, "Iron");
            // The button turns on from the legion push while the panel stays open.
            Assert.True(Pump(() => button.activeSelf));

            // the session ends (the notice's confirm) and another account, without a legion, logs in on the client
            ReconnectFlow.BackToStart();
            Actor.Instance.StartLogin(LoginType.Phxh, "loner");
            Assert.True(Pump(() => LoginController.Instance.IsLogin));
            // A freshly logged-in account without a legion finds the button off.
            Assert.False(Button().activeSelf);

            // the member again: the server tells it of its legion
            ReconnectFlow.BackToStart();
            Actor.Instance.StartLogin(LoginType.Phxh, "member");
            button = Button();
            // After the member logs in again, the server's push turns the button back on.
            Assert.True(Pump(() => button.activeSelf));
            // The list of open windows is copied first, so closing windows does not change the
            // collection being looped over.
            foreach (var w in System.Linq.Enumerable.ToList(UIManager.Instance.OpenWindows)) w.CloseWindow();
            LegionManager.Instance.Release();
            server.Stop();
        }
    }
}
