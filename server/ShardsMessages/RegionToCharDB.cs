/*
 * Protocol Buffers contracts for "CharDB." named messages a region sends to the character database
 * service. They cover the handshake, object id block requests, character list reads, character
 * reads and updates, global variable lock requests and writes, item storage saves, and backup
 * requests and completions. Character and item contents travel as opaque byte arrays with a
 * separate header array, so these classes do not fix the layout of those bytes. Global variable
 * messages pair a RecordName with a TransactionId, the same pair the lock grant in the other
 * direction carries.
 */
using ProtoBuf;

namespace ShardsMessages.RegionToCharDB
{
    [ProtoContract]
    public class BackupCompleteMessage
    {
        public const string MessageName = "CharDB.BackupCompleteMessage";
        /// <summary>
        /// BackupTag has the same name as StartBackupMessage.BackupTag in the reverse direction.
        /// </summary>
        [ProtoMember(1)] public string BackupTag;
        [ProtoMember(2)] public string RegionName;
    }

    [ProtoContract]
    public class BackupRequestMessage
    {
        /// <summary>
        /// Has no fields, so it encodes to an empty payload.
        /// </summary>
        public const string MessageName = "CharDB.BackupRequestMessage";
    }

    [ProtoContract]
    public class RequestCharactersForUserIDMessage
    {
        public const string MessageName = "CharDB.RequestCharactersForUserIDMessage";
        /// <summary>
        /// LuaRequestId has the same name and tag as in ResponseCharactersForUserID, which lets the
        /// reply carry back the request's id.
        /// </summary>
        [ProtoMember(1)] public string LuaRequestId;
        [ProtoMember(2)] public string UserId;
    }

    [ProtoContract]
    public class RegionHandshakeMessage
    {
        public const string MessageName = "CharDB.RegionHandshakeMessage";
        [ProtoMember(1)] public string RegionAddress;
    }

    [ProtoContract]
    public class RetrieveCharacterMessage
    {
        public const string MessageName = "CharDB.RetrieveCharacterMessage";
        [ProtoMember(1)] public string UserId;
        [ProtoMember(2)] public ulong CharacterId;
    }

    [ProtoContract]
    public class GlobalVarLockRequestMessage
    {
        public const string MessageName = "CharDB.GlobalVarLockRequestMessage";
        [ProtoMember(1)] public string RecordName;
        [ProtoMember(2)] public string TransactionId;
    }

    [ProtoContract]
    public class GlobalVarWriteMessage
    {
        public const string MessageName = "CharDB.GlobalVarWriteMessage";
        [ProtoMember(1)] public string RecordName;
        [ProtoMember(2)] public string TransactionId;
        [ProtoMember(3)] public bool Success;
        /// <summary>
        /// RecordData is an opaque byte array sent together with the Success flag.
        /// </summary>
        [ProtoMember(4)] public byte[] RecordData;
    }

    [ProtoContract]
    public class RequestObjectIdBlockMessage
    {
        public const string MessageName = "CharDB.RequestObjectIdBlockMessage";
        [ProtoMember(1)] public string RegionAddress;
    }

    [ProtoContract]
    public class SaveItemToStorageMessage
    {
        public const string MessageName = "CharDB.SaveItemToStorageMessage";
        /// <summary>
        /// The tag order differs from SaveItemToStorageResponseMessage: here RequestIdentifier is
        /// tag 1 and RequestObject is tag 2, while the response puts RequestObject at 1 and
        /// RequestIdentifier at 2.
        /// </summary>
        [ProtoMember(1)] public string RequestIdentifier;
        [ProtoMember(2)] public ulong RequestObject;
        [ProtoMember(3)] public ulong ObjectId;
        [ProtoMember(4)] public byte[] ObjectHeader;
        [ProtoMember(5)] public byte[] ObjectData;
        [ProtoMember(6)] public string StorageKey;
    }

    [ProtoContract]
    public class UpdateCharacterMessage
    {
        public const string MessageName = "CharDB.UpdateCharacterMessage";
        [ProtoMember(1)] public string UserId;
        [ProtoMember(2)] public ulong CharacterId;
        [ProtoMember(3)] public ulong PlayerObjectId;
        [ProtoMember(4)] public string CurrentRegionAddress;
        [ProtoMember(5)] public byte[] CharacterData;
        /// <summary>
        /// The body and header of a character are two separate byte arrays, matching the ObjectData
        /// and ObjectHeader split used for stored items.
        /// </summary>
        [ProtoMember(6)] public byte[] CharacterHeaderData;
        [ProtoMember(7)] public bool WorldSyncBackup;
    }
}
