using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using CoreUtil;

namespace MessageCore
{
    public enum MessageProcessingOptions
    {
        None,
        NonThreadSafeData,
        MultithreadOrder,
    }

    public class MessageData
    {
        public string Name;
        public byte[] Data;
    }

    /// <summary>A message as it reached a module: the session it came from ("" when local or from an outgoing connection) and its bytes.</summary>
    public class IncomingMessage
    {
        public string SessionId;
        public MessageData Message;
    }

    /// <summary>
    /// A named part of a program that handles the messages of its namespaces. Messages and
    /// connection events are queued and run on the module's own thread by ProcessMessages.
    /// </summary>
    public abstract class MessageModule
    {
        protected MessageSystem messageSystem;
        public readonly string Name;
        public readonly List<string> Namespaces;
        public ThreadShutdownState ShutdownState = new ThreadShutdownState();

        private readonly ConcurrentQueue<Action> pending = new ConcurrentQueue<Action>();
        private readonly Dictionary<string, Action<IncomingMessage>> handlers = new Dictionary<string, Action<IncomingMessage>>();

        protected MessageModule(MessageSystem _messageSystem, string _name, List<string> _namespaces)
        {
            messageSystem = _messageSystem;
            Name = _name;
            Namespaces = _namespaces;
        }

        public MessageSystem MessageSystem { get { return messageSystem; } }

        public void RegisterHandler(string _messageName, Action<IncomingMessage> _handler)
        {
            lock (handlers) handlers[_messageName] = _handler;
        }

        internal bool Handles(string _namespace)
        {
            return Namespaces.Contains(_namespace);
        }

        internal bool HasHandler(string _messageName)
        {
            lock (handlers) return handlers.ContainsKey(_messageName);
        }

        internal void Enqueue(IncomingMessage _message)
        {
            pending.Enqueue(() =>
            {
                Action<IncomingMessage> handler;
                lock (handlers) handlers.TryGetValue(_message.Message.Name, out handler);
                if (handler != null)
                    handler(_message);
                else
                    ShardEngineDebug.DebugLog(System.Diagnostics.TraceEventType.Warning, "[" + Name + "] No handler for " + _message.Message.Name);
            });
        }

        internal void EnqueueConnection(string _sessionId, string _moduleName, bool _connected)
        {
            pending.Enqueue(() =>
            {
                if (_connected) OnModuleConnect(_sessionId, _moduleName);
                else OnModuleDisconnect(_sessionId, _moduleName);
            });
        }

        /// <summary>Runs the queued messages and connection events; returns how many ran.</summary>
        public int ProcessMessages()
        {
            int count = 0;
            while (pending.TryDequeue(out Action action))
            {
                action();
                count++;
            }
            return count;
        }

        protected virtual void OnModuleConnect(string _sessionId, string _moduleName) { }

        protected virtual void OnModuleDisconnect(string _sessionId, string _moduleName) { }
    }
}
