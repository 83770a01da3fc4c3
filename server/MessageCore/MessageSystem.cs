/*
 * Keeps the local modules and the open connections of this process, and decides where each
 * outgoing message goes. A message goes by namespace to the connections whose hello listed that
 * namespace, or else to the local modules that registered a handler for the exact name.
 * Connections reach this class through RemoteMessageProcessor. That class adds a session once its
 * hello arrives, passes each incoming frame to DeliverLocal, and removes the session when the
 * socket ends. Adding and removing a session queue connect and disconnect events on every module.
 * The lists are locked only while they are copied, so sends and deliveries walk a snapshot and
 * hold no list lock while writing to a socket.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ProtoBuf.Meta;

namespace MessageCore
{
    /// <summary>
    /// The modules of this process and its connections to other processes. A message name is
    /// "Namespace.Name"; a message without a session goes to the connections that accept its
    /// namespace, or, when none does, to the local modules with a handler for it. A message that arrives
    /// goes to the modules of its namespace and to those with a handler for its name. Bodies are
    /// protobuf.
    /// </summary>
    public class MessageSystem
    {
        /// <summary>
        /// Each list is guarded by locking on itself, and readers take a copy through Modules,
        /// Sessions or a local snapshot.
        /// </summary>
        private readonly List<MessageModule> modules = new List<MessageModule>();
        private readonly List<Session> sessions = new List<Session>();
        private readonly List<RemoteMessageProcessor> processors = new List<RemoteMessageProcessor>();

        /// <summary>
        /// Only the text before the first dot counts: "A.B.C" gives "A", and "Ping" gives "".
        /// </summary>
        public static string GetNamespace(string _messageName)
        {
            int dot = _messageName.IndexOf('.');
            return dot < 0 ? "" : _messageName.Substring(0, dot);
        }

        public void RegisterModule(MessageModule _module) { lock (modules) modules.Add(_module); }

        public void UnregisterModule(MessageModule _module) { lock (modules) modules.Remove(_module); }

        internal MessageModule[] Modules { get { lock (modules) return modules.ToArray(); } }

        internal Session[] Sessions { get { lock (sessions) return sessions.ToArray(); } }

        /// <summary>
        /// Uses protobuf-net's default model, so the object's type must be one that model can
        /// serialize; each call returns a new buffer.
        /// </summary>
        public static byte[] Serialize(object _message)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                RuntimeTypeModel.Default.Serialize(stream, _message);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// A null array is read as zero bytes. When _type is given, it picks the type that is read,
        /// and the result is then cast to T.
        /// </summary>
        public T DeserializeData<T>(byte[] _data, Type _type = null)
        {
            using (MemoryStream stream = new MemoryStream(_data ?? new byte[0]))
                return (T)RuntimeTypeModel.Default.Deserialize(stream, null, _type ?? typeof(T));
        }

        public void SerializeAndSendMessage(string _messageName, object _message, uint _channel = 0, MessageProcessingOptions _options = MessageProcessingOptions.None)
        {
            Route(_messageName, Serialize(_message));
        }

        /// <summary>An empty or null session id routes by namespace.</summary>
        public void SerializeAndSendMessage(string _sessionId, string _messageName, object _message, uint _channel = 0, MessageProcessingOptions _options = MessageProcessingOptions.None)
        {
            if (string.IsNullOrEmpty(_sessionId))
            {
                SerializeAndSendMessage(_messageName, _message);
                return;
            }
            // Sessions are matched by exact id, and when none matches nothing is sent and no error
            // is raised. A client-side session has the id "", which the check above routes by
            // namespace instead, so that session cannot be addressed by id.
            Session session = Sessions.FirstOrDefault(s => s.Id == _sessionId);
            if (session != null)
                session.Send(_messageName, Serialize(_message));
        }

        /// <summary>To every connection, and to the local modules that handle the namespace.</summary>
        public void SerializeAndBroadcastMessage(string _messageName, object _message, uint _channel = 0, MessageProcessingOptions _options = MessageProcessingOptions.None)
        {
            // The message is serialized once, and the same bytes go to every connection whatever
            // namespaces its hello listed.
            byte[] data = Serialize(_message);
            foreach (Session session in Sessions)
                session.Send(_messageName, data);
            // Local delivery here is not limited to handlers, so modules that own the namespace
            // get the message too.
            DeliverLocal("", _messageName, data);
        }

        private void Route(string _messageName, byte[] _data)
        {
            string ns = GetNamespace(_messageName);
            // Example: for "CharDB.CharList" and one session whose hello listed "CharDB", the
            // message goes only over that session. When no session lists "CharDB", the message
            // stays in this process.
            Session[] targets = Sessions.Where(s => s.Accepts(ns)).ToArray();
            foreach (Session session in targets)
                session.Send(_messageName, _data);
            if (targets.Length == 0)
                DeliverLocal("", _messageName, _data, true);
        }

        internal void DeliverLocal(string _sessionId, string _messageName, byte[] _data, bool _handledOnly = false)
        {
            string ns = GetNamespace(_messageName);
            // A module that both owns the namespace and has a handler is picked once. Every
            // selected module gets its own IncomingMessage, but they all share the same _data
            // array.
            foreach (MessageModule module in Modules.Where(m => (m.Handles(ns) && !_handledOnly) || m.HasHandler(_messageName)))
                module.Enqueue(new IncomingMessage { SessionId = _sessionId, Message = new MessageData { Name = _messageName, Data = _data } });
        }

        internal void AddSession(Session _session)
        {
            // The session becomes routable as soon as it is in the list, before the connect events
            // below have run.
            lock (sessions) sessions.Add(_session);
            // One connect event is queued for each pair of local module and remote module. Two
            // local modules and a hello listing one remote module give two events, which each
            // module's ProcessMessages runs later.
            foreach (MessageModule module in Modules)
                foreach (string remote in _session.RemoteModules)
                    module.EnqueueConnection(_session.Id, remote, true);
        }

        internal void RemoveSession(Session _session)
        {
            bool removed;
            lock (sessions) removed = sessions.Remove(_session);
            // Disconnect events go out only for a session that had been added. A connection that
            // closed before its hello, or a second call for the same session, raises none.
            if (!removed)
                return;
            foreach (MessageModule module in Modules)
                foreach (string remote in _session.RemoteModules)
                    module.EnqueueConnection(_session.Id, remote, false);
        }

        internal void AddProcessor(RemoteMessageProcessor _processor) { lock (processors) processors.Add(_processor); }

        public void DisconnectModule(string _sessionId, string _moduleName)
        {
            // Closing the socket ends that session's reader thread, whose cleanup removes the
            // session and queues the disconnect events.
            foreach (Session session in Sessions.Where(s => s.Id == _sessionId && s.RemoteModules.Contains(_moduleName)))
                session.Close();
        }

        public string GetIPAddressForSession(string _sessionId)
        {
            Session session = Sessions.FirstOrDefault(s => s.Id == _sessionId);
            // Null when no open session has this id.
            return session == null ? null : session.RemoteAddress;
        }

        public void ShutdownMessageProcessor(string _name)
        {
            RemoteMessageProcessor[] found;
            // Matching processors are copied under the lock and shut down outside it. If several
            // processors share this name, all of them are shut down.
            lock (processors) found = processors.Where(p => p.Name == _name).ToArray();
            foreach (RemoteMessageProcessor processor in found)
            {
                processor.Shutdown();
                lock (processors) processors.Remove(processor);
            }
        }

        /// <summary>Closes every connection and listener.</summary>
        public void Shutdown()
        {
            RemoteMessageProcessor[] all;
            // Shuts down by name from a snapshot, so each processor is also removed from the list.
            lock (processors) all = processors.ToArray();
            foreach (RemoteMessageProcessor processor in all)
                ShutdownMessageProcessor(processor.Name);
        }
    }
}
