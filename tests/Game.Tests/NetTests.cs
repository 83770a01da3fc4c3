// The client's network layer against the game-server stand-in (in-process, on a free port) and
// against a bare listener that shapes the frames itself.
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Framework.EventManager;
using Gameplay.Net;
using Google.Protobuf;
using NORSANIX;
using PhxhSDK;
using Xunit;
using MSGID = FENRATIA.MSGID;

namespace Game.Tests
{
    [Collection("Engine")] // the game manager, booted by engine tests, initialises the same managers
    public class NetTests : IDisposable
    {
        /// <summary>
        /// Each test starts from a freshly set up NetManager and closes its client afterwards.
        /// </summary>
        public NetTests() => NetManager.Instance.Init();
        public void Dispose() => NetManager.Instance.CloseClient();

        /// <summary>
        /// Pumps the client, then checks the condition, every 5 ms until it holds or ms
        /// milliseconds pass (5000 by default); returns whether it held, so a condition already
        /// true still gets one update.
        /// </summary>
        internal static bool Pump(Func<bool> done, int ms = 5000)
        {
            for (var clock = Stopwatch.StartNew(); clock.ElapsedMilliseconds < ms; Thread.Sleep(5))
            {
                NetManager.Instance.Update(0);
                if (done()) return true;
            }
            return false;
        }

        /// <summary>
        /// Starts a server on a free port, points the client at it, ends any earlier session and
        /// logs the account in, asserting success within 5 s; the caller stops the returned server.
        /// </summary>
        internal static GameServer.Server LoggedIn(string account)
        {
            var server = new GameServer.Server(0);
            server.Start();
            AppConfig.Instance.CurSelectAddrInfo = new AddrInfo { ip = "127.0.0.1", port = (uint)server.Port };
            LoginController.Instance.OnLogout();
            Actor.Instance.StartLogin(LoginType.Phxh, account);
            Assert.True(Pump(() => LoginController.Instance.IsLogin));
            return server;
        }

        [Fact]
        public void LoginFillsTheActorWithWhatTheServerPushed()
        {
            var server = LoggedIn("alice");
            var account = server.GetAccount(LoginType.Phxh, "alice");
            // The actor's id, level of 1, nickname and login key all match what the server holds
            // for the account.
            Assert.Equal(account.ActorId, Actor.Instance.Base.GetProp(ActorProp.ActorId));
            Assert.Equal(1u, Actor.Instance.Base.GetProp(ActorProp.Level));
            Assert.Equal("Player" + account.ActorId, Actor.Instance.Base.Nickname);
            Assert.Equal(account.LoginKey, Actor.Instance.Login.LoginKey);
            // The new account arrives with one mail.
            Assert.Equal(1u, Actor.Instance.Mail.Count);
            // The first login saves the guide's first step; the server keeps it and pushes it back.
            Assert.True(Pump(() => Actor.Instance.Logic.GetCount((uint)CounterKeyValue.First) == 1));
            Assert.Equal(1u, account.Logic[(uint)LogicID.NoviceProcessId]);
            server.Stop();
        }

        [Fact]
        public void AnOpResultErrorReachesItsEvent()
        {
            var server = LoggedIn("bob");
            uint result = 0;
            Action<uint> onResult = r => result = r;
            EventManager<EventName>.Instance.Register(EventName.SendOpResult, onResult);
            // Sends markup text for the server to check; the server answers with an OpResult
            // error.
            NetHelper.CheckString("<b>bold</b>");
            Assert.True(Pump(() => result != 0));
            EventManager<EventName>.Instance.Unregister(EventName.SendOpResult, onResult);
            Assert.Equal((uint)OpResult.TxtHasInvalidChar, result);
            server.Stop();
        }

        [Fact]
        public void TheServersDisconnectNoticeEndsTheConnectionWithItsReason()
        {
            var server = LoggedIn("carol");
            DisconnectReason? seen = null;
            Action<DisconnectReason> onDisconnect = r => seen = r;
            EventManager<EventName>.Instance.Register(EventName.NetDisconnect, onDisconnect);
            // The server sends every client a disconnect notice with the reason Full.
            server.DisconnectAll(DisconnectReason.Full);
            Assert.True(Pump(() => seen != null));
            EventManager<EventName>.Instance.Unregister(EventName.NetDisconnect, onDisconnect);
            Assert.Equal(DisconnectReason.Full, seen);
            // The client object is kept but closed; it is only dropped when the notice is
            // confirmed, as the login tests show.
            Assert.True(NetManager.Instance.mClient.IsClosed);
            server.Stop();
        }

        [Fact]
        public void TheShippedConfigListsItsServersBeforeTheLocalOne()
        {
            // Loads the shipped config; the request must succeed before the server list is read.
            AppConfig.Instance.Init();
            Assert.True(AppConfig.Instance.UnityRequest().GetAwaiter().GetResult());
            var servers = AppConfig.Instance.GetServerInfo();
            // The names are listed in order, with "Local" first.
            Assert.Equal(new[] { "Local", "本地服" }, servers.ConvertAll(s => s.name));
            // The first server's first address uses port 40000.
            Assert.Equal(40000u, servers[0].addrs[0].port);
            Assert.Equal("http://127.0.0.1:40080/", AppConfig.Instance.PostURL);
        }

