// PvP, defence layout, operation results, mail and refund punishment: server messages fed to the
// pooled wrappers (Import + Execute) as NetClient does, requests read back from the pool.
using System;
using System.Collections.Generic;
using Framework.Wrapper.Unit;
using Gameplay;
using Gameplay.Net;
using Google.Protobuf;
using NORSANIX;
using Xunit;
using MSGID = FENRATIA.MSGID;
using Name = Framework.EventManager.EventName;

using static Game.Tests.TestKit;

namespace Game.Tests
{
    /// <summary>
    /// xUnit runs classes in the same collection one at a time, so these tests never touch the
    /// shared singletons alongside other engine tests.
    /// </summary>
    [Collection("Engine")]
    public class PvpTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the net manager is initialised before
        /// every test and the client is closed after it.
        /// </summary>
        public PvpTests() => NetManager.Instance.Init();
        public void Dispose() => NetManager.Instance.CloseClient();


        /// <summary>
        /// Collects every payload raised under the event name, in order. The returned list grows as
        /// events fire, so tests check it after feeding messages.
        /// </summary>
        static List<object> Listen(Name name)
        {
            var got = new List<object>();
            EventManager.Instance.Register<object>(name, got.Add);
            return got;
        }

        [Fact]
        public void PvpInformationAndRecordsArrive()
        {
            var refreshed = Listen(Name.OnPvpRecordsRefreshed);
            Feed(MSGID.GCltPvpInformation, new G_Clt_PvpInformation { Score = 1250, Order = 4, Rivals = { new MSG_PvpActor { ActorId = 9, Nickname = "Rival" } } });
            Feed(MSGID.GCltPvpRecords, new G_Clt_PvpRecords { Datas = {
                new MSG_PvpRecord { ActorId = 9, Nickname = "Rival", Win = 1, ScoreChange = 15, IsAttack = 1 },
                new MSG_PvpRecord { ActorId = 11, Nickname = "Other", Win = 0, ScoreChange = -8 } } });

            var pvp = PVPManager.Instance;
            Assert.True(pvp.HasGetInfoSuccess);
            // Score and order come straight from the information message: 1250 and 4.
            Assert.Equal((1250u, 4u), (pvp.score, pvp.order));
            Assert.Equal("Rival", Actor.Instance.Pvp.Rivals[0].Nickname);
            // Only the records message is expected to raise OnPvpRecordsRefreshed, and only once.
            Assert.Single(refreshed);
            // Win = 1 maps to IsWin true. The second record leaves IsAttack unset, so it defaults
            // to 0 and maps to false. ScoreChange keeps its sign, -8.
            Assert.Equal(new[] { (true, 15, true), (false, -8, false) },
                pvp.Records.ConvertAll(r => (r.IsWin, r.ScoreChange, r.IsAttack)));
        }

