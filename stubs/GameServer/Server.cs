// Stand-in for the game server: the client's protocol (NetFrame frames of FENRATIA ids and
// NORSANIX messages) served from state kept in memory: accounts with their actor properties,
// strings, items, logic counters and mail.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NORSANIX;

namespace GameServer
{
    public sealed partial class Account
    {
        public LoginType Type;
        public string Name;
        public uint ActorId;
        public string LoginKey;
        public readonly Dictionary<uint, uint> Props = new Dictionary<uint, uint>();
        public readonly Dictionary<uint, string> Strings = new Dictionary<uint, string>();
        public readonly Dictionary<uint, uint> Items = new Dictionary<uint, uint>();
        public readonly Dictionary<uint, uint> Logic = new Dictionary<uint, uint>();
        public readonly SortedDictionary<ulong, MSG_Mail> Mails = new SortedDictionary<ulong, MSG_Mail>();
        internal Session Session;
    }

    public sealed partial class Server
    {
        public const int DefaultPort = 40000;
        public const uint ServerId = 1;
        internal readonly object Lock = new object();
        readonly TcpListener _listener;
        readonly List<Session> _sessions = new List<Session>();
        readonly Dictionary<string, Account> _accounts = new Dictionary<string, Account>();
        uint _nextActorId = 10001;

        public Server(int port) { _listener = new TcpListener(IPAddress.Loopback, port); }
        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;
        public ulong NowMS => (ulong)DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        public uint NowSeconds => (uint)(NowMS / 1000);

        public void Start()
        {
            _listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "GameServer" }.Start();
        }

        void Accept()
        {
            try
            {
                while (true)
                {
                    var session = new Session(this, _listener.AcceptSocket());
                    lock (Lock) _sessions.Add(session);
                    session.Start();
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException) { }
        }

        public Account GetAccount(LoginType type, string name)
        {
            lock (Lock) return _accounts.TryGetValue(type + ":" + name, out var a) ? a : null;
        }

        /// <summary>Sends each client the disconnect notice with the reason, then drops it.</summary>
        public int DisconnectAll(DisconnectReason reason)
        {
            lock (Lock)
            {
                var sessions = _sessions.ToArray();
                foreach (var s in sessions) s.Disconnect(reason);
                return sessions.Length;
            }
        }

        public void Stop()
        {
            _listener.Stop();
            Session[] sessions;
            lock (Lock) sessions = _sessions.ToArray();
            foreach (var s in sessions) s.Close();
        }

        public IEnumerable<string> Sessions()
        {
            lock (Lock) return _sessions.Select(s => s.ToString()).ToList();
        }

        internal void Remove(Session session) { lock (Lock) _sessions.Remove(session); }

        /// <summary>The account of the login (a new one on its first login); an older session of it is pushed off.</summary>
        internal Account Login(LoginType type, string name, Session session)
        {
            string key = type + ":" + name;
            if (!_accounts.TryGetValue(key, out var a))
            {
                a = _accounts[key] = new Account { Type = type, Name = name, ActorId = _nextActorId++ };
                a.Props[(uint)ActorProp.AccountId] = a.ActorId;
                a.Props[(uint)ActorProp.ActorId] = a.ActorId;
                a.Props[(uint)ActorProp.Level] = 1;
                a.Props[(uint)ActorProp.CreateTime] = NowSeconds;
                a.Strings[(uint)ActorProp.Nickname] = "Player" + a.ActorId;
                a.Strings[(uint)ActorProp.Desc] = "";
                a.Mails[1] = new MSG_Mail { Id = 1, SendTime = NowSeconds, Title = "Welcome", Body = "Welcome to the local server.", Status = (uint)MailStatus.New, ExpireTime = NowSeconds + 30 * 86400 };
                GiveStarter(a);
            }
            if (a.Session != null && a.Session != session) a.Session.Disconnect(DisconnectReason.DrclientLogin);
            a.Session = session;
            a.LoginKey = Guid.NewGuid().ToString("N");
            uint today = NowSeconds / 86400;
            if (a.Props.GetValueOrDefault((uint)ActorProp.LastLogin) / 86400 != today)
                a.Logic[(uint)LogicID.TotalLoginDays] = a.Logic.GetValueOrDefault((uint)LogicID.TotalLoginDays) + 1;
            a.Props[(uint)ActorProp.LastLogin] = NowSeconds;
            return a;
        }

        internal bool NicknameTaken(string nickname, Account except) =>
            _accounts.Values.Any(a => a != except && a.Strings.GetValueOrDefault((uint)ActorProp.Nickname) == nickname);

        /// <summary>A game master's grant: the items reach the actor's bag (and its client, if online).</summary>
        public bool Give(uint actorId, uint itemId, uint count)
        {
            lock (Lock)
            {
                var a = _accounts.Values.FirstOrDefault(x => x.ActorId == actorId);
                if (a == null) return false;
                a.Items[itemId] = a.Items.GetValueOrDefault(itemId) + count;
                a.Session?.PushItems(ItemSource.ManagerServer, 0, (itemId, count));
                return true;
            }
        }
    }
}
