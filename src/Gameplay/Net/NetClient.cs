/*
 * Runs one TCP connection to the game server and turns its byte stream into dispatched messages. A
 * background thread connects, reads, and uses NetFrame.Reader to cut length-prefixed frames, which
 * it puts on a concurrent queue along with two marker ids for connected and lost. Update is called
 * repeatedly on the game's thread. It drains that queue, imports each body into the wrapper
 * NetManager returns for its id and runs Execute, then enforces the receive time-out and sends a
 * heartbeat every five seconds. Create must run before Connect, and once Disconnect or Release has
 * closed the socket, Update dispatches nothing more.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Framework.EventManager;
using PhxhSDK;

namespace Gameplay.Net
{
    /// <summary>
    /// The wire frame (the original is not in the tree, so the plainest one): a 4-byte big-endian
    /// length of what follows, a 2-byte big-endian message id, then the protobuf body.
    /// </summary>
    public static class NetFrame
    {
        /// <summary>
        /// Four length bytes plus two id bytes; the length counts the id and the body but not
        /// itself.
        /// </summary>
        public const int HeaderSize = 6;

        public static byte[] Pack(int id, byte[] body)
        {
            var frame = new byte[HeaderSize + body.Length];
            // Example: a 10-byte body gives a length of 12 and a 16-byte frame.
            int length = 2 + body.Length;
            frame[0] = (byte)(length >> 24); frame[1] = (byte)(length >> 16); frame[2] = (byte)(length >> 8); frame[3] = (byte)length;
            // The id is written as its low 16 bits, high byte first.
            frame[4] = (byte)(id >> 8); frame[5] = (byte)id;
            Buffer.BlockCopy(body, 0, frame, HeaderSize, body.Length);
            return frame;
        }

        /// <summary>Collects the bytes as they arrive and cuts whole frames out of them.</summary>
        public sealed class Reader
        {
            byte[] _buf = new byte[4096];
            int _count;

            public void Append(byte[] data, int count)
            {
                // The buffer grows to double its size, or to exactly what is needed if that is
                // more, so one large read needs only one resize.
                if (_count + count > _buf.Length) Array.Resize(ref _buf, Math.Max(_buf.Length * 2, _count + count));
                Buffer.BlockCopy(data, 0, _buf, _count, count);
                _count += count;
            }

            public bool TryNext(out int id, out byte[] body)
            {
                id = 0; body = null;
                if (_count < HeaderSize) return false;
                // The length is read before the whole frame is present so TryNext can tell whether
                // it must wait; a top byte of 0x80 or more makes the int negative, and the check
                // below rejects it.
                int length = _buf[0] << 24 | _buf[1] << 16 | _buf[2] << 8 | _buf[3];
                // A length under 2 cannot hold the id; the exception ends the receive thread
                // through its catch, which then queues Lost.
                if (length < 2) throw new InvalidOperationException("bad frame length " + length);
                // The frame occupies 4 + length bytes; with fewer buffered, nothing is consumed
                // and false asks for more data.
                if (_count < 4 + length) return false;
                id = _buf[4] << 8 | _buf[5];
                body = new byte[length - 2];
                Buffer.BlockCopy(_buf, HeaderSize, body, 0, body.Length);
                // The remaining bytes move to the front, so the next frame always starts at index
                // 0. Example: 30 bytes buffered with length 12 removes 16 and leaves 14 at the
                // front.
                _count -= 4 + length;
                Buffer.BlockCopy(_buf, 4 + length, _buf, 0, _count);
                return true;
            }
        }
    }

    /// <summary>
    /// One TCP connection to the game server. A receive thread queues whole frames; Update, on the
    /// caller's thread, dispatches them to the pooled wrappers (Import, then Execute), sends the
    /// heartbeat and drops the connection when the server has been silent too long.
    /// </summary>
    public sealed class NetClient
    {
        const long HeartbeatMS = 5000;
        const long TimeoutMS = 15000;
        /// <summary>
        /// The wire id is 16 bits and never negative, so these values can mark connection events in
        /// the same queue as frames.
        /// </summary>
        const int Connected = -1, Lost = -2;

        public uint mID { get; set; }
        public bool IsClosed => _closed;

        IPEndPoint _endPoint;
        Socket _socket;
        /// <summary>
        /// Filled by the receive thread and emptied by Update, which is why a concurrent queue is
        /// used.
        /// </summary>
        readonly ConcurrentQueue<(int id, byte[] body)> _inbox = new ConcurrentQueue<(int, byte[])>();
        readonly object _sendLock = new object();
        volatile bool _closed;
        bool _connected;
        long _lastReceive, _lastBeat;

        public bool Create(string ip, int port)
        {
            // Returns false for an unparseable address or a port outside 1 to 65535; no socket is
            // created then.
            if (!IPAddress.TryParse(ip, out var address) || port <= 0 || port > 65535) return false;
            _endPoint = new IPEndPoint(address, port);
            _socket = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp) { NoDelay = true };
            return true;
        }

        public void Connect()
        {
            // Connecting and reading happen on a background thread so Connect returns at once; the
            // outcome reaches the game only through Update.
            new Thread(Receive) { IsBackground = true, Name = "NetClient" + mID }.Start();
        }

        void Receive()
        {
            try
            {
                _socket.Connect(_endPoint);
                _inbox.Enqueue((Connected, null));
                var reader = new NetFrame.Reader();
                var buf = new byte[8192];
                int n;
                // Receive returning 0 means the server closed its side; the loop ends and falls
                // through to queue Lost.
                while ((n = _socket.Receive(buf)) > 0)
                {
                    reader.Append(buf, n);
                    while (reader.TryNext(out int id, out byte[] body)) _inbox.Enqueue((id, body));
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                // After Release has closed the socket, the resulting exception is expected and not
                // logged.
                if (!_closed) DebugUtil.LogWarning("NetClient {0}: {1}", mID, e.Message);
            }
            // Lost is queued on both ways out of the thread, a clean close or a caught exception.
            _inbox.Enqueue((Lost, null));
        }

        public void Update()
        {
            long now = (long)TimeUtils.GetTimestampMilliseconds();
            // Disconnect inside the loop sets _closed, which stops any further dispatch in this
            // call.
            while (!_closed && _inbox.TryDequeue(out var frame))
            {
                if (frame.id == Connected) { OnConnected(now); continue; }
                // Any end of the link is reported as ServerDown, whatever caused it.
                if (frame.id == Lost) { Disconnect(NORSANIX.DisconnectReason.ServerDown); return; }
                // Only real frames reset the receive time, and any message counts, not just
                // heartbeats.
                _lastReceive = now;
                var message = NetManager.Instance.GetMessage((FENRATIA.MSGID)frame.id);
                if (message == null) { DebugUtil.LogWarning("NetClient: no wrapper for message {0}", frame.id); continue; }
                try
                {
                    // A failure in one message is logged and the loop goes on with the next frame.
                    message.Import(frame.body, 0, frame.body.Length);
                    message.Execute(this);
                }
                catch (Exception e)
                {
                    DebugUtil.LogError("NetClient: message {0} failed: {1}", message.ID, e);
                }
            }
            if (!_connected || _closed) return;
            // Example: the last frame came at 10000 ms; at 25001 ms, 15001 > 15000 gives a
            // time-out, while at 25000 ms it would not.
            if (now - _lastReceive > TimeoutMS) { Disconnect(NORSANIX.DisconnectReason.Httimeout); return; }
            if (now - _lastBeat >= HeartbeatMS) SendHeartbeat(now);
        }

        void OnConnected(long now)
        {
            _connected = true;
            _lastReceive = now;
            // _connected is set first because SendMessage drops anything sent while it is false.
            SendMessage(NetManager.Instance.GetMessage(FENRATIA.MSGID.CltGtHandshake), 0);
            SendHeartbeat(now);
        }

        void SendHeartbeat(long now)
        {
            _lastBeat = now;
            var beat = (MSG_Clt_Gt_Heartbeat)NetManager.Instance.GetMessage(FENRATIA.MSGID.CltGtHeartbeat);
            // The heartbeat carries the client's send time in milliseconds.
            beat.mPB.Time = (ulong)now;
            SendMessage(beat, 0);
        }

        public void SendMessage(IMessage message, int flag)
        {
            // Messages sent before the connect marker is handled, or after closing, are logged and
            // dropped rather than queued.
            if (!_connected || _closed)
            {
                DebugUtil.LogWarning("NetClient {0} not connected, message={1} dropped", mID, message.ID);
                return;
            }
            var frame = NetFrame.Pack((int)message.ID, message.Export());
            try
            {
                // The lock lets callers on different threads send one whole frame at a time.
                lock (_sendLock) _socket.Send(frame);
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
            {
                DebugUtil.LogWarning("NetClient {0} send failed: {1}", mID, e.Message);
                // A failed send is reported through the same Lost marker, so the disconnect
                // happens on the next Update rather than here.
                _inbox.Enqueue((Lost, null));
            }
        }

        /// <summary>Ends the connection and tells the game why (a server notice, a time-out, a lost link).</summary>
        public void Disconnect(NORSANIX.DisconnectReason reason)
        {
            // A second call returns early, so NetDisconnect is raised only once per connection.
            if (_closed) return;
            Release();
            DebugUtil.Log("NetClient {0} disconnected: {1}", mID, reason);
            EventManager<EventName>.Instance.Send(EventName.NetDisconnect, reason);
        }

        public void Release()
        {
            if (_closed) return;
            // _closed is set before the socket closes so the receive thread's resulting exception
            // goes unlogged.
            _closed = true;
            try { _socket?.Shutdown(SocketShutdown.Both); } catch (SocketException) { }
            _socket?.Close();
        }
    }
}
