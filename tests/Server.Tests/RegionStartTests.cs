using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using CoreUtil.XML.ClusterConfig;
using Gameplay;
using MessageCore;
using Xunit;

namespace Server.Tests
{
    /// <summary>
    /// The region started as Program starts it, with the char DB and clients over TCP on 127.0.0.1;
    /// console output is kept. The world state and the char DB's file are kept in the given working
    /// folder (a new one if none is given).
    /// </summary>
    sealed class Peers : IDisposable
    {
        /// <summary>
        /// Everything the region, char DB and clients print lands here; only the synchronized
        /// wrapper is handed to Console.
        /// </summary>
        readonly StringWriter output = new StringWriter();
        readonly TextWriter synchronizedOutput;
        public readonly CharDB.CharDBStandIn CharDB;
        /// <summary>
        /// Field initializers run before the constructor changes the console and folder, so these
        /// hold the originals that Dispose puts back.
        /// </summary>
        readonly TextWriter console = Console.Out;
        readonly string previousDir = Directory.GetCurrentDirectory();
        /// <summary>
        /// Every message system created through NewSystem, kept so that Dispose shuts each one
        /// down.
        /// </summary>
        readonly List<MessageSystem> systems = new List<MessageSystem>();
        /// <summary>
        /// Modules that WaitFor processes; Quit takes a client out so it is no longer pumped.
        /// </summary>
        readonly List<MessageModule> pumped = new List<MessageModule>();
        /// <summary>
        /// Each client's own message system, so Quit can shut down just that client's connection.
        /// </summary>
        readonly Dictionary<MessageModule, MessageSystem> clientSystems = new Dictionary<MessageModule, MessageSystem>();
        readonly int port;

        public Peers(string _stateDir = null, bool _startCharDB = true)
        {
            // CreateDirectory also returns an existing folder, so a second Peers with the same
            // path reuses the first one's state; relative files such as "chardb.state" and
            // "s.command" resolve here.
            Directory.SetCurrentDirectory(Directory.CreateDirectory(_stateDir ?? Path.Combine(Path.GetTempPath(), "region-" + Guid.NewGuid())).FullName);
            // Set before the gameplay module starts, so its start-up output is captured too.
            Console.SetOut(synchronizedOutput = TextWriter.Synchronized(output));
            // The config is read from Region.Rundir by full path, so it does not depend on the
            // working folder just set.
            GameplaySettings settings = GameplaySettings.CreateFromConfig(ClusterConfig.Load(Path.Combine(Region.Rundir, "ServerConfig.xml")));
            settings.RundirPath = Region.Rundir;
            settings.LogPath = Path.Combine(Path.GetTempPath(), "region-test-logs");
            MessageSystem region = NewSystem();
            GameplayModule.Instantiate(settings, region);
            // Clients and the char DB connect to the port that the server reports.
            port = RemoteMessageProcessor.InstantiateServer(region, "GameplayToClient", 0, RemoteMessageProcessor.AllNamespaces).ListenPort;
            // Without a char DB, CharDB stays null and the constructor does not wait for the
            // region to accept users.
            if (!_startCharDB)
                return;
            MessageSystem charDBSide = NewSystem();
            CharDB = new CharDB.CharDBStandIn(charDBSide, "chardb.state");
            pumped.Add(CharDB);
            RemoteMessageProcessor.InstantiateClient(charDBSide, "CharDBToRegion", "127.0.0.1", port, true, 0, RemoteMessageProcessor.AllNamespaces);
            // WaitFor pumps the char DB, which is already in pumped, so its connection handshake
            // can progress while the constructor waits.
            WaitFor(() => GameplayModule.ServerInstance.AcceptingUsers);
        }

        MessageSystem NewSystem()
        {
            MessageSystem system = new MessageSystem();
            systems.Add(system);
            return system;
        }

