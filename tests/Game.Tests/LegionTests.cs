// Legion (guild) pushes and requests, and the old legion battlefield, through the client's own
// network path: a loopback socket plays the game server (takes the client's frames, sends pushes).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using Framework.EventManager;
using Gameplay.Legion;
using Gameplay.LegionBattle;
using Gameplay.Net;
using Google.Protobuf;
using NORSANIX;
using Xunit;
using MSGID = FENRATIA.MSGID;

namespace Game.Tests
{
    /// <summary>
    /// Runs in the shared collection, so it never overlaps another test that uses NetManager or the
    /// legion managers.
    /// </summary>
    [Collection("Engine")]
    public class LegionTests : IDisposable
    {
        /// <summary>
        /// Port 0 lets the OS pick a free port, which the constructor reads back from
        /// LocalEndpoint.
        /// </summary>
        readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        readonly Socket _server;
        /// <summary>
        /// Collects the received bytes and gives back whole frames, however the socket splits them
        /// across reads.
        /// </summary>
        readonly NetFrame.Reader _reader = new NetFrame.Reader();
        static LegionManager Lg => LegionManager.Instance;
        static OldLegionBattleManager Lb => OldLegionBattleManager.Instance;

        /// <summary>
        /// Starts the listener, sets up the client and the legion manager, connects, then accepts
        /// on the server side; AcceptSocket blocks until the client's connection arrives.
        /// </summary>
        public LegionTests()
        {
            _listener.Start();
            NetManager.Instance.Init();
            Lg.Init();
            NetManager.Instance.CreateNetClient("127.0.0.1", ((IPEndPoint)_listener.LocalEndpoint).Port);
            _server = _listener.AcceptSocket();
            // The 50 ms timeout lets Receive in Next give up with a SocketException when nothing
            // has arrived, so the loop can pump the client again.
            _server.ReceiveTimeout = 50;
            // Takes in the client's handshake so that every test starts after it.
            Next(MSGID.CltGtHandshake);
        }

        /// <summary>
        /// Tears down in reverse order: manager, client, then the server socket and the listener.
        /// </summary>
        public void Dispose()
        {
            Lg.Release();
            NetManager.Instance.CloseClient();
            _server.Close();
            _listener.Stop();
        }

        /// <summary>
        /// Frames a push with the client's framing; a null message is sent with an empty body, as
        /// bare notices such as LgCltJoinedLegion are.
        /// </summary>
        void Push(MSGID id, Google.Protobuf.IMessage pb = null) => _server.Send(NetFrame.Pack((int)id, pb?.ToByteArray() ?? Array.Empty<byte>()));

        /// <summary>Runs the client's frames until it has sent a request of this id; returns its body.</summary>
        byte[] Next(MSGID want)
        {
            var buf = new byte[4096];
            // Up to 200 rounds, each of which pumps the client once, drains every whole frame
            // received so far, then waits up to 50 ms for more bytes; at most about 10 s in all.
            for (int i = 0; i < 200; i++)
            {
                NetManager.Instance.Update(0);
                // Frames with other ids are read and dropped, so a test asks only for the request
                // it checks.
                while (_reader.TryNext(out int id, out byte[] body))
                    if (id == (int)want) return body;
                // The SocketException here is the receive timeout and is ignored so that the loop
                // keeps pumping.
                try { int n = _server.Receive(buf); _reader.Append(buf, n); }
                catch (SocketException) { }
            }
            throw new Xunit.Sdk.XunitException("no " + want);
        }

        /// <summary>Runs the client's frames until the pushes sent so far have been handled.</summary>
        static void Until(Func<bool> done)
        {
            // Polls up to 200 times with 5 ms sleeps, then asserts once more, so a condition still
            // false after about a second fails the test.
            for (int i = 0; i < 200 && !done(); i++) { NetManager.Instance.Update(0); System.Threading.Thread.Sleep(5); }
            Assert.True(done());
        }

        /// <summary>
        /// Builds a member entry with the nickname "p" plus the id; the examine status and delete
        /// flag default to 0.
        /// </summary>
        static MSG_LegionActorData Actor(uint id, uint examine = 0, uint deleted = 0) =>
            new MSG_LegionActorData { ActorId = id, Nickname = "p" + id, ExamineStatus = examine, IsDelete = deleted };

