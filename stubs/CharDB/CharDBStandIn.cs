// Stands in for the character database server a region talks to (accounts' characters, object
// id blocks, global variables, backup coordination). Characters and counters are kept in a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MessageCore;
using ProtoBuf;
using ShardsMessages.CharDBToRegion;
using ShardsMessages.RegionToCharDB;
using ShardsMessages.SharedCharDBMessages;
using ShardsMessages.SharedClientMessages;

namespace CharDB
{
    [ProtoContract]
    public class StoredCharacter
    {
        [ProtoMember(1)] public string UserId;
        [ProtoMember(2)] public ulong CharacterId;
        [ProtoMember(3)] public string Name;
        [ProtoMember(4)] public byte[] Data;
    }

    [ProtoContract]
    public class CharDBState
    {
        [ProtoMember(1)] public ulong NextObjectId = 1000000;
        [ProtoMember(2)] public ulong NextCharacterId = 1;
        [ProtoMember(3)] public List<StoredCharacter> Characters = new List<StoredCharacter>();
        [ProtoMember(4)] public Dictionary<string, byte[]> GlobalVars = new Dictionary<string, byte[]>();
        [ProtoMember(5)] public Dictionary<string, StoredItem> Storage = new Dictionary<string, StoredItem>();
    }

    [ProtoContract]
    public class StoredItem
    {
        [ProtoMember(1)] public ulong ObjectId;
        [ProtoMember(2)] public byte[] Header;
        [ProtoMember(3)] public byte[] Data;
    }

    public class CharDBStandIn : MessageModule
    {
        public const ulong c_BlockSize = 100000;
        private readonly string stateFile;
        private readonly CharDBState state;
        // Global-variable locks: the record's holding transaction, and the transactions waiting for it in order.
        private readonly Dictionary<string, string> lockHolders = new Dictionary<string, string>();
        private readonly Dictionary<string, Queue<string>> lockWaiters = new Dictionary<string, Queue<string>>();

        public CharDBStandIn(MessageSystem _messageSystem, string _stateFile)
            : base(_messageSystem, "chardb", new List<string> { "CharDB", "SharedCharDB", "SharedClient" })
        {
            stateFile = _stateFile;
            state = new CharDBState();
            if (File.Exists(_stateFile))
                using (FileStream file = File.OpenRead(_stateFile))
                    state = Serializer.Deserialize<CharDBState>(file);
            _messageSystem.RegisterModule(this);
            RegisterHandler(RegionHandshakeMessage.MessageName, HandleRegionHandshake);
            RegisterHandler(RequestObjectIdBlockMessage.MessageName, HandleRequestObjectIdBlock);
            RegisterHandler(CharListMessage.MessageName, HandleCharList);
            RegisterHandler(CreateCharacterMessage.MessageName, HandleCreateCharacter);
            RegisterHandler(RetrieveCharacterMessage.MessageName, HandleRetrieveCharacter);
            RegisterHandler(UpdateCharacterMessage.MessageName, HandleUpdateCharacter);
            RegisterHandler(BackupCompleteMessage.MessageName, m => Log("backup " + Read<BackupCompleteMessage>(m).BackupTag + " complete"));
            RegisterHandler(GlobalVarLockRequestMessage.MessageName, HandleGlobalVarLockRequest);
            RegisterHandler(GlobalVarWriteMessage.MessageName, HandleGlobalVarWrite);
            RegisterHandler(UpdateCharacterNameMessage.MessageName, HandleUpdateCharacterName);
            RegisterHandler(DeleteCharacterMessage.MessageName, HandleDeleteCharacter);
            RegisterHandler(SaveItemToStorageMessage.MessageName, HandleSaveItemToStorage);
            RegisterHandler(RequestCharactersForUserIDMessage.MessageName, HandleRequestCharactersForUserID);
            RegisterHandler(BackupRequestMessage.MessageName, m => StartBackup(false, StartBackupMessage.RequestedBackupType.Incremental));
        }

        private static void Log(string _text) { Console.WriteLine("[chardb] " + _text); }

        private T Read<T>(IncomingMessage _message) { return messageSystem.DeserializeData<T>(_message.Message.Data); }

        private void Save()
        {
            using (FileStream file = File.Create(stateFile))
                Serializer.Serialize(file, state);
        }

