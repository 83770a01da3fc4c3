// Stands in for a game client of the region: connects on 127.0.0.1, sends what typed lines ask
// for and prints every message the region sends. Typed lines:
//   login <userId> | create <name> [template] | select <index> | loaded | say <text> | wait <ms> | quit
// ("say .x <command> <args>" runs a script command on the player).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using MessageCore;
using ShardsMessages.ClientToRegion;
using ShardsMessages.SharedClientMessages;

namespace RegionClient
{
    public class ClientModule : MessageModule
    {
        private static readonly Dictionary<string, Type> messageTypes = typeof(LoginMessage).Assembly.GetTypes()
            .Select(t => new { t, f = t.GetField("MessageName", BindingFlags.Public | BindingFlags.Static) })
            .Where(x => x.f != null && x.f.IsLiteral).ToDictionary(x => (string)x.f.GetRawConstantValue(), x => x.t);

        public ClientModule(MessageSystem _messageSystem) : base(_messageSystem, "client", new List<string> { "Client" })
        {
            _messageSystem.RegisterModule(this);
            foreach (var entry in messageTypes.Where(e => e.Key.StartsWith("Client.") || e.Key == ShardsMessages.SharedCharDBMessages.CharListMessage.MessageName))
                RegisterHandler(entry.Key, m => Console.WriteLine(m.Message.Name + " " + Describe(messageSystem.DeserializeData<object>(m.Message.Data, entry.Value))));
        }

        public volatile bool Connected;

        protected override void OnModuleConnect(string _sessionId, string _moduleName)
        {
            Console.WriteLine("connected to " + _moduleName);
            Connected = true;
        }

        protected override void OnModuleDisconnect(string _sessionId, string _moduleName) { Console.WriteLine("disconnected from " + _moduleName); }

        private static string Describe(object _value)
        {
            if (_value == null || _value is string || _value.GetType().IsPrimitive || _value is Enum)
                return _value == null ? "null" : _value.ToString();
            if (_value is IEnumerable list)
                return "[" + string.Join(", ", list.Cast<object>().Select(Describe)) + "]";
            FieldInfo[] fields = _value.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
            if (fields.Length == 0)
                return _value.ToString();
            return _value.GetType().Name + " {" + string.Join(", ", fields.Select(f => f.Name + "=" + Describe(f.GetValue(_value)))) + "}";
        }

        /// <summary>Sends what one typed line asks for; false on "quit".</summary>
        public bool Send(string _line)
        {
            string[] words = _line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string rest = words.Length > 1 ? words[1] : "";
            switch (words.Length > 0 ? words[0] : "")
            {
                case "login": messageSystem.SerializeAndSendMessage(LoginMessage.MessageName, new LoginMessage { UserId = rest }); break;
                case "create":
                    string[] parts = rest.Split(' ');
                    messageSystem.SerializeAndSendMessage(CreateCharacterMessage.MessageName, new CreateCharacterMessage { Name = parts[0], TemplateName = parts.Length > 1 ? parts[1] : null });
                    break;
                case "select": messageSystem.SerializeAndSendMessage(SelectCharacterMessage.MessageName, new SelectCharacterMessage { CharacterIndex = int.Parse(rest) }); break;
                case "loaded": messageSystem.SerializeAndSendMessage(GameLoadedMessage.MessageName, new GameLoadedMessage()); break;
                case "say": messageSystem.SerializeAndSendMessage(ChatMessage.MessageName, new ChatMessage { ChatString = rest }); break;
                case "wait": Thread.Sleep(int.Parse(rest)); break;
                case "quit": return false;
                case "": break;
                default: Console.WriteLine("unknown command: " + words[0]); break;
            }
            return true;
        }
    }

    public static class Program
    {
        public static void Main(string[] _args)
        {
            int port = _args.Length > 0 ? int.Parse(_args[0]) : 3000;
            MessageSystem messageSystem = new MessageSystem();
            ClientModule client = new ClientModule(messageSystem);
            RemoteMessageProcessor.InstantiateClient(messageSystem, "ClientToRegion", "127.0.0.1", port, false, 0, RemoteMessageProcessor.AllNamespaces);
            new Thread(() => { while (true) { client.ProcessMessages(); Thread.Sleep(10); } }) { IsBackground = true }.Start();
            while (!client.Connected)
                Thread.Sleep(10);
            string line;
            while ((line = Console.ReadLine()) != null && client.Send(line.Trim()))
            {
            }
            Thread.Sleep(200);
            messageSystem.Shutdown();
        }
    }
}
