/*
 * Protocol-buffer contracts (protobuf-net) for the messages a region server exchanges with cluster
 * control. They cover account properties, currency and item-fulfillment grants, client logout and
 * transfer between regions, the region's handshake and status, and relaying region-to-region
 * payloads. Each class pairs a MessageName string with fields tagged by ProtoMember numbers. The
 * numbers, not the field names, identify fields on the wire, so renaming a field keeps
 * compatibility, but renumbering or reusing a number breaks peers built against the old contract.
 */
using ProtoBuf;

namespace ShardsMessages.RegionToClusterControl
{
    [ProtoContract]
    public class AccountPropertyRequestMessage
    {
        /// <summary>
        /// MessageName is a const, so its value is copied into every assembly compiled against it;
        /// changing one string means rebuilding both ends.
        /// </summary>
        public const string MessageName = "ClusterControl.AccountPropertyRequestMessage";
        [ProtoMember(1)] public string userId;
        [ProtoMember(2)] public string propertyName;
    }

    [ProtoContract]
    public class AddCurrencyRequestMessage
    {
        public const string MessageName = "ClusterControl.AddCurrencyRequestMessage";
        [ProtoMember(1)] public string userId;
        [ProtoMember(2)] public string currencyType;
        /// <summary>
        /// Nothing in the contract limits the sign or range of amount; any such check belongs to
        /// the receiver.
        /// </summary>
        [ProtoMember(3)] public int amount;
        [ProtoMember(4)] public string transactionId;
    }

    [ProtoContract]
    public class AddItemFulfillmentRequestMessage
    {
        public const string MessageName = "ClusterControl.AddItemFulfillmentRequestMessage";
        [ProtoMember(1)] public string userId;
        [ProtoMember(2)] public string fulfillmentName;
        [ProtoMember(3)] public int amount;
        [ProtoMember(4)] public string transactionId;
    }

    [ProtoContract]
    public class ClientLogoutMessage
    {
        public const string MessageName = "ClusterControl.ClientLogoutMessage";
        /// <summary>
        /// Field casing differs across this file (UserId here, userId above). protobuf-net matches
        /// fields by tag number, so casing has no wire effect, but code that sets the field must
        /// use the exact name.
        /// </summary>
        [ProtoMember(1)] public string UserId;
    }

    [ProtoContract]
    public class ClientTransferRequestMessage
    {
        public const string MessageName = "ClusterControl.ClientTransferRequestMessage";
        [ProtoMember(1)] public string UserId;
        [ProtoMember(2)] public string RegionAddress;
        /// <summary>
        /// Vec3 comes from CoreUtil and must itself be serializable by protobuf-net for this member
        /// to encode.
        /// </summary>
        [ProtoMember(3)] public CoreUtil.ShardEngineMath.Vec3 DestinationLoc;
    }

    [ProtoContract]
    public class ClientTransferSuccessMessage
    {
        public const string MessageName = "ClusterControl.ClientTransferSuccessMessage";
        [ProtoMember(1)] public string UserId;
    }

    [ProtoContract]
    public class CompleteItemFulfillmentMessage
    {
        public const string MessageName = "ClusterControl.CompleteItemFulfillmentMessage";
        [ProtoMember(1)] public string userId;
        [ProtoMember(2)] public string transactionId;
    }

    [ProtoContract]
    public class GetItemFulfillmentsMessage
    {
        public const string MessageName = "ClusterControl.GetItemFulfillmentsMessage";
        [ProtoMember(1)] public string userId;
    }

    [ProtoContract]
    public class RegionClusterHandshakeMessage
    {
        public const string MessageName = "ClusterControl.RegionClusterHandshakeMessage";
        [ProtoMember(1)] public string UserId;
        [ProtoMember(2)] public string RegionAddress;
        [ProtoMember(3)] public string WorldName;
        [ProtoMember(4)] public string SubregionName;
        [ProtoMember(5)] public int MaxUsers;
        [ProtoMember(6)] public string ServerAddress;
        [ProtoMember(7)] public int Port;
    }

    [ProtoContract]
    public class RegionStatusUpdateMessage
    {
        public const string MessageName = "ClusterControl.RegionStatusUpdateMessage";
        [ProtoMember(1)] public int maxPlayers;
        [ProtoMember(2)] public int curPlayers;
        [ProtoMember(3)] public bool acceptingUsers;
    }

    [ProtoContract]
    public class SendRegionToRegionMessage
    {
        public const string MessageName = "ClusterControl.SendRegionToRegionMessage";
        /// <summary>
        /// TargetRegions is a repeated field, and an empty array writes no entries, so a receiver
        /// cannot tell an empty list from a missing one.
        /// </summary>
        [ProtoMember(1)] public string[] TargetRegions;
        [ProtoMember(2)] public string RegionMessageName;
        /// <summary>
        /// Message is declared as the base type so that either GlobalObjectMessage or
        /// RemoteObjectMessage can travel here; the base's ProtoInclude tags record which one was
        /// sent.
        /// </summary>
        [ProtoMember(3)] public ShardsMessages.RegionToRegion.RegionToRegionMessage Message;
    }

    [ProtoContract]
    public class SetAccountPropertyMessage
    {
        public const string MessageName = "ClusterControl.SetAccountPropertyMessage";
        [ProtoMember(1)] public string userId;
        [ProtoMember(2)] public string propertyName;
        [ProtoMember(3)] public string propertyValue;
    }
}