        /// <summary>
        /// Connects a new client to the region and returns once it reports Connected.
        /// </summary>
        public RegionClient.ClientModule Client()
        {
            MessageSystem clientSide = NewSystem();
            RegionClient.ClientModule client = new RegionClient.ClientModule(clientSide);
            // Registered before connecting so the WaitFor below pumps it.
            pumped.Add(client);
            clientSystems[client] = clientSide;
            RemoteMessageProcessor.InstantiateClient(clientSide, "ClientToRegion", "127.0.0.1", port, false, 0, RemoteMessageProcessor.AllNamespaces);
            WaitFor(() => client.Connected);
            return client;
        }

        /// <summary>Closes a client's connection, as quitting it does.</summary>
        public void Quit(RegionClient.ClientModule _client)
        {
            pumped.Remove(_client);
            clientSystems[_client].Shutdown();
        }

        /// <summary>The console output so far (the synchronized writer locks itself while it writes).</summary>
        public string Output { get { lock (synchronizedOutput) return output.ToString(); } }

        /// <summary>
        /// Counts occurrences in one snapshot of Output; the search resumes one character after
        /// each hit, so overlaps count, e.g. "aa" occurs twice in "aaa".
        /// </summary>
        public int Count(string _text)
        {
            string output = Output;
            int count = 0;
            for (int at = output.IndexOf(_text); at >= 0; at = output.IndexOf(_text, at + 1))
                count++;
            return count;
        }

        /// <summary>Pumps the char DB and clients until the condition holds (fails after 15 s).</summary>
        public void WaitFor(Func<bool> _done)
        {
            // The deadline is only checked after the condition fails, so a condition that already
            // holds returns at once.
            DateTime end = DateTime.UtcNow.AddSeconds(15);
            while (!_done())
            {
                Assert.True(DateTime.UtcNow < end, "timed out");
                // Pumps a copy of the list, so changes to pumped during processing do not break
                // the loop.
                foreach (MessageModule peer in pumped.ToArray())
                    peer.ProcessMessages();
                Thread.Sleep(10);
            }
        }

        /// <summary>Stops the region (users are logged out and saved) and waits for it.</summary>
        public void StopRegion()
        {
            // Only raises the flag; the region itself logs users out, saves and completes the
            // shutdown, which the wait observes.
            GameplayModule.ServerInstance.ShutdownState.ShouldShutdown = true;
            WaitForShutdown();
        }

        /// <summary>Waits until the region has shut down and the char DB has handled all that it sent.</summary>
        public void WaitForShutdown()
        {
            WaitFor(() => GameplayModule.ServerInstance.ShutdownState.ShutdownComplete);
            // Once the region has closed the char DB's connection, all it sent has reached the char DB.
            if (CharDB != null)
                WaitFor(() => CharDB.MessageSystem.GetIPAddressForSession("") == null);
            // One last pass so the char DB handles what arrived before its connection closed.
            CharDB?.ProcessMessages();
        }

        public void Dispose()
        {
            // The gameplay instance is destroyed only after a completed shutdown.
            if (GameplayModule.ServerInstance != null && GameplayModule.ServerInstance.ShutdownState.ShutdownComplete)
                GameplayModule.DestroyInstance();
            Console.SetOut(console);
            Directory.SetCurrentDirectory(previousDir);
            // Includes systems of clients already shut down by Quit.
            foreach (MessageSystem system in systems)
                system.Shutdown();
        }
    }

    public class RegionStartTests
    {
        /// <summary>Logs in, creates (or selects) Bob and waits for the player script's welcome.</summary>
        static RegionClient.ClientModule Play(Peers _peers, bool _create)
        {
            RegionClient.ClientModule client = _peers.Client();
            int welcomes = _peers.Count("Welcome, Bob!");
            client.Send("login alice");
            _peers.WaitFor(() => _peers.Count("CharListMessage") > 0);
            client.Send(_create ? "create Bob" : "select 0");
            _peers.WaitFor(() => _peers.Count("Client.WorldStateMessage") > welcomes);
            client.Send("loaded");
            _peers.WaitFor(() => _peers.Count("Welcome, Bob!") > welcomes);
            return client;
        }