        [Fact]
        public void ListJoinMembersApplicationsAndLoss()
        {
            var list = new Lg_Clt_LegionListData { Total = 3 };
            list.List.Add(new MSG_LegionData { Id = 7, Name = "Iron", MemberCount = 1 });
            list.List.Add(new MSG_LegionData { Id = 8, Name = "Oak" });
            Push(MSGID.LgCltLegionListData, list);
            Until(() => Lg.LegionList.Count == 2);
            // the total of this push counts: 2 of 3 shown, so the list is not whole
            Assert.False(Lg.LegionListIsAll);

            // apply to legion 7 (the square's request); the server keeps it as my application
            var join = NetManager.Instance.GetMessage(MSGID.CltLgJoinLegion);
            ((MSG_Clt_Lg_JoinLegion)join).mPB.LegionId = 7;
            // SendMessage only hands the request to the client; Next pumps until the frame is
            // written and returns its body for the legion id check.
            NetManager.Instance.SendMessage(join);
            Assert.Equal(7u, Clt_Lg_JoinLegion.Parser.ParseFrom(Next(MSGID.CltLgJoinLegion)).LegionId);
            // A full push of the actor's own applications, listing legion 7.
            var applies = new G_Clt_ActorLegion { IsAll = true };
            applies.Apply.Add(new MSG_Lg_Clt_ApplyData { LegionId = 7 });
            Push(MSGID.GCltActorLegion, applies);
            Until(() => Lg.MyApplyList.ContainsKey(7));

            // accepted: the bare notice makes the manager ask for its legion
            Push(MSGID.LgCltJoinedLegion);
            // Fails the test if the bare notice does not make the client ask for its legion.
            Next(MSGID.CltLgGetMyLegionInfo);
            var members = new Lg_Clt_LegionMember { IsAll = true };
            members.Members.Add(new[] { Actor(1), Actor(2) });
            var apply = new Lg_Clt_LegionApply { IsAll = true };
            apply.ApplyMembers.Add(Actor(3));
            Push(MSGID.LgCltLegionMember, members);
            Push(MSGID.LgCltLegionApply, apply);
            // The base is pushed last, and the wait below is on it alone; the member and apply
            // checks rely on the earlier pushes having been handled by then.
            Push(MSGID.LgCltLegionBase, new Lg_Clt_LegionBase { Id = 7, Name = "Iron Guard", Level = 2, LegionBattleSignStatus = 1 });
            Until(() => Lg.MyLegion?.ID == 7);
            // The count of 2 comes from the member push, since the base push carries no member
            // count.
            Assert.Equal(2, Lg.MyLegion.MemberCount);
            Assert.Equal(new uint[] { 3 }, Lg.MyLegionApplyMembers.Keys);
            // The listed entry for legion 7, first shown as "Iron", takes the name from the base
            // push.
            Assert.Equal("Iron Guard", Lg.LegionList[0].Name);
            // The base push's sign status of 1 reaches the battle manager as Signed.
            Assert.Equal(LegionBattleSignStatus.Signed, Lb.CurBattleLegionBattleSignStatus);

            // the applicant is let in, member 2 leaves
            apply = new Lg_Clt_LegionApply();
            // A partial apply push with applicant 3 marked as passed removes 3 from the
            // applications, as the check below shows.
            apply.ApplyMembers.Add(Actor(3, (uint)LegionExamineStatus.LgPass));
            members = new Lg_Clt_LegionMember();
            // A partial member push adds 3, and IsDelete on 2 removes 2; 1 is kept because the
            // push is not full.
            members.Members.Add(new[] { Actor(3), Actor(2, deleted: 1) });
            Push(MSGID.LgCltLegionApply, apply);
            Push(MSGID.LgCltLegionMember, members);
            // The wait is on the second push, sent last, and the applications check relies on the
            // first having been handled by then.
            Until(() => !Lg.MyLegionMembers.ContainsKey(2));
            Assert.Empty(Lg.MyLegionApplyMembers);
            Assert.Equal(new uint[] { 1, 3 }, Lg.MyLegionMembers.Keys);

            // Registered for the loss notice only, so that it can be waited on.
            bool lost = false;
            Action onLose = () => lost = true;
            EventManager.Instance.Register(EventName.LoseLegion, onLose);
            Push(MSGID.LgCltLoseLegion);
            Until(() => lost);
            EventManager.Instance.Unregister(EventName.LoseLegion, onLose);
            // After the loss MyLegion is not null; it is reset, with an ID of 0.
            Assert.Equal(0u, Lg.MyLegion.ID);
            Assert.Empty(Lg.MyLegionMembers);
        }

