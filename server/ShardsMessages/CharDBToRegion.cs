/*
 * Protocol Buffers contracts for "Gameplay." named messages that carry data from the character
 * database service to a region. They cover object id blocks, global variable lock grants and
 * record updates, character lists, character data, item storage replies and backup orders. Ids
 * travel as ulong. Character and stored item contents are opaque byte arrays, so these classes fix
 * only the envelope and never the layout of those bytes. Replies repeat a request id, key or
 * identifier string so the receiver can match them to requests that carried the same values.
 */
using ProtoBuf;

namespace ShardsMessages.CharDBToRegion
{
    [ProtoContract]
    public class AssignObjectIdsMessage
    {
        public const string MessageName = "Gameplay.AssignObjectIdsMessage";
        /// <summary>
        /// The region's RequestObjectIdBlockMessage carries only its address. Both the start and
        /// the size of the block therefore come from this reply.
        /// </summary>
        [ProtoMember(1)] public ulong StartObjectId;
        [ProtoMember(2)] public ulong BlockSize;
    }

    [ProtoContract]
    public class GlobalVarLockGrantedMessage
    {
        public const string MessageName = "Gameplay.GlobalVarLockGrantedMessage";
        /// <summary>
        /// RecordName and TransactionId have the same tags as in GlobalVarLockRequestMessage and
        /// GlobalVarWriteMessage, so one pair of values identifies a lock across all three
        /// messages.
        /// </summary>
        [ProtoMember(1)] public string RecordName;
        [ProtoMember(2)] public string TransactionId;
    }

    [ProtoContract]
    public class GlobalVarUpdateMessage
    {
        public const string MessageName = "Gameplay.GlobalVarUpdateMessage";
        [ProtoMember(1)] public ShardsMessages.SharedCharDBMessages.GlobalVarRecord[] Records;
    }

    [ProtoContract]
    public class ResponseCharactersForUserID
    {
        public const string MessageName = "Gameplay.ResponseCharactersForUserID";
        [ProtoMember(1)] public string LuaRequestId;
        /// <summary>
        /// CharacterIds and CharacterNames are separate repeated fields, and the contract does not
        /// tie their lengths together. A reader pairing them by index should check both lengths.
        /// </summary>
        [ProtoMember(2)] public ulong[] CharacterIds;
        [ProtoMember(3)] public string[] CharacterNames;
    }

    [ProtoContract]
    public class RetrieveCharacterResponseMessage
    {
        public const string MessageName = "Gameplay.RetrieveCharacterResponseMessage";
        [ProtoMember(1)] public string UserId;
        [ProtoMember(2)] public int UsedCharacterSlots;
        [ProtoMember(3)] public byte[] CharacterData;
    }

    [ProtoContract]
    public class RetrieveItemFromStorageResponseMessage
    {
        public const string MessageName = "Gameplay.RetrieveItemFromStorageResponseMessage";
        [ProtoMember(1)] public string StorageKey;
        [ProtoMember(2)] public ulong ObjectId;
        [ProtoMember(3)] public byte[] ObjectHeader;
        [ProtoMember(4)] public byte[] ObjectData;
        /// <summary>
        /// RequestObject and RequestIdentifier share their names with fields of
        /// SaveItemToStorageMessage, which lets a reply be paired with the request that held the
        /// same values.
        /// </summary>
        [ProtoMember(5)] public ulong RequestObject;
        [ProtoMember(6)] public string RequestIdentifier;
        [ProtoMember(7)] public ulong DestinationContainer;
        [ProtoMember(8)] public CoreUtil.ShardEngineMath.Vec3 DestinationLocation;
    }

    [ProtoContract]
    public class SaveItemToStorageResponseMessage
    {
        public const string MessageName = "Gameplay.SaveItemToStorageResponseMessage";
        [ProtoMember(1)] public ulong RequestObject;
        [ProtoMember(2)] public string RequestIdentifier;
        [ProtoMember(3)] public bool Success;
    }

    [ProtoContract]
    public class StartBackupMessage
    {
        public const string MessageName = "Gameplay.StartBackupMessage";
        [ProtoMember(1)] public string BackupTag;
        [ProtoMember(2)] public bool ShutdownOnComplete;
        [ProtoMember(3)] public bool ShouldRestart;
        [ProtoMember(4)] public RequestedBackupType BackupType;

        /// <summary>
        /// Members are implicitly Incremental 0, Hourly 1 and Daily 2, and the number is what is
        /// encoded. Inserting or reordering members changes the meaning of numbers already sent.
        /// </summary>
        public enum RequestedBackupType
        {
            Incremental,
            Hourly,
            Daily,
        }
    }
}
