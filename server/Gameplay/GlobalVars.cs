using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using CoreUtil;
using Gameplay.PublicLua;
using NLua;
using ProtoBuf;
using ShardsMessages.RegionToCharDB;
using ShardsMessages.SharedCharDBMessages;

namespace Gameplay
{
    /// <summary>
    /// Variables shared by all regions, kept by the char DB. A write takes the record's lock from
    /// the char DB, runs the script's function on the current value on its object, and sends the
    /// result back (CompleteWrite), which also releases the lock.
    /// </summary>
    public class GlobalVars
    {
        private readonly ConcurrentDictionary<string, LuaTableProxy> records = new ConcurrentDictionary<string, LuaTableProxy>();
        private readonly ConcurrentDictionary<string, KeyValuePair<string, GlobalVarWriteRequest>> pendingWrites = new ConcurrentDictionary<string, KeyValuePair<string, GlobalVarWriteRequest>>();
        private readonly ConcurrentDictionary<string, ThreadSafeObjectHandle> writers = new ConcurrentDictionary<string, ThreadSafeObjectHandle>();

        public LuaTableProxy GetGlobalVar(string _recordName)
        {
            records.TryGetValue(_recordName, out LuaTableProxy value);
            return value;
        }

        /// <summary>Asks the char DB for the record's lock; the write runs when it is granted.</summary>
        public void RequestWrite(string _recordName, ThreadSafeObjectHandle _writer, string _moduleName, LuaFunction _function)
        {
            string transactionId = Guid.NewGuid().ToString();
            writers[transactionId] = _writer;
            pendingWrites[_recordName] = new KeyValuePair<string, GlobalVarWriteRequest>(transactionId, new GlobalVarWriteRequest
            {
                Event = new GlobalVarWriteEvent { RecordName = _recordName, ModuleName = _moduleName, LuaFunctionRef = _function }
            });
            GameplayModule.ServerInstance.MessageSystem.SerializeAndSendMessage(GameplayModule.ServerInstance.CharDBSessionId,
                GlobalVarLockRequestMessage.MessageName, new GlobalVarLockRequestMessage { RecordName = _recordName, TransactionId = transactionId });
        }

        public void HandleGlobalVarLockGranted(string _recordName, string _transactionId)
        {
            if (pendingWrites.TryGetValue(_recordName, out var pending) && pending.Key == _transactionId && writers.TryRemove(_transactionId, out ThreadSafeObjectHandle writer))
                writer.EnqueueInstanceMessage(pending.Value, true);
        }

        /// <summary>Keeps the new value when the script reported success, and sends it (or the release) to the char DB.</summary>
        public void CompleteWrite(string _recordName, bool _success, LuaTableProxy _value)
        {
            if (!pendingWrites.TryRemove(_recordName, out var pending))
                return;
            byte[] data = null;
            if (_success)
            {
                records[_recordName] = _value;
                using (MemoryStream stream = new MemoryStream())
                {
                    Serializer.Serialize(stream, _value);
                    data = stream.ToArray();
                }
            }
            GameplayModule.ServerInstance.MessageSystem.SerializeAndSendMessage(GameplayModule.ServerInstance.CharDBSessionId,
                GlobalVarWriteMessage.MessageName, new GlobalVarWriteMessage { RecordName = _recordName, TransactionId = pending.Key, Success = _success, RecordData = data });
        }

        public void HandleGlobalVarUpdate(Dictionary<string, byte[]> _records)
        {
            foreach (var record in _records)
            {
                using (MemoryStream stream = new MemoryStream(record.Value ?? new byte[0]))
                    records[record.Key] = Serializer.Deserialize<LuaTableProxy>(stream);
            }
        }
    }

    /// <summary>Character id to name and user, from the char DB's header updates.</summary>
    public class CharacterInfoCache
    {
        private readonly ConcurrentDictionary<ulong, CachedCharHeader> headers = new ConcurrentDictionary<ulong, CachedCharHeader>();

        public void UpdateInfoCache(CachedCharHeader[] _headers)
        {
            foreach (CachedCharHeader header in _headers ?? new CachedCharHeader[0])
                headers[header.CharacterId] = header;
        }

        public CachedCharHeader GetCharacterInfo(ulong _characterId)
        {
            headers.TryGetValue(_characterId, out CachedCharHeader header);
            return header;
        }
    }

    public class LuaNetworkedRequest
    {
        public ThreadSafeObjectHandle TargetObj;
        public string EventIdentifier;
    }

    /// <summary>Requests a script sent to another server, by id, until the answer comes back.</summary>
    public static class LuaNetworkDispatch
    {
        private static readonly ConcurrentDictionary<string, LuaNetworkedRequest> requests = new ConcurrentDictionary<string, LuaNetworkedRequest>();

        public static string AddRequest(ThreadSafeObjectHandle _target, string _eventIdentifier)
        {
            string id = Guid.NewGuid().ToString();
            requests[id] = new LuaNetworkedRequest { TargetObj = _target, EventIdentifier = _eventIdentifier };
            return id;
        }

        /// <summary>Takes the request out; false for an unknown id.</summary>
        public static bool RetrieveRequestFromID(string _requestId, out LuaNetworkedRequest _request)
        {
            _request = null;
            return _requestId != null && requests.TryRemove(_requestId, out _request);
        }
    }
}