        /// <summary>A region that connects gets the global variables kept so far.</summary>
        private void HandleRegionHandshake(IncomingMessage _message)
        {
            Log("region " + Read<RegionHandshakeMessage>(_message).RegionAddress + " connected");
            messageSystem.SerializeAndSendMessage(GlobalVarUpdateMessage.MessageName, new GlobalVarUpdateMessage
            {
                Records = state.GlobalVars.Select(v => new GlobalVarRecord { RecordName = v.Key, RecordData = v.Value }).ToArray()
            });
        }

        private void HandleRequestObjectIdBlock(IncomingMessage _message)
        {
            ulong start = state.NextObjectId;
            state.NextObjectId += c_BlockSize;
            Save();
            messageSystem.SerializeAndSendMessage(AssignObjectIdsMessage.MessageName, new AssignObjectIdsMessage { StartObjectId = start, BlockSize = c_BlockSize });
        }

        private CachedCharHeader[] HeadersOf(string _userId)
        {
            return state.Characters.Where(c => c.UserId == _userId).Select(c => new CachedCharHeader { CharacterId = c.CharacterId, CharacterName = c.Name, UserId = c.UserId }).ToArray();
        }

        private void HandleCharList(IncomingMessage _message)
        {
            string userId = Read<CharListMessage>(_message).UserId;
            messageSystem.SerializeAndSendMessage(CharListMessage.MessageName, new CharListMessage { UserId = userId, Headers = HeadersOf(userId) });
        }

        private void HandleRequestCharactersForUserID(IncomingMessage _message)
        {
            RequestCharactersForUserIDMessage request = Read<RequestCharactersForUserIDMessage>(_message);
            CachedCharHeader[] headers = HeadersOf(request.UserId);
            messageSystem.SerializeAndSendMessage(ResponseCharactersForUserID.MessageName, new ResponseCharactersForUserID
            {
                LuaRequestId = request.LuaRequestId,
                CharacterIds = headers.Select(h => h.CharacterId).ToArray(),
                CharacterNames = headers.Select(h => h.CharacterName).ToArray(),
            });
        }

        private void HandleCreateCharacter(IncomingMessage _message)
        {
            CreateCharacterMessage create = Read<CreateCharacterMessage>(_message);
            StoredCharacter character = new StoredCharacter { UserId = create.UserId, CharacterId = state.NextCharacterId++, Name = create.Name };
            state.Characters.Add(character);
            Save();
            Log("created " + character.Name + " (" + character.CharacterId + ") for " + character.UserId);
            messageSystem.SerializeAndSendMessage(CreateCharacterResponseMessage.MessageName, new CreateCharacterResponseMessage { UserId = create.UserId, CharacterId = character.CharacterId });
            messageSystem.SerializeAndSendMessage(CachedCharHeaderUpdateMessage.MessageName, new CachedCharHeaderUpdateMessage { HeaderUpdates = HeadersOf(create.UserId) });
        }

        private void HandleRetrieveCharacter(IncomingMessage _message)
        {
            RetrieveCharacterMessage retrieve = Read<RetrieveCharacterMessage>(_message);
            StoredCharacter character = state.Characters.FirstOrDefault(c => c.UserId == retrieve.UserId && c.CharacterId == retrieve.CharacterId);
            messageSystem.SerializeAndSendMessage(RetrieveCharacterResponseMessage.MessageName, new RetrieveCharacterResponseMessage
            {
                UserId = retrieve.UserId,
                UsedCharacterSlots = HeadersOf(retrieve.UserId).Length,
                CharacterData = character?.Data,
            });
        }

        private void HandleUpdateCharacter(IncomingMessage _message)
        {
            UpdateCharacterMessage update = Read<UpdateCharacterMessage>(_message);
            StoredCharacter character = state.Characters.FirstOrDefault(c => c.UserId == update.UserId && c.CharacterId == update.CharacterId);
            if (character == null)
                return;
            character.Data = update.CharacterData;
            Save();
            Log("saved character " + character.Name + " (" + update.CharacterData.Length + " bytes)");
        }