        /// <summary>A listener that takes one client and hands its socket and first frames to the test.</summary>
        static (TcpListener listener, NetClient client) Bare()
        {
            // Port 0 gives a free port; the caller accepts the client's socket and reads its
            // frames itself.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var client = NetManager.Instance.CreateNetClient("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            return (listener, client);
        }

        static (int id, byte[] body) Read(Socket socket, NetFrame.Reader reader)
        {
            // Bytes are appended until the reader can hand out one whole frame.
            var buf = new byte[1024];
            int id; byte[] body;
            while (!reader.TryNext(out id, out body))
            {
                // Waits up to 1 s for bytes, pumping the client so that it writes; Receive then
                // reads what has arrived.
                Pump(() => socket.Available > 0, 1000); // the client writes when it is pumped
                reader.Append(buf, socket.Receive(buf));
            }
            return (id, body);
        }

        [Fact]
        public void AHeartbeatReplySetsServerTimeAndRoundTrip()
        {
            // Only the listener is needed; frames are read from the accepted socket.
            var (listener, _) = Bare();
            using var socket = listener.AcceptSocket();
            var reader = new NetFrame.Reader();
            // The client sends its handshake first, then a heartbeat.
            Assert.Equal((int)MSGID.CltGtHandshake, Read(socket, reader).id);
            var beat = Read(socket, reader);
            Assert.Equal((int)MSGID.CltGtHeartbeat, beat.id);
            // The client's own send time, which the reply echoes back as ClientTime.
            ulong sent = Clt_Gt_Heartbeat.Parser.ParseFrom(beat.body).Time;
            // Waits 200 ms before replying, so the measured round trip falls between 100 and 1000
            // ms.
            Thread.Sleep(200);
            const ulong hour = 3600_000;
            // Server time is set an hour ahead, so the synced clock is easy to tell from local
            // time.
            var reply = new Gt_Clt_Heartbeat { ClientTime = sent, ServerTime = TimeUtils.GetTimestampMilliseconds() + hour };
            socket.Send(NetFrame.Pack((int)MSGID.GtCltHeartbeat, reply.ToByteArray()));
            Assert.True(Pump(() => NetManager.Instance.ServerTimeMS > TimeUtils.GetTimestampMilliseconds() + hour / 2));
            Assert.InRange(NetManager.Instance.RTT, 100u, 1000u);
            // The synced server time must lead local time by one hour plus at most one second.
            Assert.InRange((long)(NetManager.Instance.ServerTimeMS - TimeUtils.GetTimestampMilliseconds()), (long)hour, (long)hour + 1000);
            listener.Stop();
        }

        [Fact]
        public void AFrameSplitAcrossTwoReadsIsDispatchedOnce()
        {
            var (listener, _) = Bare();
            using var socket = listener.AcceptSocket();
            int changes = 0;
            Action onDayChange = () => changes++;
            EventManager<EventName>.Instance.Register(EventName.DayChange, onDayChange);
            var frame = NetFrame.Pack((int)MSGID.GCltDayChange, new G_Clt_DayChange().ToByteArray());
            // Only the first 3 bytes are sent; for 300 ms nothing may be dispatched.
            socket.Send(frame, 0, 3, SocketFlags.None);
            Assert.False(Pump(() => changes > 0, 300));
            // The rest of the frame completes it, and the day change is raised.
            socket.Send(frame, 3, frame.Length - 3, SocketFlags.None);
            Assert.True(Pump(() => changes > 0));
            // A further 200 ms of pumping checks that the joined frame is not dispatched a second
            // time.
            Pump(() => false, 200);
            EventManager<EventName>.Instance.Unregister(EventName.DayChange, onDayChange);
            Assert.Equal(1, changes);
            listener.Stop();
        }

        [Fact]
        public void TheSavedDefenceTeamComesBackAtTheNextLogin()
        {
            var server = LoggedIn("dora");
            bool saved = false;
            Action onSaved = () => saved = true;
            EventManager<EventName>.Instance.Register(EventName.OnDefenceSavePrepareUnitSuc, onSaved);
            // One vehicle, unit 101, in cell 5, saved below with commander 7.
            var units = new System.Collections.Generic.List<Gameplay.PVPUnitInfo> { new Gameplay.PVPUnitInfo { unitID = 101, cellIndex = 5, type = Framework.Wrapper.Unit.UnitType.Vehicle } };
            Gameplay.PVPManager.Instance.SavePvPDefenderPrepareData(7, units);
            // Waits for the server to confirm the save.
            Assert.True(Pump(() => saved));
            EventManager<EventName>.Instance.Unregister(EventName.OnDefenceSavePrepareUnitSuc, onSaved);

            // Local units are cleared and the session ended, so only the next login's push can
            // bring them back.
            Gameplay.PVPManager.Instance.DefendUnits.Clear();
            NetManager.Instance.CloseClient();
            LoginController.Instance.OnLogout();
            Actor.Instance.StartLogin(LoginType.Phxh, "dora");
            // Logs in again and waits until the server's push has refilled the defence units.
            Assert.True(Pump(() => LoginController.Instance.IsLogin && Gameplay.PVPManager.Instance.DefendUnits.Count == 1));
            // The commander, unit id and cell match what was saved.
            Assert.Equal((7u, 101u, 5), (Actor.Instance.Pvp.DefenceTeam.Commander, Gameplay.PVPManager.Instance.DefendUnits[0].unitID, Gameplay.PVPManager.Instance.DefendUnits[0].cellIndex));
            server.Stop();
        }
    }
}
