// Stands in for a game client of the region: connects on 127.0.0.1, sends what typed lines ask
// for and prints every message the region sends. Typed lines:
//   login <userId> | create <name> [template] | select <index> | loaded | say <text> | wait <ms> | quit
//   move <x> <z>             walks the player to the point (the region may bump it back)
//   menu <objectId>          asks for the object's context menu; use <objectId> <entry> picks an entry
//   answer <button> [field=value ...]   answers the window opened last
// ("say .x <command> <args>" runs a script command on the player).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using CoreUtil.ShardEngineMath;
using MessageCore;
using ShardsMessages.ClientToRegion;
using ShardsMessages.RegionToClient;
using ShardsMessages.SharedClientMessages;
using ChatMessage = ShardsMessages.ClientToRegion.ChatMessage;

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
                RegisterHandler(entry.Key, m => Print(m.Message.Name, messageSystem.DeserializeData<object>(m.Message.Data, entry.Value)));
        }

        // What the typed commands need: the player's object, where it is (as moved, or as the region puts it), the last window.
        private ulong playerId;
        private Vec3 position = Vec3.Zero;
        private OpenDynamicWindowMessage window;

        private void Print(string _name, object _message)
        {
            Console.WriteLine(_name + " " + Describe(_message));
            if (_message is OpenDynamicWindowMessage opened)
                window = opened;
            if (!(_message is ObjectUpdateMessage update))
                return;
            foreach (ObjectUpdateData data in update.ObjectUpdates ?? new ObjectUpdateData[0])
            {
                if (data.AttachedUser != null && data.AttachedUser.IsLocal)
                    playerId = data.ObjectId;
                MobilePositionEntity moved = data.ObjectId == playerId ? data.ComponentEntities?.OfType<MobilePositionEntity>().FirstOrDefault() : null;
                if (moved == null)
                    continue;
                position = moved.Path != null && moved.Path.Length > 0 ? moved.Path[moved.Path.Length - 1] : moved.StartPos;
                if (moved.ForcePlayer)
                    Console.WriteLine("bumped: the region puts the player at " + position);
            }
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
                case "move":
                    string[] point = rest.Split(' ');
                    Vec2 to = new Vec2(float.Parse(point[0]), float.Parse(point[1]));
                    messageSystem.SerializeAndSendMessage(PlayerMoveMessage.MessageName, new PlayerMoveMessage { StartPos = position, Path = new[] { to }, Speed = 1 });
                    position = new Vec3(to);
                    break;
                case "menu": messageSystem.SerializeAndSendMessage(RequestContextMenuMessage.MessageName, new RequestContextMenuMessage { ObjectId = ulong.Parse(rest) }); break;
                case "use": messageSystem.SerializeAndSendMessage(ChatMessage.MessageName, new ChatMessage { ChatString = ".xo " + rest }); break;
                case "answer":
                    if (window == null)
                    {
                        Console.WriteLine("no window is open");
                        break;
                    }
                    string[] answer = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    messageSystem.SerializeAndSendMessage(DynamicWindowResponseMessage.MessageName, new DynamicWindowResponseMessage
                    {
                        WindowId = window.WindowId,
                        TargetId = window.TargetId,
                        ResultString = answer.FirstOrDefault(),
                        TextFields = answer.Skip(1).Select(f => f.Split('=', 2)).Select(f => new DynamicWindowField { FieldId = f[0], FieldValue = f.Length > 1 ? f[1] : "" }).ToArray(),
                    });
                    break;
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