        [Fact]
        public void DefenceLayoutIsEditedSavedAndReloaded()
        {
            var saved = Listen(Name.OnDefenceSavePrepareUnitSuc);
            var start = new List<PVPUnitInfo> { new PVPUnitInfo { unitID = 101, cellIndex = 5, type = UnitType.Character },
                                                new PVPUnitInfo { unitID = 201, cellIndex = 6, type = UnitType.Vehicle } };
            // The layout arrives inside G_Clt_ActorPvp as the bytes of a serialized set-defence
            // request built with PVPUnitInfo.Pack. The same format is pushed back later from the
            // client's own request.
            Feed(MSGID.GCltActorPvp, new G_Clt_ActorPvp { Datas = new Clt_G_SetDefenceTeamForPvp { TeamData = PVPUnitInfo.Pack(start) }.ToByteString() });

            var prepare = PrepareTeamManager.Instance;
            // Loads the saved layout (101 on cell 5, vehicle 201 on cell 6) into the editor before
            // any change.
            prepare.InitUnitInfos();
            var removed = new List<int>();
            prepare.OnRemoveModel += removed.Add;
            // Adding a unit that is already placed moves it. Cell 5 becomes blank without raising
            // OnRemoveModel, so removed gets no entry for it.
            prepare.AddUnit(new PVPUnitInfo { unitID = 101, cellIndex = 9, type = UnitType.Character });   // moved
            // Placing 102 on an occupied cell displaces the vehicle. That removal reports cell 6,
            // the only entry expected in removed.
            prepare.AddUnit(new PVPUnitInfo { unitID = 102, cellIndex = 6, type = UnitType.Character });   // takes the vehicle's cell
            // Detached so that later edits cannot append to removed.
            prepare.OnRemoveModel -= removed.Add;
            Assert.Equal(new[] { 6 }, removed);
            Assert.True(prepare.CheckIsCellIndexBlank(5));

            PVPManager.Instance.SavePvPDefenderPrepareData(7, prepare.PvpUnitInfos);
            // GetMessage hands back the pooled wrapper for this id, so its mPB still holds what
            // the save wrote.
            var request = ((MSG_Clt_G_SetDefenceTeamForPvp)NetManager.Instance.GetMessage(MSGID.CltGSetDefenceTeamForPvp)).mPB;
            // The unit ids follow the edited layout, 101 then 102. Vehicle 201 is gone.
            Assert.Equal(new uint[] { 101, 102 }, request.UnitIds);
            Assert.Equal(2, PVPManager.Instance.DefendUnits.Count);   // the saved layout is unchanged until the server answers

            // the game server keeps the defence team as sent and pushes it back with the result
            Feed(MSGID.GCltActorPvp, new G_Clt_ActorPvp { Datas = request.ToByteString() });
            // An OpResult naming the save request with Result left at 0 is treated as success. It
            // raises OnDefenceSavePrepareUnitSuc exactly once.
            Feed(MSGID.GCltOpResult, new G_Clt_OpResult { MsgId = (uint)MSGID.CltGSetDefenceTeamForPvp });
            Assert.Single(saved);
            // After the pushback, the stored layout matches the edits: 101 on cell 9 and 102 on
            // cell 6, both characters.
            Assert.Equal(new[] { (101u, 9, UnitType.Character), (102u, 6, UnitType.Character) },
                PVPManager.Instance.DefendUnits.ConvertAll(u => (u.unitID, u.cellIndex, u.type)));
            // The editor is a singleton, so disposing it keeps this layout out of later tests.
            prepare.Dispose();
        }

        /// <summary>
        /// Takes the pooled request for the id, lets the caller fill its payload, then sends it
        /// through the live client.
        /// </summary>
        static void Send(MSGID id, Action<Gameplay.Net.IMessage> fill)
        {
            var request = NetManager.Instance.GetMessage(id);
            fill(request);
            NetManager.Instance.SendMessage(request);
        }

        [Fact]
        public void RefusedRequestShowsItsMessageAndReachesTheEvent()
        {
            // The codes list must be registered before sending, because the reply may arrive
            // during Pump.
            var server = NetTests.LoggedIn("refused");
            var codes = Listen(Name.SendOpResult);
            Send(MSGID.CltMlOpenMail, m => ((MSG_Clt_Ml_OpenMail)m).mPB.Id = 999);   // no such mail
            // Pump runs until the single result code has reached the event, or reports false.
            Assert.True(NetTests.Pump(() => codes.Count == 1));
            var tip = (UIAirViewController)UIManager.Instance.GetLoadedWindowByPath(UINameConst.UIAirView);
            // The tip shows a localization key made of "OpResult_" and the numeric code.
            Assert.Equal("OpResult_" + (uint)OpResult.MailNotExist, tip.Text_Content.text);
            server.Stop();

            // The tip is closed first, so the next check shows whether the quiet code reopened it.
            tip.CloseWindow(false);
            // Fed locally after the server has stopped. PvpTooFast on a PvP start request does not
            // open the tip.
            Feed(MSGID.GCltOpResult, new G_Clt_OpResult { MsgId = (uint)MSGID.CltGPvpStart, Result = (uint)OpResult.PvpTooFast });
            Assert.False(tip.IsShow());   // a code the handler keeps quiet still reaches the event
            // Both codes reach the event in arrival order, boxed as uint.
            Assert.Equal(new object[] { (uint)OpResult.MailNotExist, (uint)OpResult.PvpTooFast }, codes);
        }