        [Fact]
        public void ClientLogsInCreatesACharacterAndRunsScriptsUntilShutdownSavesIt()
        {
            using Peers peers = new Peers();
            RegionClient.ClientModule client = Play(peers, true);
            client.Send("say .x status");
            peers.WaitFor(() => peers.Count("Client.OpenDynamicWindowMessage") > 0);
            // Written to the working folder, which Peers set to the state folder; the region picks
            // it up as an admin command.
            File.WriteAllText("s.command", "tell Hello from the admin\n");
            peers.WaitFor(() => peers.Count("Message=Hello from the admin") > 0);
            peers.StopRegion();

            Assert.Contains("WindowId=status", peers.Output);
            Assert.Contains("[chardb] saved character Bob", peers.Output);
        }

        [Fact]
        public void QuitSavesAtOnceAndANewLoginListsTheCharacter()
        {
            using Peers peers = new Peers();
            // Quits without stopping the region, so the save seen here comes from the quit alone.
            peers.Quit(Play(peers, true));
            peers.WaitFor(() => peers.Count("[chardb] saved character Bob") > 0);

            RegionClient.ClientModule again = peers.Client();
            again.Send("login alice");
            peers.WaitFor(() => peers.Count("CharacterName=Bob") > 0);
            again.Send("select 0");
            // The first session produced one world state message, so 2 means this login has
            // reached the world.
            peers.WaitFor(() => peers.Count("Client.WorldStateMessage") == 2);
            // The region's log and the client each show a welcome; the first client may have quit before its own.
            int welcomes = peers.Count("Welcome, Bob!");
            again.Send("loaded");
            peers.WaitFor(() => peers.Count("Welcome, Bob!") > welcomes);
            peers.StopRegion();
        }

        [Fact]
        public void ThePlayerAnswersAWindowUsesAChestMovesIntoTheWallAndRenamesThenDeletesTheCharacter()
        {
            using Peers peers = new Peers();
            RegionClient.ClientModule client = Play(peers, true);
            client.Send("say .x status");
            peers.WaitFor(() => peers.Count("WindowId=status") > 0);
            client.Send("answer close");
            peers.WaitFor(() => peers.Count("Status window answered: close") > 0);
            // The region runs in this process, so the test reads its object database directly to
            // find the chest's id.
            ulong chest = ObjectDatabase.Instance.SearchTag("Chest").First().ObjectId;
            client.Send("menu " + chest);
            peers.WaitFor(() => peers.Count("MenuItems=[Use, Examine]") > 0);
            client.Send("use " + chest + " Examine");
            peers.WaitFor(() => peers.Count("A chest of town.") > 0);
            client.Send("move 0 20.5");
            client.Send("move 1 1");
            // Two moves are sent in a row, and the test waits until the client reports being
            // bumped back to 0,0,0.
            peers.WaitFor(() => peers.Count("bumped: the region puts the player at 0,0,0") > 0);
            client.Send("say .x rename Robert");
            peers.WaitFor(() => peers.Count("[chardb] renamed Bob (1) to Robert") > 0);
            client.Send("say .x delete");
            peers.WaitFor(() => peers.Count("disconnected from gameplay") > 0);
            Assert.Contains("[chardb] deleted character 1 of alice", peers.Output);
            peers.StopRegion();
        }

        [Fact]
        public void AMoveFasterThanTheRegionAllowsTakesTheTimeOfTheAllowedSpeed()
        {
            using Peers peers = new Peers();
            RegionClient.ClientModule client = Play(peers, true);
            ThreadSafeObjectHandle bob = ObjectDatabase.Instance.Search(new Gameplay.ObjectDatabaseSearch.UserSearcher()).Single();
            // Halves Bob's allowed speed on the server side while the client keeps asking for full
            // speed.
            Assert.True(bob.Instance.ExecuteComponentUpdate(new MobileSetMaxMoveSpeedModifierRequest { MaxMoveSpeedModifier = 0.5f }));
            // The client asks for its full speed (modifier 1): 4 feet at half of 5 feet a second take 1.6 s, not 0.8 s.
            System.Diagnostics.Stopwatch walk = System.Diagnostics.Stopwatch.StartNew();
            client.Send("move 0 4");
            peers.WaitFor(() => ObjectHelpers.IsMoving(bob));
            peers.WaitFor(() => !ObjectHelpers.IsMoving(bob));
            // 4 / (5 × 0.5) = 1.6 s; the check allows 10 ms less than that.
            Assert.True(walk.ElapsedMilliseconds >= 1590, walk.ElapsedMilliseconds + " ms");
            peers.StopRegion();
        }

