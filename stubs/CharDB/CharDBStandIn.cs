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
    }

    public class CharDBStandIn : MessageModule
    {
        public const ulong c_BlockSize = 100000;
        private readonly string stateFile;
        private readonly CharDBState state;

        public CharDBStandIn(MessageSystem _messageSystem, string _stateFile)
            : base(_messageSystem, "chardb", new List<string> { "CharDB", "SharedCharDB", "SharedClient" })
        {
            stateFile = _stateFile;
            state = new CharDBState();
            if (File.Exists(_stateFile))
                using (FileStream file = File.OpenRead(_stateFile))
                    state = Serializer.Deserialize<CharDBState>(file);
            _messageSystem.RegisterModule(this);
            RegisterHandler(RegionHandshakeMessage.MessageName, m => Log("region " + Read<RegionHandshakeMessage>(m).RegionAddress + " connected"));
            RegisterHandler(RequestObjectIdBlockMessage.MessageName, HandleRequestObjectIdBlock);
            RegisterHandler(CharListMessage.MessageName, HandleCharList);
            RegisterHandler(CreateCharacterMessage.MessageName, HandleCreateCharacter);
            RegisterHandler(RetrieveCharacterMessage.MessageName, HandleRetrieveCharacter);
            RegisterHandler(UpdateCharacterMessage.MessageName, HandleUpdateCharacter);
            RegisterHandler(BackupCompleteMessage.MessageName, m => Log("backup " + Read<BackupCompleteMessage>(m).BackupTag + " complete"));
            RegisterHandler(GlobalVarLockRequestMessage.MessageName, HandleGlobalVarLockRequest);
            RegisterHandler(GlobalVarWriteMessage.MessageName, HandleGlobalVarWrite);
        }

        private static void Log(string _text) { Console.WriteLine("[chardb] " + _text); }

        private T Read<T>(IncomingMessage _message) { return messageSystem.DeserializeData<T>(_message.Message.Data); }

        private void Save()
        {
            using (FileStream file = File.Create(stateFile))
                Serializer.Serialize(file, state);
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

        private void HandleGlobalVarLockRequest(IncomingMessage _message)
        {
            GlobalVarLockRequestMessage request = Read<GlobalVarLockRequestMessage>(_message);
            messageSystem.SerializeAndSendMessage(GlobalVarLockGrantedMessage.MessageName, new GlobalVarLockGrantedMessage { RecordName = request.RecordName, TransactionId = request.TransactionId });
        }

        private void HandleGlobalVarWrite(IncomingMessage _message)
        {
            GlobalVarWriteMessage write = Read<GlobalVarWriteMessage>(_message);
            if (!write.Success)
                return;
            state.GlobalVars[write.RecordName] = write.RecordData;
            Save();
            messageSystem.SerializeAndSendMessage(GlobalVarUpdateMessage.MessageName, new GlobalVarUpdateMessage
            {
                Records = new[] { new GlobalVarRecord { RecordName = write.RecordName, RecordData = write.RecordData } }
            });
        }

        /// <summary>Asks the region for a backup; with _shutdown the region shuts down after it.</summary>
        public void StartBackup(bool _shutdown)
        {
            messageSystem.SerializeAndSendMessage(StartBackupMessage.MessageName, new StartBackupMessage
            {
                BackupTag = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + ".chardb",
                BackupType = StartBackupMessage.RequestedBackupType.Hourly,
                ShutdownOnComplete = _shutdown,
            });
        }
    }
}
