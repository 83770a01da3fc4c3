using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace CoreUtil
{
    /// <summary>A message passed between the parts of one process (objects, users, the object database).</summary>
    public class SubmoduleMessage
    {
        public string SessionId;
    }

    /// <summary>
    /// A thread-safe message queue. Handlers are registered per type; a message whose own type has
    /// no handler goes to the handler of its nearest registered base type.
    /// </summary>
    public class SubmoduleMessageListener
    {
        public const int c_MaxMessagesPerProcess = 1000;

        private readonly ConcurrentQueue<SubmoduleMessage> queue = new ConcurrentQueue<SubmoduleMessage>();
        private readonly Dictionary<Type, Action<SubmoduleMessage>> handlers = new Dictionary<Type, Action<SubmoduleMessage>>();

        /// <summary>When true, ProcessMessage runs the handler at once on the caller's thread.</summary>
        public virtual bool AllowSyncMessages { get { return false; } }

        public void RegisterHandler(Type _type, Action<SubmoduleMessage> _handler)
        {
            lock (handlers) handlers[_type] = _handler;
        }

        public void UnregisterHandler(Type _type)
        {
            lock (handlers) handlers.Remove(_type);
        }

        /// <summary>Handles the message at once when sync messages are allowed and _forceAsync is false, else queues it.</summary>
        public void EnqueueMessage(SubmoduleMessage _message, bool _forceAsync = false)
        {
            if (_forceAsync || !AllowSyncMessages)
                queue.Enqueue(_message);
            else
                Dispatch(_message);
        }

        /// <summary>Handles the message now if sync messages are allowed (returns whether a handler took it), else queues it.</summary>
        public bool ProcessMessage(SubmoduleMessage _message)
        {
            if (!AllowSyncMessages)
            {
                queue.Enqueue(_message);
                return true;
            }
            return Dispatch(_message);
        }

        /// <summary>Handles up to c_MaxMessagesPerProcess queued messages; returns how many.</summary>
        public int ProcessMessages()
        {
            int count = 0;
            while (count < c_MaxMessagesPerProcess && queue.TryDequeue(out SubmoduleMessage message))
            {
                Dispatch(message);
                count++;
            }
            return count;
        }

        private bool Dispatch(SubmoduleMessage _message)
        {
            Action<SubmoduleMessage> handler = null;
            lock (handlers)
            {
                for (Type t = _message.GetType(); t != null && handler == null; t = t.BaseType)
                    handlers.TryGetValue(t, out handler);
            }
            if (handler == null)
                return false;
            handler(_message);
            return true;
        }
    }
}