        [Fact]
        public void SaveWithRefusedNameKeepsLegionUntilBaseComesBack()
        {
            // A base push on its own makes legion 9 my legion.
            Push(MSGID.LgCltLegionBase, new Lg_Clt_LegionBase { Id = 9, Name = "Falcons" });
            Until(() => Lg.MyLegion?.ID == 9);
            var results = new List<uint>();
            int saved = 0;
            Action<uint> onResult = r => results.Add(r);
            Action onSaved = () => saved++;
            EventManager.Instance.Register(EventName.SendOpResult, onResult);
            EventManager.Instance.Register(EventName.ActLegionUpdateSuccess, onSaved);

            // The edit is made on a copy, so MyLegion keeps "Falcons" until the server answers.
            var edit = new Legion(Lg.MyLegion) { Name = "B@d!", TabIdxList = { 2 } };
            Lg.ReqSaveLegionInfo(edit);
            // The request carries the edited name, the legion id and the one tab id.
            var sent = Clt_Lg_UpdateLegion.Parser.ParseFrom(Next(MSGID.CltLgUpdateLegion)).Info;
            Assert.Equal(("B@d!", 9u, 2u), (sent.Name, sent.Id, sent.TagIds[0]));
            // The refusal is an OpResult that names the update request's message id.
            Push(MSGID.GCltOpResult, new G_Clt_OpResult { MsgId = (uint)MSGID.CltLgUpdateLegion, Result = (uint)OpResult.LegionNameTxtHasInvalidChar });
            Until(() => results.Count == 1);
            UnityEngine.EngineLoop.Frame(0.1f);
            Assert.Equal((uint)OpResult.LegionNameTxtHasInvalidChar, results[0]);
            // After a refusal no save event is raised and the old name stays.
            Assert.Equal((0, "Falcons"), (saved, Lg.MyLegion.Name));
            UITipsManager.CloseConfirmOne();

            // A second save, which the server answers with a base push rather than an OpResult.
            Lg.ReqSaveLegionInfo(new Legion(Lg.MyLegion) { Name = "Hawks" });
            Next(MSGID.CltLgUpdateLegion);
            Push(MSGID.LgCltLegionBase, new Lg_Clt_LegionBase { Id = 9, Name = "Hawks" });
            // The save event is raised once, only after the base push with the new name has been
            // handled.
            Until(() => saved == 1);
            EventManager.Instance.Unregister(EventName.SendOpResult, onResult);
            EventManager.Instance.Unregister(EventName.ActLegionUpdateSuccess, onSaved);
            Assert.Equal("Hawks", Lg.MyLegion.Name);
        }

