/*
 * Links MessageSystems in different processes over loopback TCP, with each connection running on
 * its own background thread. On connecting, a thread writes a hello listing the local module names
 * and their namespaces, then reads length-prefixed protobuf Envelope frames until the socket ends.
 * A hello from the other side registers the session with the MessageSystem, and each named frame
 * whose namespace this processor accepts is delivered to local modules. Outgoing messages reach
 * the socket through Session.Send, which MessageSystem may call from any thread, so a per-session
 * lock keeps writes one at a time. Shutdown sets a flag and closes the listener and sockets, which
 * makes blocked accepts and reads throw and end their threads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ProtoBuf;

namespace MessageCore
{
    /// <summary>One frame on the wire. A hello (no Name) lists the sender's modules and namespaces; a message has Name and Data.</summary>
    [ProtoContract]
    public class Envelope
    {
        /// <summary>
        /// Tags 1 to 4 define the wire format, so both ends must use the same tag numbers.
        /// </summary>
        [ProtoMember(1)] public string Name;
        [ProtoMember(2)] public byte[] Data;
        [ProtoMember(3)] public string[] Modules;
        [ProtoMember(4)] public string[] Namespaces;
    }

    /// <summary>A TCP connection to another process's MessageSystem.</summary>
    internal class Session
    {
        public readonly string Id;
        /// <summary>
        /// Stays empty until the peer's hello arrives. Until then the session accepts no namespace
        /// and the MessageSystem does not know about it.
        /// </summary>
        public string[] RemoteModules = new string[0];
        public HashSet<string> RemoteNamespaces = new HashSet<string>();
        public readonly string RemoteAddress;
        private readonly TcpClient client;
        private readonly NetworkStream stream;
        private readonly object writeLock = new object();

        public Session(string _id, TcpClient _client)
        {
            Id = _id;
            client = _client;
            stream = _client.GetStream();
            // The address is read once here, so RemoteAddress stays available after the socket is
            // closed.
            RemoteAddress = ((IPEndPoint)_client.Client.RemoteEndPoint).Address.ToString();
        }

        /// <summary>
        /// The match is exact, so a peer that listed "*" accepts only messages whose namespace is
        /// literally "*".
        /// </summary>
        public bool Accepts(string _namespace) { return RemoteNamespaces.Contains(_namespace); }

        public void Send(string _name, byte[] _data) { Write(new Envelope { Name = _name, Data = _data }); }

        public void Write(Envelope _envelope)
        {
            // A write error closes the socket, which ends the reader thread and runs its cleanup.
            // A write to an already closed session is silently dropped.
            try
            {
                // The lock keeps frames from interleaving when several threads send on one
                // session. Each frame is a fixed 32-bit length prefix followed by the Envelope.
                lock (writeLock)
                    Serializer.SerializeWithLengthPrefix(stream, _envelope, PrefixStyle.Fixed32);
            }
            catch (IOException) { Close(); }
            catch (ObjectDisposedException) { }
        }

        /// <summary>
        /// Blocks until a whole frame arrives and returns null at the end of the stream, which ends
        /// the read loop in Run.
        /// </summary>
        public Envelope Read() { return Serializer.DeserializeWithLengthPrefix<Envelope>(stream, PrefixStyle.Fixed32); }

        /// <summary>
        /// Closing the client also disposes its stream, so a Read or Write blocked on it fails and
        /// the owning thread cleans up.
        /// </summary>
        public void Close() { client.Close(); }
    }

    /// <summary>
    /// Connects a MessageSystem to others over TCP on this machine: as a listener (InstantiateServer)
    /// or as a client of one (InstantiateClient). Only messages of the given namespaces are taken in.
    /// </summary>
    public class RemoteMessageProcessor
    {
        /// <summary>
        /// Passing this as the accepted namespaces makes Run deliver every named frame.
        /// </summary>
        public static readonly string[] AllNamespaces = { "*" };

        public readonly string Name;
        private readonly MessageSystem messageSystem;
        private readonly string[] namespaces;
        private readonly List<Session> sessions = new List<Session>();
        private TcpListener listener;
        /// <summary>
        /// Volatile because Shutdown sets it from another thread while the accept, read and
        /// reconnect loops poll it.
        /// </summary>
        private volatile bool shutdown;
        /// <summary>
        /// Raised with Interlocked.Increment, so the first accepted connection of
        /// "GameplayToClient" gets the id "GameplayToClient:1".
        /// </summary>
        private int sessionCounter;

        private RemoteMessageProcessor(MessageSystem _messageSystem, string _name, IEnumerable<string> _namespaces)
        {
            messageSystem = _messageSystem;
            Name = _name;
            namespaces = _namespaces.ToArray();
            // The processor registers itself, so MessageSystem.Shutdown reaches it even if the
            // caller drops the returned reference.
            _messageSystem.AddProcessor(this);
        }

        /// <summary>The listening end; each connection gets the session id "name:n".</summary>
        public static RemoteMessageProcessor InstantiateServer(MessageSystem _messageSystem, string _name, int _port, IEnumerable<string> _namespaces)
        {
            RemoteMessageProcessor processor = new RemoteMessageProcessor(_messageSystem, _name, _namespaces);
            // Bound to loopback only, so peers must run on the same machine. Start throws here if
            // the port is taken, before any thread exists.
            processor.listener = new TcpListener(IPAddress.Loopback, _port);
            processor.listener.Start();
            StartThread(_name, processor.AcceptLoop);
            return processor;
        }

        /// <summary>The connecting end; its session id is "". With _reconnect it retries every second until shut down.</summary>
        public static RemoteMessageProcessor InstantiateClient(MessageSystem _messageSystem, string _name, string _host, int _port, bool _reconnect, int _channel, IEnumerable<string> _namespaces)
        {
            RemoteMessageProcessor processor = new RemoteMessageProcessor(_messageSystem, _name, _namespaces);
            StartThread(_name, () =>
            {
                // Each pass makes one connection, and Run returns when that connection ends.
                // Without _reconnect there is exactly one attempt, and a refused connection just
                // ends the thread.
                do
                {
                    try { processor.Run(new TcpClient(_host, _port), ""); }
                    catch (SocketException) { }
                    // Waits one second between attempts, whether the last one was refused or was a
                    // connection that has since closed.
                    if (_reconnect && !processor.shutdown)
                        Thread.Sleep(1000);
                } while (_reconnect && !processor.shutdown);
            });
            return processor;
        }

        /// <summary>
        /// Only a listening processor has a listener; with port 0 this reports the port the system
        /// chose.
        /// </summary>
        public int ListenPort { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        private static void StartThread(string _name, ThreadStart _proc)
        {
            // Background threads do not keep the process alive after Main returns.
            new Thread(_proc) { Name = _name, IsBackground = true }.Start();
        }

        private void AcceptLoop()
        {
            while (!shutdown)
            {
                TcpClient client;
                // listener.Stop from Shutdown makes this call throw, which is how the loop exits
                // while it is blocked.
                try { client = listener.AcceptTcpClient(); }
                catch (SocketException) { return; }
                catch (ObjectDisposedException) { return; }
                string id = Name + ":" + Interlocked.Increment(ref sessionCounter);
                // client and id are declared inside the loop body, so each thread captures its own
                // pair.
                StartThread(id, () => Run(client, id));
            }
        }

        private void Run(TcpClient _client, string _sessionId)
        {
            Session session = new Session(_sessionId, _client);
            // Tracked here so Shutdown can close the session even before the MessageSystem knows
            // about it.
            lock (sessions) sessions.Add(session);
            MessageModule[] local = messageSystem.Modules;
            // The hello is sent before reading, so both ends announce themselves without waiting
            // for each other. It lists only the modules registered at this moment.
            session.Write(new Envelope { Modules = local.Select(m => m.Name).ToArray(), Namespaces = local.SelectMany(m => m.Namespaces).Distinct().ToArray() });
            try
            {
                Envelope envelope;
                // Loops until Shutdown or the end of the stream. A named frame passes only when
                // this processor's namespaces include "*" or the message's namespace; for example,
                // "Gameplay.Move" needs "Gameplay". Other frames are dropped without reply.
                while (!shutdown && (envelope = session.Read()) != null)
                {
                    // A frame without a Name is a hello. It sets what the peer handles, and only
                    // then does the session become routable and raise connect events.
                    if (envelope.Name == null)
                    {
                        session.RemoteModules = envelope.Modules ?? new string[0];
                        session.RemoteNamespaces = new HashSet<string>(envelope.Namespaces ?? new string[0]);
                        messageSystem.AddSession(session);
                    }
                    else if (namespaces.Contains("*") || namespaces.Contains(MessageSystem.GetNamespace(envelope.Name)))
                        messageSystem.DeliverLocal(session.Id, envelope.Name, envelope.Data);
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            catch (ProtoException) { }
            finally
            {
                // Cleanup runs however the loop ends, including on exceptions not caught above.
                // RemoveSession raises disconnect events only if the hello had added the session.
                session.Close();
                lock (sessions) sessions.Remove(session);
                messageSystem.RemoveSession(session);
            }
        }

        public void Shutdown()
        {
            // Set first so that loops woken by the closes below see it and stop.
            shutdown = true;
            if (listener != null)
                listener.Stop();
            Session[] open;
            // Copied under the lock because each Run removes its session from this list as it
            // ends.
            lock (sessions) open = sessions.ToArray();
            foreach (Session session in open)
                session.Close();
        }
    }
}
