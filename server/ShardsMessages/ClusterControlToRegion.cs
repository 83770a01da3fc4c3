/*
 * Protocol Buffers contracts for "Gameplay." named messages the cluster control service sends to a
 * region. They cover ban list details, client transfers, region status lists and updates, logouts,
 * handshake replies, server commands and transfer replies. A transfer carries a TransferData, a
 * base class whose four subclasses each describe one way to place the character: create from a
 * template, use the stored position, go to a location, or go to a named destination. protobuf-net
 * records which subclass was sent through include tags 10 to 13, so the receiver gets back the
 * same concrete type.
 */
using ProtoBuf;

namespace ShardsMessages.ClusterControlToRegion
{
    [ProtoContract]
    public class BanListDetailsMessage
    {
        public const string MessageName = "Gameplay.BanListDetailsMessage";
        /// <summary>
        /// BanLengths, UserIds and IPs are separate arrays with no length link in the contract.
        /// LuaRequestID sits between them at tag 2.
        /// </summary>
        [ProtoMember(1)] public long[] BanLengths;
        [ProtoMember(2)] public string LuaRequestID;
        [ProtoMember(3)] public string[] UserIds;
        [ProtoMember(4)] public string[] IPs;
    }

    [ProtoContract]
    public class ClientTransferMessage
    {
        public const string MessageName = "Gameplay.ClientTransferMessage";
        [ProtoMember(1)] public TransferData TransferData;
        [ProtoMember(2)] public string UserId;
        [ProtoMember(3)] public string UserName;
        [ProtoMember(4)] public ServerShared.AccessLevel GlobalAccessLevel;
        /// <summary>
        /// Tags 2 to 5 repeat the UserId, UserName, GlobalAccessLevel and PropEntries of
        /// ClientDetailsMessage, each shifted up by one because TransferData takes tag 1.
        /// </summary>
        [ProtoMember(5)] public ShardsInternalMessages.SharedLoginMessages.AccountPropEntry[] PropEntries;
    }

    [ProtoContract]
    public class RegionStatus
    {
        [ProtoMember(1)] public string RegionAddress;
        [ProtoMember(2)] public string WorldName;
        [ProtoMember(3)] public string SubregionName;
        [ProtoMember(4)] public int CurPlayers;
        [ProtoMember(5)] public int MaxPlayers;
        /// <summary>
        /// AcceptingUsers is a string here, while ServerStatusUpdateMessage.acceptingUsers is a
        /// bool.
        /// </summary>
        [ProtoMember(6)] public string AcceptingUsers;
        [ProtoMember(7)] public bool IsActive;
    }

    [ProtoContract]
    public class ClusterRegionStatusUpdateMessage
    {
        public const string MessageName = "Gameplay.ClusterRegionStatusUpdateMessage";
        [ProtoMember(1)] public RegionStatus RegionStatusUpdate;
        [ProtoMember(2)] public bool Removed;
    }

    [ProtoContract]
    public class LogoutUserMessage
    {
        public const string MessageName = "Gameplay.LogoutUserMessage";
        [ProtoMember(1)] public string UserId;
        [ProtoMember(2)] public string Reason;
    }

    [ProtoContract]
    public class RegionClusterHandshakeResponseMessage
    {
        public const string MessageName = "Gameplay.RegionClusterHandshakeResponseMessage";
        [ProtoMember(1)] public bool Success;
        [ProtoMember(2)] public string Reason;
        [ProtoMember(3)] public ulong CharDBTimeStamp;
        /// <summary>
        /// A repeated field of RegionStatus. An empty list and null both encode to nothing, so a
        /// receiver can see null.
        /// </summary>
        [ProtoMember(4)] public RegionStatus[] RegionStatusUpdates;
        [ProtoMember(5)] public System.DateTime ServerStartTime;
    }

    [ProtoContract]
    public class ServerCommandMessage
    {
        public const string MessageName = "Gameplay.ServerCommandMessage";
        [ProtoMember(1)] public string CommandString;
    }

    [ProtoContract]
    [ProtoInclude(10, typeof(TransferCreateData))]
    [ProtoInclude(11, typeof(TransferStoredPositionData))]
    [ProtoInclude(12, typeof(TransferDestinationLocData))]
    [ProtoInclude(13, typeof(TransferDestinationNameData))]
    public class TransferData
    {
        /// <summary>
        /// Base members use tags 1 to 4 and subclasses use include tags 10 to 13. A new base member
        /// needs a tag outside both ranges.
        /// </summary>
        [ProtoMember(1)] public ulong CharacterId;
        [ProtoMember(2)] public string CharacterName;
        [ProtoMember(3)] public ServerShared.AccessLevel CharacterAccessLevel;
        [ProtoMember(4)] public bool IsConnect;
    }

    [ProtoContract]
    public class TransferCreateData : TransferData
    {
        /// <summary>
        /// Each subclass's tag 1 lives in its own nested message under its include tag, so it does
        /// not collide with CharacterId at tag 1 on the base.
        /// </summary>
        [ProtoMember(1)] public string TemplateName;
    }

    /// <summary>
    /// Has no fields. Its type alone, encoded through include tag 11, selects the stored-position
    /// case.
    /// </summary>
    [ProtoContract]
    public class TransferStoredPositionData : TransferData
    {
    }

    [ProtoContract]
    public class TransferDestinationLocData : TransferData
    {
        [ProtoMember(1)] public CoreUtil.ShardEngineMath.Vec3 DestinationLoc;
    }

    [ProtoContract]
    public class TransferDestinationNameData : TransferData
    {
        [ProtoMember(1)] public string DestinationName;
    }

    [ProtoContract]
    public class TransferRequestResponseMessage
    {
        public const string MessageName = "Gameplay.TransferRequestResponseMessage";
        [ProtoMember(1)] public string UserId;
        [ProtoMember(2)] public bool Success;
        [ProtoMember(3)] public string ServerAddress;
        [ProtoMember(4)] public string Reason;
        [ProtoMember(5)] public string RegionAddress;
    }
}