        [Fact]
        public void BattlefieldPushesBuildTheStateAndCombatEndUpdatesTheLists()
        {
            // Map 4 and two named legions; later pushes fill the actors, buildings, hexes, scores,
            // records and combats.
            var field = new B_Clt_LegionBattlefield { MapId = 4, TimeLength = 600, LegionA = new MSG_LB_Legion { Name = "A" }, LegionB = new MSG_LB_Legion { Name = "B" } };
            var actors = new B_Clt_LegionBattlefieldActor();
            // Actor 3 has no HpMax set.
            actors.Actors.Add(new[] { new MSG_LB_Actor { Id = 1, HpMax = 100 }, new MSG_LB_Actor { Id = 2, HpMax = 80 }, new MSG_LB_Actor { Id = 3 } });
            var buildings = new B_Clt_LegionBattlefieldBuilding();
            buildings.Buildings.Add(new MSG_LB_Building { Index = 0, Nx = 5, Nz = 6 });
            var update = new B_Clt_LegionBattlefieldActorUpdate();
            update.Actors.Add(new MSG_LB_ActorUpdate { Id = 2, Hp = 30, HpMax = 80 });
            // Building 0 is taken by camp 1 with 2 of its 3 defences left, and actor 1 is on it.
            var taken = new B_Clt_LegionBattlefieldBuildingUpdate { Index = 0, Camp = 1, DefenceCount = 2, TotalCount = 3 };
            taken.ActorId.Add(1);
            var hexes = new B_Clt_LegionBattlefieldHexes();
            // The hexes come as parallel lists, one entry per index: (z 6, x 5, camp 1) and (z 6,
            // x 4, camp 2); the state keys them by (z, x).
            hexes.Z.Add(new[] { 6, 6 }); hexes.X.Add(new[] { 5, 4 }); hexes.Camp.Add(new[] { 1, 2 });
            // Combat 11 at the building on (5, 6), with actor 2 attacking and actor 1 defending.
            var start = new B_Clt_LegionBattlefieldCombatStart { Id = 11, BuildingPosX = 5, BuildingPosZ = 6 };
            start.Attack.Add(2); start.Defence.Add(1);
            // The pushes are sent in this order, and the wait is only on the last one, the combat
            // start.
            Push(MSGID.BCltLegionBattlefield, field);
            Push(MSGID.BCltLegionBattlefieldActor, actors);
            Push(MSGID.BCltLegionBattlefieldBuilding, buildings);
            Push(MSGID.BCltLegionBattlefieldActorUpdate, update);
            Push(MSGID.BCltLegionBattlefieldBuildingUpdate, taken);
            Push(MSGID.BCltLegionBattlefieldBuildingScore, new B_Clt_LegionBattlefieldBuildingScore { Camp = 1, X = 5, Z = 6, Score = 40 });
            Push(MSGID.BCltLegionBattlefieldHexes, hexes);
            Push(MSGID.BCltLegionBattlefieldInfo, new B_Clt_LegionBattlefieldInfo { LegionAScore = 40, LegionBScore = 15 });
            // One record is already there before combat 11.
            Push(MSGID.BCltLegionCombatRecords, new B_Clt_LegionCombatRecords { Datas = { new MSG_CombatRecord { Attack = 9 } } });
            Push(MSGID.BCltLegionBattlefieldCombatStart, start);
            Until(() => Lb.Combats.ContainsKey(11));

            // Actor 2's HP of 30 comes from the update push, not the actor list.
            Assert.Equal((4, 3, 30u), (Lb.MapID, Lb.Actors.Count, Lb.Actors[2].HpCurrent));
            var building = Lb.BuildingStates[0];
            Assert.Equal((BattlefieldActorCamp.CampA, 2, 3, 40u), (building.Camp, building.DefenceCount, building.TotalCount, building.Score));
            Assert.Equal(new uint[] { 1 }, building.ActorIds);
            // Hex (z 6, x 4) was pushed with camp 2, which reads back as CampB.
            Assert.Equal(BattlefieldActorCamp.CampB, Lb.Hexes[(6, 4)]);
            Assert.Equal((40, 15), (Lb.ScoreA, Lb.ScoreB));
            // The combat start sets the defender's command to combat.
            Assert.Equal((uint)BattlefieldActorCommand.BacCombat, Lb.Actors[1].Command);

            // the attacker dies, the defender holds: the combat goes to the top of the records
            var end = new B_Clt_LegionBattlefieldCombatEnd { Id = 11, Attack = 2, Defence = 1, IsDefenceLiving = true, X = 5, Z = 6 };
            end.AttackId.Add(2); end.DefenceId.Add(1);
            Push(MSGID.BCltLegionBattlefieldCombatEnd, end);
            Until(() => Lb.Combats.Count == 0);
            // The record count goes from 1 to 2, with the new combat first (Attack 2) ahead of the
            // earlier one (Attack 9).
            Assert.Equal((2, 2u), (Lb.Records.Count, Lb.Records[0].Attack));
            // The attacker is marked dead and the defender goes back to idle.
            Assert.Equal(((uint)BattlefieldActorCommand.Dead, (uint)BattlefieldActorCommand.Idle), (Lb.Actors[2].Command, Lb.Actors[1].Command));

            // a cancelled combat leaves no record
            Push(MSGID.BCltLegionBattlefieldCombatStart, start);
            Until(() => Lb.Combats.Count == 1);
            // A cancelled end removes the combat, and the record count stays at 2.
            Push(MSGID.BCltLegionBattlefieldCombatEnd, new B_Clt_LegionBattlefieldCombatEnd { Id = 11, IsCancel = true });
            // A winning camp of 1 maps to CampA.
            Push(MSGID.BCltLegionBattleEnd, new B_Clt_LegionBattleEnd { WinCamp = 1 });
            Until(() => Lb.WinCamp != null);
            Assert.Equal((0, 2, BattlefieldActorCamp.CampA), (Lb.Combats.Count, Lb.Records.Count, Lb.WinCamp.Value));
        }
    }
}
