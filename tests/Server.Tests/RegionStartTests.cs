using System;
using System.IO;
using System.Threading;
using CoreUtil.XML.ClusterConfig;
using Gameplay;
using MessageCore;
using Xunit;

namespace Server.Tests
{
    /// <summary>The region started as Program starts it, with the char DB and a client over TCP on 127.0.0.1.</summary>
    public class RegionStartTests
    {
        static void WaitFor(Func<bool> _done, params MessageModule[] _peers)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(15);
            while (!_done())
            {
                Assert.True(DateTime.UtcNow < end, "timed out");
                foreach (MessageModule peer in _peers)
                    peer.ProcessMessages();
                Thread.Sleep(10);
            }
        }

        [Fact]
        public void ClientLogsInCreatesACharacterAndRunsScriptsUntilShutdownSavesIt()
        {
            GameplaySettings settings = GameplaySettings.CreateFromConfig(ClusterConfig.Load(Path.Combine(Region.Rundir, "ServerConfig.xml")));
            settings.RundirPath = Region.Rundir;
            settings.LogPath = Path.Combine(Path.GetTempPath(), "region-test-logs");
            MessageSystem region = new MessageSystem(), charDBSide = new MessageSystem(), clientSide = new MessageSystem();
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(TextWriter.Synchronized(output));
            try
            {
                GameplayModule.Instantiate(settings, region);
                int port = RemoteMessageProcessor.InstantiateServer(region, "GameplayToClient", 0, RemoteMessageProcessor.AllNamespaces).ListenPort;
                CharDB.CharDBStandIn charDB = new CharDB.CharDBStandIn(charDBSide, Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".chardb"));
                RemoteMessageProcessor.InstantiateClient(charDBSide, "CharDBToRegion", "127.0.0.1", port, true, 0, RemoteMessageProcessor.AllNamespaces);
                WaitFor(() => GameplayModule.ServerInstance.AcceptingUsers, charDB);
                RegionClient.ClientModule client = new RegionClient.ClientModule(clientSide);
                RemoteMessageProcessor.InstantiateClient(clientSide, "ClientToRegion", "127.0.0.1", port, false, 0, RemoteMessageProcessor.AllNamespaces);
                WaitFor(() => client.Connected, charDB, client);

                client.Send("login alice");
                WaitFor(() => output.ToString().Contains("CharListMessage"), charDB, client);
                client.Send("create Bob");
                WaitFor(() => output.ToString().Contains("Client.WorldStateMessage"), charDB, client);
                client.Send("loaded");
                WaitFor(() => output.ToString().Contains("Welcome, Bob!"), charDB, client);
                client.Send("say .x status");
                WaitFor(() => output.ToString().Contains("Client.OpenDynamicWindowMessage"), charDB, client);
                File.WriteAllText("s.command", "tell Hello from the admin\n");
                WaitFor(() => output.ToString().Contains("Message=Hello from the admin"), charDB, client);

                GameplayModule.ServerInstance.ShutdownState.ShouldShutdown = true;
                WaitFor(() => GameplayModule.ServerInstance.ShutdownState.ShutdownComplete, charDB, client);
                charDB.ProcessMessages();
                GameplayModule.DestroyInstance();
            }
            finally
            {
                Console.SetOut(console);
                region.Shutdown();
                charDBSide.Shutdown();
                clientSide.Shutdown();
            }
            Assert.Contains("WindowId=status", output.ToString());
            Assert.Contains("[chardb] saved character Bob", output.ToString());
        }
    }
}