        [Fact]
        public void ScriptCommandsCreateThePrefabSpawnOpenTheWallKeepAGlobalVariableAndPatrol()
        {
            // The same folder serves both Peers below, so the second region sees the global
            // variable and character the first one saved.
            string stateDir = Path.Combine(Path.GetTempPath(), "region-" + Guid.NewGuid());
            using (Peers peers = new Peers(stateDir))
            {
                RegionClient.ClientModule client = Play(peers, true);
                client.Send("say .x camp");
                peers.WaitFor(() => peers.Count("Message=Created Chest") > 0);
                client.Send("say .x spawn item");
                peers.WaitFor(() => peers.Count("Message=Created Coin") > 0);
                client.Send("say .x spawn decaying_object");
                peers.WaitFor(() => peers.Count("Message=Created Ash") > 0);
                // Takes the text between "Message=Created Ash " and the next comma, e.g.
                // "Message=Created Ash 42, ..." gives "42", to wait for that object's destruction.
                string ash = peers.Output.Split("Message=Created Ash ")[1].Split(',')[0];
                peers.WaitFor(() => peers.Count("ObjectId=" + ash + ", ObjectUpdateType=Destroyed") > 0);
                client.Send("say .x wall open");
                peers.WaitFor(() => peers.Count("PermanentId=1, StateIndex=1") > 0);
                client.Send("say .x setvar hello world");
                peers.WaitFor(() => peers.Count("Motd written: true") > 0);
                client.Send("say .x patrol");
                peers.WaitFor(() => peers.Count("MovementType=MoveTo") > 0);
                peers.StopRegion();
            }
            using (Peers peers = new Peers(stateDir))
            {
                // false selects the character saved by the first run instead of creating one.
                Play(peers, false).Send("say .x getvar");
                peers.WaitFor(() => peers.Count("Motd: hello world") > 0);
                peers.StopRegion();
            }
        }

        [Fact]
        public void AfterTheCharDBShutdownAndARestartTheSamePlayerLogsInAgain()
        {
            string stateDir = Path.Combine(Path.GetTempPath(), "region-" + Guid.NewGuid());
            using (Peers peers = new Peers(stateDir))
            {
                Play(peers, true);
                // After the char DB is told to start its backup, the test does not call StopRegion
                // but waits for the region's shutdown to complete.
                peers.CharDB.StartBackup(true);
                peers.WaitForShutdown();
            }
            using (Peers peers = new Peers(stateDir))
            {
                Play(peers, false);
                peers.StopRegion();
                // Checked before Dispose destroys the instance.
                Assert.False(GameplayModule.ServerInstance.ShutdownState.Error);
            }
        }

        [Fact]
        public void ASignalShutdownBacksTheWorldUpAndNeedsNoCharDB()
        {
            using (Peers peers = new Peers())
            {
                Play(peers, true);
                peers.StopRegion();
                // The char DB logs a numbered backup for the signal shutdown.
                Assert.Matches(@"\[chardb\] backup \d+\.shutdown complete", peers.Output);
            }
            // No char DB here; the constructor skips waiting for AcceptingUsers, yet a client
            // still connects and the region still stops without error.
            using (Peers waiting = new Peers(null, false))
            {
                waiting.Client();
                waiting.StopRegion();
                Assert.False(GameplayModule.ServerInstance.ShutdownState.Error);
            }
        }
    }
}