        [Fact]
        public void MailArrivesIsReadAndItsAttachmentsAreClaimed()
        {
            var server = NetTests.LoggedIn("mailreader");
            var mails = Actor.Instance.Mail.Mails;
            // The shared mailbox is emptied so that a count of 1 means the server's reply added
            // exactly one mail.
            mails.Clear();
            Send(MSGID.CltMlMailRequest, m => ((MSG_Clt_Ml_MailRequest)m).mPB.NeedAll = true);
            Assert.True(NetTests.Pump(() => mails.Count == 1));
            // The one key in the mailbox is the mail to open and claim.
            ulong id = new List<ulong>(mails.Keys)[0];
            Send(MSGID.CltMlOpenMail, m => ((MSG_Clt_Ml_OpenMail)m).mPB.Id = id);
            // Opening changes the mail's status to Opened and brings Mail.Count down to 0.
            Assert.True(NetTests.Pump(() => mails[id].Status == (uint)MailStatus.Opened && Actor.Instance.Mail.Count == 0));
            server.Stop();

            // the claim's answer as the game server would send it: the items, then the result
            var claims = Listen(Name.GetOrOverlookMailPrize);
            // The items come before the OpResult. The claim event built on the result carries both
            // the mail ids and these items.
            Feed(MSGID.GCltItemList, new G_Clt_ItemList { ItemSource = (uint)ItemSource.MailItem, ItemId = { 3 }, ItemCount = { 50 } });
            Feed(MSGID.GCltOpResult, new G_Clt_OpResult { MsgId = (uint)MSGID.CltMlClaimMailItems, MailId = { id } });

            // Assert.Single both checks that one claim event fired and returns it for the cast.
            var claim = (MailEventUse)Assert.Single(claims);
            Assert.Equal(new[] { id }, claim.listId);
            Assert.Equal((3u, 50u), (claim.itemList.Ids[0], claim.itemList.Counts[0]));
            // Cliamed is spelled as the enum spells it.
            Assert.Equal((uint)MailStatus.Cliamed, mails[id].Status);
            Assert.True(UIManager.Instance.CheckWindowCreated(UINameConst.UI_GetItemWindow));   // the claimed items are shown
            // Drains every queued reward so that no queued window carries over into later tests.
            while (RewardQueueManager.Instance.TryNext(out _)) { }
            UIManager.Instance.CloseWindow(UINameConst.UI_GetItemWindow);
        }

        [Fact]
        public void RefundPunishmentCountsDownToTheEndOfTheSession()
        {
            var refunds = RefundPunishManager.Instance;
            // ServerTime is in whole seconds, which is why the end time is now + 100.
            uint now = NetManager.Instance.ServerTime;
            Feed(MSGID.GCltRefundPunish, new G_Clt_RefundPunish { Level = 1, Amount = 30, Products = { "gems_30" }, CountdownEndTime = now + 100 });
            // 99 is allowed because a second may tick between reading now and reading the
            // remaining time.
            Assert.InRange(refunds.RemainingSeconds, 99u, 100u);
            var notice = (UINoticeOneController)UIManager.Instance.GetLoadedWindowByPath(UINameConst.UINoticeOne);
            Assert.Contains("refund_punish_tip", notice.Text_Desc.text);
            // The notice shown on arrival is closed, so the next check shows only what Update
            // opens.
            UITipsManager.CloseConfirmOne();

            // While the countdown still runs, a tick opens no new notice.
            refunds.Update(0.1f);
            Assert.Null(UIManager.Instance.GetLoadedWindowByPath(UINameConst.UINoticeOne));

            // An end time one second in the past means the countdown is already over when it
            // arrives.
            Feed(MSGID.GCltRefundPunish, new G_Clt_RefundPunish { Level = 1, Amount = 30, CountdownEndTime = now - 1 });
            // Closes the notice that arrival opens, so the one found next is the end notice raised
            // by Update.
            UITipsManager.CloseConfirmOne();
            refunds.Update(0.1f);
            notice = (UINoticeOneController)UIManager.Instance.GetLoadedWindowByPath(UINameConst.UINoticeOne);
            Assert.Equal("refund_punish_end", notice.Text_Desc.text);
            UITipsManager.CloseConfirmOne();

            // Level 0 lifts the punishment.
            Feed(MSGID.GCltRefundPunish, new G_Clt_RefundPunish { Level = 0 });
            Assert.False(refunds.IsPunished);
        }
    }
}