        private void HandleUpdateCharacterName(IncomingMessage _message)
        {
            UpdateCharacterNameMessage update = Read<UpdateCharacterNameMessage>(_message);
            StoredCharacter character = state.Characters.FirstOrDefault(c => c.CharacterId == update.CharacterId);
            if (character == null)
                return;
            Log("renamed " + character.Name + " (" + character.CharacterId + ") to " + update.Name);
            character.Name = update.Name;
            Save();
            messageSystem.SerializeAndSendMessage(CachedCharHeaderUpdateMessage.MessageName, new CachedCharHeaderUpdateMessage { HeaderUpdates = HeadersOf(character.UserId) });
        }

        private void HandleDeleteCharacter(IncomingMessage _message)
        {
            DeleteCharacterMessage delete = Read<DeleteCharacterMessage>(_message);
            bool deleted = state.Characters.RemoveAll(c => c.UserId == delete.UserId && c.CharacterId == delete.CharacterId) > 0;
            if (deleted)
            {
                Save();
                Log("deleted character " + delete.CharacterId + " of " + delete.UserId);
            }
            messageSystem.SerializeAndSendMessage(DeleteCharacterResponseMessage.MessageName, new DeleteCharacterResponseMessage { UserId = delete.UserId, Success = deleted });
        }

        private void HandleSaveItemToStorage(IncomingMessage _message)
        {
            SaveItemToStorageMessage save = Read<SaveItemToStorageMessage>(_message);
            state.Storage[save.StorageKey] = new StoredItem { ObjectId = save.ObjectId, Header = save.ObjectHeader, Data = save.ObjectData };
            Save();
            Log("stored object " + save.ObjectId + " under " + save.StorageKey);
            messageSystem.SerializeAndSendMessage(SaveItemToStorageResponseMessage.MessageName, new SaveItemToStorageResponseMessage { RequestObject = save.RequestObject, RequestIdentifier = save.RequestIdentifier, Success = true });
        }

        private void GrantLock(string _recordName, string _transactionId)
        {
            lockHolders[_recordName] = _transactionId;
            messageSystem.SerializeAndSendMessage(GlobalVarLockGrantedMessage.MessageName, new GlobalVarLockGrantedMessage { RecordName = _recordName, TransactionId = _transactionId });
        }

        /// <summary>A free record's lock is granted at once; a held one is granted in turn when its holder writes.</summary>
        private void HandleGlobalVarLockRequest(IncomingMessage _message)
        {
            GlobalVarLockRequestMessage request = Read<GlobalVarLockRequestMessage>(_message);
            if (!lockHolders.ContainsKey(request.RecordName))
                GrantLock(request.RecordName, request.TransactionId);
            else
            {
                if (!lockWaiters.TryGetValue(request.RecordName, out Queue<string> waiters))
                    lockWaiters[request.RecordName] = waiters = new Queue<string>();
                waiters.Enqueue(request.TransactionId);
                Log("lock on " + request.RecordName + " held; request waits");
            }
        }

        /// <summary>The lock holder's write (or release, when not successful) frees the lock for the next waiter.</summary>
        private void HandleGlobalVarWrite(IncomingMessage _message)
        {
            GlobalVarWriteMessage write = Read<GlobalVarWriteMessage>(_message);
            if (!lockHolders.TryGetValue(write.RecordName, out string holder) || holder != write.TransactionId)
            {
                Log("write to " + write.RecordName + " without its lock refused");
                return;
            }
            lockHolders.Remove(write.RecordName);
            if (lockWaiters.TryGetValue(write.RecordName, out Queue<string> waiters) && waiters.Count > 0)
                GrantLock(write.RecordName, waiters.Dequeue());
            if (!write.Success)
                return;
            state.GlobalVars[write.RecordName] = write.RecordData;
            Save();
            Log("global variable " + write.RecordName + " written");
            messageSystem.SerializeAndSendMessage(GlobalVarUpdateMessage.MessageName, new GlobalVarUpdateMessage
            {
                Records = new[] { new GlobalVarRecord { RecordName = write.RecordName, RecordData = write.RecordData } }
            });
        }

        /// <summary>Asks the region for a backup of the given type; with _shutdown the region shuts down after it.</summary>
        public void StartBackup(bool _shutdown, StartBackupMessage.RequestedBackupType _type = StartBackupMessage.RequestedBackupType.Hourly)
        {
            messageSystem.SerializeAndSendMessage(StartBackupMessage.MessageName, new StartBackupMessage
            {
                BackupTag = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + ".chardb",
                BackupType = _type,
                ShutdownOnComplete = _shutdown,
            });
        }
    }
}
