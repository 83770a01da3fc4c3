/*
 * Contracts for the shared character database: global variable records, cached character headers,
 * and the list, create, delete and rename messages built around them. CachedCharHeader serves both
 * as a batch of updates and as a user's character list, so changing its fields affects both
 * messages.
 */
using ProtoBuf;

namespace ShardsMessages.SharedCharDBMessages
{
    [ProtoContract]
    public class GlobalVarRecord
    {
        [ProtoMember(1)] public string RecordName;
        /// <summary>
        /// RecordData is opaque bytes to this contract; its layout is decided by whoever writes the
        /// record.
        /// </summary>
        [ProtoMember(2)] public byte[] RecordData;
    }

    [ProtoContract]
    public class CachedCharHeader
    {
        /// <summary>
        /// CharacterId is a ulong, the same type the create, delete and rename messages use to name
        /// a character.
        /// </summary>
        [ProtoMember(1)] public ulong CharacterId;
        [ProtoMember(2)] public string CharacterName;
        [ProtoMember(3)] public bool IsImmortal;
        [ProtoMember(4)] public string UserId;
    }

    [ProtoContract]
    public class CachedCharHeaderUpdateMessage
    {
        public const string MessageName = "SharedCharDB.CachedCharHeaderUpdateMessage";
        [ProtoMember(1)] public CachedCharHeader[] HeaderUpdates;
    }

    [ProtoContract]
    public class CharListMessage
    {
        public const string MessageName = "SharedCharDB.CharListMessage";
        [ProtoMember(1)] public string UserId;
        [ProtoMember(2)] public CachedCharHeader[] Headers;
    }

    [ProtoContract]
    public class CreateCharacterResponseMessage
    {
        public const string MessageName = "SharedCharDB.CreateCharacterResponseMessage";
        [ProtoMember(1)] public string UserId;
        [ProtoMember(2)] public ulong CharacterId;
    }

    [ProtoContract]
    public class DeleteCharacterMessage
    {
        public const string MessageName = "SharedCharDB.DeleteCharacterMessage";
        [ProtoMember(1)] public string UserId;
        [ProtoMember(2)] public ulong CharacterId;
    }

    [ProtoContract]
    public class DeleteCharacterResponseMessage
    {
        public const string MessageName = "SharedCharDB.DeleteCharacterResponseMessage";
        [ProtoMember(1)] public string UserId;
        /// <summary>
        /// protobuf-net does not write a false bool by default, and a missing field reads as false,
        /// so a message without Success reads as a failed delete.
        /// </summary>
        [ProtoMember(2)] public bool Success;
    }

    [ProtoContract]
    public class UpdateCharacterNameMessage
    {
        public const string MessageName = "SharedCharDB.UpdateCharacterNameMessage";
        [ProtoMember(1)] public string Name;
        [ProtoMember(2)] public ulong CharacterId;
    }
}
