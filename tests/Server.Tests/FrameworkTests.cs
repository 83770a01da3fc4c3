/*
 * Checks the message framework two ways: a chat message sent from a client-side message system
 * crosses a loopback TCP link to a handler registered by name on a region-side system, and a
 * submodule listener routes a derived message to its base type's handler and also takes messages
 * that have no handler. Nothing runs on its own here: each test drives delivery itself by calling
 * ProcessMessages from the test thread until a condition holds or ten seconds pass.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using CoreUtil;
using MessageCore;
using ShardsMessages.ClientToRegion;
using Xunit;

namespace Server.Tests
{
    public class FrameworkTests
    {
        /// <summary>
        /// Records the names of the modules that connect to it, so a test can wait until both ends
        /// of a link have seen each other.
        /// </summary>
        class TestModule : MessageModule
        {
            public readonly List<string> Connected = new List<string>();

            /// <summary>
            /// Registers itself with the system it is given, so constructing it is enough for that
            /// system to deliver messages to it.
            /// </summary>
            public TestModule(MessageSystem _ms, string _name, params string[] _namespaces) : base(_ms, _name, new List<string>(_namespaces))
            {
                _ms.RegisterModule(this);
            }

            protected override void OnModuleConnect(string _sessionId, string _moduleName) { Connected.Add(_moduleName); }
        }

        /// <summary>
        /// Polls every given module every 5 ms until the condition holds or 10 s pass; the final
        /// assert fails the test on timeout instead of leaving the loop silently, and since
        /// ProcessMessages is called here, handlers run on the test thread.
        /// </summary>
        static void PumpUntil(Func<bool> _done, params MessageModule[] _modules)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(10);
            while (!_done() && DateTime.UtcNow < end)
            {
                foreach (MessageModule module in _modules) module.ProcessMessages();
                Thread.Sleep(5);
            }
            Assert.True(_done());
        }

        [Fact]
        public void MessageCrossesTcpToTheHandlerOfItsName()
        {
            MessageSystem regionSide = new MessageSystem(), clientSide = new MessageSystem();
            TestModule region = new TestModule(regionSide, "gameplay", "Gameplay");
            TestModule client = new TestModule(clientSide, "client", "Client");
            string received = null, fromSession = null;
            region.RegisterHandler(ChatMessage.MessageName, m =>
            {
                received = region.MessageSystem.DeserializeData<ChatMessage>(m.Message.Data).ChatString;
                fromSession = m.SessionId;
            });
            // The server is given port 0 and the client then connects to server.ListenPort, not to
            // a number fixed in the test.
            RemoteMessageProcessor server = RemoteMessageProcessor.InstantiateServer(regionSide, "GameplayToClient", 0, RemoteMessageProcessor.AllNamespaces);
            RemoteMessageProcessor.InstantiateClient(clientSide, "ClientToGameplay", "127.0.0.1", server.ListenPort, false, 0, RemoteMessageProcessor.AllNamespaces);
            // Waits for OnModuleConnect on both sides before sending, so the message is not sent
            // before the link is up.
            PumpUntil(() => region.Connected.Contains("client") && client.Connected.Contains("gameplay"), region, client);

            clientSide.SerializeAndSendMessage(ChatMessage.MessageName, new ChatMessage { ChatString = "hello" });

            PumpUntil(() => received != null, region);
            Assert.Equal("hello", received);
            // The test expects the handler's session id to begin with the server processor's name
            // and a colon.
            Assert.StartsWith("GameplayToClient:", fromSession);
            regionSide.Shutdown();
            clientSide.Shutdown();
        }

        class BaseRequest : SubmoduleMessage { }
        class DerivedRequest : BaseRequest { }

        [Fact]
        public void ListenerDispatchesSubclassToBaseTypeHandler()
        {
            SubmoduleMessageListener listener = new SubmoduleMessageListener();
            List<SubmoduleMessage> handled = new List<SubmoduleMessage>();
            // The handler is registered for BaseRequest only, yet the test expects the
            // DerivedRequest to reach it.
            listener.RegisterHandler(typeof(BaseRequest), handled.Add);
            DerivedRequest request = new DerivedRequest();

            listener.EnqueueMessage(request);

            Assert.Equal(1, listener.ProcessMessages());
            Assert.Same(request, Assert.Single(handled));
        }

        [Fact]
        public void ListenerWithoutSyncQueuesAndDropsUnhandledTypes()
        {
            SubmoduleMessageListener listener = new SubmoduleMessageListener();
            // With no handler registered, ProcessMessage still returns true; the first
            // ProcessMessages then counts the one queued message and the second finds the queue
            // empty and returns 0.
            Assert.True(listener.ProcessMessage(new DerivedRequest()));
            Assert.Equal(1, listener.ProcessMessages());
            Assert.Equal(0, listener.ProcessMessages());
        }
    }
}
