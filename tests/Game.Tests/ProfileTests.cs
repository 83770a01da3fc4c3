// Profile, tasks, sign-in, notices, team conditions: server replies are fed to the client's handlers.
using System;
using System.Collections.Generic;
using Gameplay;
using Gameplay.Net;
using Google.Protobuf;
using NORSANIX;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using MSGID = FENRATIA.MSGID;

using static Game.Tests.TestKit;

namespace Game.Tests
{
    /// <summary>
    /// The Engine collection makes xUnit run these tests one after another rather than in parallel
    /// with other classes in the collection, since they all share the NetManager, UIManager and
    /// event singletons.
    /// </summary>
    [Collection("Engine")]
    public class ProfileTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so NetManager.Init runs before every test's
        /// first fed message.
        /// </summary>
        public ProfileTests() => NetManager.Instance.Init();


        /// <summary>
        /// Builds the generic operation-result reply, which carries the id of the request it
        /// answers and the result code, both cast to uint, and feeds it to the client's
        /// GCltOpResult handler.
        /// </summary>
        static void OpResult(MSGID request, NORSANIX.OpResult result) => Feed(MSGID.GCltOpResult, new G_Clt_OpResult { MsgId = (uint)request, Result = (uint)result });
        // The task window's OnShow waits half a second (async void): frames let it finish.
        static UIWindow OpenTasks(object page = null)
        {
            // Blocks on the async open and passes the optional page through. The eight 0.1-second
            // frames give 0.8 s of engine time, which is more than the half second the window
            // waits.
            var window = UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_MissionPannel, page).GetAwaiter().GetResult();
            for (int i = 0; i < 8; i++) EngineLoop.Frame(0.1f);
            return window;
        }

        /// <summary>
        /// A window that was never loaded gives null, and "== true" turns that into false, so never
        /// loaded and loaded but hidden both count as not open.
        /// </summary>
        static bool IsOpen(string name) => UIManager.Instance.GetLoadedWindowByPath(name)?.IsShow() == true;

        static void Player(uint level, uint exp, string name)
        {
            // PropId and PropValue are parallel lists matched by position: Level = level, Exp =
            // exp, ActorId = 77. IsAll marks the push as a full snapshot. The 77 is what the
            // profile's uid label is expected to show.
            var pb = new G_Clt_ActorBase { IsAll = true, PropId = { (uint)ActorProp.Level, (uint)ActorProp.Exp, (uint)ActorProp.ActorId }, PropValue = { level, exp, 77 } };
            // String properties such as the nickname travel in their own id/value pair of lists,
            // apart from the numeric ones.
            pb.SpropId.Add((uint)ActorProp.Nickname);
            pb.SpropValue.Add(name);
            Feed(MSGID.GCltActorBase, pb);
        }

        [Fact]
        public void ProfileShowsThePlayerAndTheNewNameOnlyAfterTheServerAcceptsIt()
        {
            Player(3, 150, "Alpha");
            var profile = (UI_PlayerInfoController)UI_PlayerInfoController.Open().GetAwaiter().GetResult();
            // One tuple compares name, level, uid and experience fill at once. The uid "77" comes
            // from the ActorId fed by Player.
            Assert.Equal(("Alpha", "3", "77", 0.5f), (profile.Text_PlayerName.text, profile.Text_Level.text, profile.Text_Uid.text, profile.Image_ExpCircle.fillAmount));

            profile.Button_EditName.OnPointerClick(new PointerEventData());
            var edit = (UI_EditTeamNameController)UIManager.Instance.GetLoadedWindowByPath(UINameConst.UI_WriteTeamName);
            edit.InputField_TeamName.text = "Bad Name!";
            // Assigning "Bad Name!" reads back as "BadName", so the field drops the space and the
            // '!' as the text is set.
            Assert.Equal("BadName", edit.InputField_TeamName.text);
            Tap(edit, "MainNode/Button_Confirm");
            // Confirm does not send the nickname yet. It first sends the filtered text for a
            // string check.
            Assert.Equal("BadName", Sent<MSG_Clt_G_StringCheck>(MSGID.CltGStringCheck).mPB.Content);
            OpResult(MSGID.CltGStringCheck, NORSANIX.OpResult.TxtHasInvalidChar);
            // An invalid-character reply clears the field and leaves the edit window open for
            // another try.
            Assert.Equal("", edit.InputField_TeamName.text);
            Assert.True(edit.IsShow());

            edit.InputField_TeamName.text = "Bravo";
            Tap(edit, "MainNode/Button_Confirm");
            OpResult(MSGID.CltGStringCheck, NORSANIX.OpResult.Ok);
            // Only the Ok string-check reply closes the edit window and sends SetNickname, with
            // the lobby scene type.
            Assert.False(IsOpen(UINameConst.UI_WriteTeamName));
            var set = Sent<MSG_Clt_G_SetNickname>(MSGID.CltGSetNickname).mPB;
            Assert.Equal(("Bravo", (uint)SetNickNameType.Lobby), (set.Nickname, set.SceneType));
            // The profile still shows the old name after the request is sent, because it changes
            // only on the server's reply.
            Assert.Equal("Alpha", profile.Text_PlayerName.text);

            // The server's actor push with the new name and the Ok for SetNickname together bring
            // the label to "Bravo".
            Player(3, 150, "Bravo");
            OpResult(MSGID.CltGSetNickname, NORSANIX.OpResult.Ok);
            Assert.Equal("Bravo", profile.Text_PlayerName.text);
            profile.CloseWindow();
        }

        static void Tasks(bool all, params (uint id, TaskState state)[] tasks)
        {
            // A full list (all = true) replaces the client's tasks, while a partial one updates
            // only the listed tasks.
            var pb = new G_Clt_ActorTask { IsAll = all };
            foreach (var t in tasks) pb.Infos.Add(new MSG_TaskInfo { Id = t.id, Status = (uint)t.state });
            // The counter entry (id 2, count 2) goes only with full lists, so a partial update
            // leaves counters as they were.
            if (all) pb.Counts.Add(new MSG_TaskCount { Id = 2, Count = 2 });
            Feed(MSGID.GCltActorTask, pb);
        }

        [Fact]
        public void ClaimingAFinishedTaskAddsItsActivityPoints()
        {
            // Of the four tasks, 101 is finished but unclaimed, 102 and 301 are in progress, and
            // 103 is already claimed.
            Tasks(true, (101, TaskState.Available), (102, TaskState.Uncompleted), (103, TaskState.Claimed), (301, TaskState.Uncompleted));
            var window = OpenTasks();
            const string tabs = "UI_LiuHaiRight/Image_MissionBG/Image_TopBtnBG/";
            var rows = window.GetComponent<Transform>(tabs + "PhxhScrollView/Viewport/Content");
            // The rows are read from children 1 and 2 of the scroll content. The first holds the
            // finished task and the second the one in progress.
            GameObject first = rows.GetChild(1).gameObject, second = rows.GetChild(2).gameObject;
            var red = window.FindObj(tabs + "Toggle_Tab0/UI_RedPoint");
            Assert.Equal("1/1", CommonUtils.GetComponent<TMP_Text>(first, "Text_Progress").text);
            // The task still in progress is listed after the finished one.
            Assert.Equal("2/3", CommonUtils.GetComponent<TMP_Text>(second, "Text_Progress").text);
            // The tab's red point is lit while a finished task waits to be claimed.
            Assert.True(red.activeSelf);

            CommonUtils.GetComponent<Button>(first, "Button_Claim").OnPointerClick(new PointerEventData());
            // The claim button of the first row asks for task 101.
            Assert.Equal(101u, Sent<MSG_Clt_G_TaskClaim>(MSGID.CltGTaskClaim).mPB.TaskId);
            // The server's answer to the claim is replayed in order: the reward item list, the bag
            // update with the new counts, then a partial task push marking 101 claimed.
            Feed(MSGID.GCltItemList, new G_Clt_ItemList { ItemSource = 0, ItemId = { 11, 1002 }, ItemCount = { 20, 500 } });
            Feed(MSGID.GCltActorItem, new G_Clt_ActorItem { Infos = { new MSG_ItemInfo { Id = 11, Count = 20 }, new MSG_ItemInfo { Id = 1002, Count = 500 } } });
            Tasks(false, (101, TaskState.Claimed));

            // Item 11's count of 20 becomes the activity progress, shown as 20 inside size and
            // colour rich-text tags, over 100.
            Assert.Equal("<size=60><color=#E7EB06>20</color></size>/100", window.GetComponent<TMP_Text>("UI_LiuHaiRight/Image_MissionBG/Left/Text_Progress").text);
            // The claimed task goes after the one in progress.
            Assert.False(CommonUtils.GetGameObject(second, "Button_Claim").activeSelf);
            // The claimed task has moved to the second row, where the claimed image replaces the
            // claim button.
            Assert.True(CommonUtils.GetGameObject(second, "Image_Claimed").activeSelf);
            // Task 101 was the only claimable task, so the tab's red point goes out once it is
            // claimed.
            Assert.False(red.activeSelf);
            window.CloseWindow();
        }

        [Fact]
        public void ClaimAllAsksOnlyForTheListsWithFinishedTasks()
        {
            // Only 301 is finished. 101 and 401 are still in progress.
            Tasks(true, (101, TaskState.Uncompleted), (301, TaskState.Available), (401, TaskState.Uncompleted));
            var window = (UI_MissionPannelController)OpenTasks(0);
            // On page 0 no task is finished, so the claim-all button stays hidden.
            Assert.False(window.Button_GetAll.gameObject.activeSelf);
            // Gets the claim-all message object before the tap and empties its type list, so the
            // later assertion sees only the types this tap adds.
            var claimAll = Sent<MSG_Clt_G_TaskClaimAll>(MSGID.CltGTaskClaimAll).mPB;
            claimAll.TaskTypes.Clear();

            window.SwitchToPage(2);
            Tap(window, "UI_LiuHaiRight/Image_MissionBG/DownBtn/Button_GetAll");
            // Only the list holding a finished task is named in the request, here the achievement
            // type.
            Assert.Equal(new uint[] { (uint)FunctionType.AchievementTask }, claimAll.TaskTypes);
            window.CloseWindow();
        }

        [Fact]
        public void NoMissionImageGoesWhenTheAchievementTabIsTapped()
        {
            Tasks(true, (301, TaskState.Uncompleted));
            var window = (UI_MissionPannelController)OpenTasks(0);
            // Task 301 is not listed on page 0, so that page shows the no-mission image.
            Assert.True(window.Image_NotMission.gameObject.activeSelf);

            window.Toggle_Tab2.OnPointerClick(new PointerEventData());
            Assert.True(window.Toggle_Tab2.isOn);
            // Tapping the achievement tab both turns it on and hides the no-mission image.
            Assert.False(window.Image_NotMission.gameObject.activeSelf);
            window.CloseWindow();
        }

        [Fact]
        public void DueSignInOpensTheDailyBonusOnceADay()
        {
            var noon = new DateTimeOffset(DateTime.Today.AddHours(12));
            // Today's 05:00 as Unix seconds is the sign-in day start, which the sign-time values
            // below are measured against.
            var dayStart = (uint)new DateTimeOffset(DateTime.Today.AddHours(5)).ToUnixTimeSeconds();
            // Pairs the current local timestamp with t, so the client takes t as the server's
            // current time.
            void ServerTime(DateTimeOffset t) => NetManager.Instance.SetTime(TimeUtils.GetTimestampMilliseconds(), (ulong)t.ToUnixTimeMilliseconds());
            void Logic(uint days, uint signDay) => Feed(MSGID.GCltActorLogic, new G_Clt_ActorLogic
            { Datas = { new MSG_LogicUint { Id = (uint)LogicID.SignCount, Value = days }, new MSG_LogicUint { Id = (uint)LogicID.SignTime, Value = signDay } } });
            int opened = 0;
            // Counts only the openings of the daily-bonus window among all window-open events.
            Action<string> onOpen = name => opened += name == UINameConst.UI_DailyBonus ? 1 : 0;
            EventManager.Instance.Register(EventManager.EventName.UIWindowOpen, onOpen);
            // The sign-in manager is set up before the player and time pushes, so it sees them.
            SignUpManager.Instance.Init();
            Player(3, 0, "Alpha");
            ServerTime(noon);

            // Three days signed, and the last sign was at yesterday's 05:00 (dayStart - 86400), so
            // a sign-in is due today.
            Logic(3, dayStart - 86400);
            EventManager.Instance.Send(EventManager.EventName.UIWindowOpen, UINameConst.UI_MainPanel);
            UIManager.Instance.CloseWindow(UINameConst.UI_DailyBonus);
            EventManager.Instance.Send(EventManager.EventName.UIWindowOpen, UINameConst.UI_MainPanel);
            // Opening the main panel a second time on the same day does not reopen the bonus, so
            // the count stays at 1.
            Assert.Equal(1, opened);

            // After signing, the count is 4 and the sign time is today's 05:00, so no sign-in is
            // due.
            Logic(4, dayStart);
            EventManager.Instance.Send(EventManager.EventName.UIWindowOpen, UINameConst.UI_MainPanel);
            var sign = SignUpManager.Instance.GetAccumulateSignObj();
            Assert.Equal((1, 4, false), (opened, sign.AccumulateCount, sign.IsNeedToShow));
            // ItemList is indexed with the accumulated count. Index 4 is zero-based, so it is the
            // fifth entry.
            Assert.Equal(1002, sign.ItemList[sign.AccumulateCount].Id);

            // One day later, the same sign time of today's 05:00 is a day old, so the main panel
            // opens the bonus again.
            ServerTime(noon.AddDays(1));
            Logic(4, dayStart);
            EventManager.Instance.Send(EventManager.EventName.UIWindowOpen, UINameConst.UI_MainPanel);
            Assert.Equal(2, opened);
            UIManager.Instance.CloseWindow(UINameConst.UI_DailyBonus);
            // Server time is set back to now and the handler is unregistered, so later tests
            // neither run a day ahead nor add to this counter.
            ServerTime(DateTimeOffset.Now);
            EventManager.Instance.Unregister(EventManager.EventName.UIWindowOpen, onOpen);
        }

        [Fact]
        public void ScrollingNoticeRunsAsOftenAsTheLoopCount()
        {
            // The dictionary is keyed by window instance, so a window shown over many frames
            // counts once. Two values mean two separate showings.
            var shown = new Dictionary<UIWindow, string>();
            Feed(MSGID.GCltHorseLight, new G_Clt_HorseLight { Content = "Maintenance at 02:00" });
            // 400 frames of 0.1 s give 40 s of engine time. Both the engine loop and the UI
            // manager's update are advanced each frame.
            for (int i = 0; i < 400; i++)
            {
                var w = UIManager.Instance.GetLoadedWindowByPath(UINameConst.UIScrollNotice);
                if (w != null && w.IsShow()) shown[w] = w.GetComponent<TMP_Text>("Image_Bg/Text_Notice").text;
                EngineLoop.Frame(0.1f);
                UIManager.Instance.Update(0.1f);
            }
            Assert.Equal(new[] { "Maintenance at 02:00", "Maintenance at 02:00" }, shown.Values);
            // After both runs the notice window is no longer shown.
            Assert.False(IsOpen(UINameConst.UIScrollNotice));
        }

        [Fact]
        public void ReadingANoticeLoadsItsPageAndPutsOutItsRedPoint()
        {
            // Opens the notice window at notice 2.
            var window = UI_NoticeController.Open(2).GetAwaiter().GetResult();
            const string content = "Image_NoticeBG/ContentRoot/Viewport/Content/";
            var web = window.GetComponent<UniWebView>(content + "TextContent");
            Assert.Equal("Winter event", window.GetComponent<TMP_Text>(content + "ImageTitle/TextActivityName").text);
            Assert.StartsWith("<html><body><p>Sign in every day", web.Html);
            Assert.True(web.IsShown);
            // Opening notice 2 has already cleared its red-point message count.
            Assert.Equal(0, NoticeManager.Instance.GetNoticeDataForDisplay(2).RedPointNodeNotice.MessageCount);

            Tap(window, "Image_NoticeBG/Notices/SystemNotice/ButtonNormal");
            // The system notice's page is checked for the mail link's click handler, inserted into
            // the HTML.
            Assert.Contains("onclick=\"handleEmailClick('support@localhost'); return false;\"", web.Html);
            Assert.Equal("Server maintenance", window.GetComponent<TMP_Text>(content + "ImageTitle/TextActivityName").text);
            Tap(window, "Image_NoticeBG/Button_Close");
            // Closing the window also hides the web view, which is not hidden with it otherwise.
            Assert.False(web.IsShown);
        }

        [Fact]
        public void TeamConditionsFollowTheTeamsTheServerPushes()
        {
            // Characters 1 and 2 and vehicles 900 and 901 are owned. Team 0 below holds 1, 2 and
            // 900.
            Feed(MSGID.GCltActorCharacter, new G_Clt_ActorCharacter { IsAll = true,
                Infos = { new MSG_CharacterInfo { Id = 1, Level = 10, BreakLevel = 2, AwakeLevel = 1 }, new MSG_CharacterInfo { Id = 2, Level = 5 } },
                Vehicles = { new MSG_VehicleInfo { Id = 900 }, new MSG_VehicleInfo { Id = 901 } } });
            Feed(MSGID.GCltActorTeam, new G_Clt_ActorTeam { IsAll = true, Infos = { new MSG_TeamInfo { Index = 0, UnitIds = { 1, 2, 900 } } } });
            var results = new List<bool>();
            var reactor = Framework.Condition.ConditionReactor.Instance;
            // The rule string joins two conditions with ';', each written as name:comma-separated
            // arguments. The callback records each reported result.
            int id = reactor.AddReaction("TeamTrainingLevel:1,2,1,10;TeamVehicleCount:2,3", (ok, _, _) => results.Add(ok));
            // Parse returns (condition, arguments) pairs. This string gives one pair.
            var (vehicles, args) = Framework.Condition.ConditionReactor.Parse("TeamVehicleCount:2,3")[0];
            // With only team 0 pushed, this condition's progress is 0.
            Assert.Equal(0f, vehicles.GetProgress(args));

            // This push has no IsAll and adds team 1, with character 1 and vehicle 901, next to
            // team 0.
            Feed(MSGID.GCltActorTeam, new G_Clt_ActorTeam { Infos = { new MSG_TeamInfo { Index = 1, UnitIds = { 1, 901 } } } });
            Assert.Equal(1f, vehicles.GetProgress(args));
            // Two reports: false when the reaction is added, then true after the team push.
            Assert.Equal(new[] { false, true }, results);
            // A single-value argument list, where the parsed form has two, makes Check throw.
            Assert.Throws<Framework.Condition.ConditionException>(() => vehicles.Check(new List<float> { 1 }));
            // The reaction is removed, so it no longer fires on later tests' team pushes.
            reactor.RemoveReaction(id);
        }
    }
}
