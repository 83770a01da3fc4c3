/*
 * Protocol Buffers contracts, via protobuf-net, for the messages named with the "LoginShared."
 * prefix. They cover account property reads and writes, currency and item fulfillment grants with
 * their results, client account details, and server status and shutdown notices. Each message
 * class has a MessageName string constant plus fields whose ProtoMember numbers are their tags in
 * the encoding. The constant has no tag, so it is never part of the serialized payload. Requests
 * name a user, and the result messages repeat a TransactionId or UserId so that a reply can be
 * tied to the request that carried the same value. Tags, not field names, fix the layout: renaming
 * a field leaves the encoding unchanged, but renumbering one stops older encoded data from
 * decoding into the same fields.
 */
using ProtoBuf;

namespace ShardsInternalMessages.SharedLoginMessages
{
    /// <summary>
    /// One account property as a name/value pair of strings. It is the element type of
    /// ClientDetailsMessage.PropEntries and of ClientTransferMessage.PropEntries in the cluster
    /// control messages.
    /// </summary>
    [ProtoContract]
    public class AccountPropEntry
    {
        [ProtoMember(1)] public string Name;
        [ProtoMember(2)] public string Value;
    }

    [ProtoContract]
    public class AccountPropertyRequestMessage
    {
        public const string MessageName = "LoginShared.AccountPropertyRequestMessage";
        /// <summary>
        /// These lower-case names differ in casing from the response's fields. That has no effect
        /// on the encoding, because only tag numbers are written.
        /// </summary>
        [ProtoMember(1)] public string userId;
        [ProtoMember(2)] public string propertyName;
    }

    [ProtoContract]
    public class AccountPropertyResponseMessage
    {
        public const string MessageName = "LoginShared.AccountPropertyResponseMessage";
        [ProtoMember(1)] public string UserId;
        [ProtoMember(2)] public string Name;
        [ProtoMember(3)] public string Value;
    }

    [ProtoContract]
    public class AccountPropertyUpdateMessage
    {
        public const string MessageName = "LoginShared.AccountPropertyUpdateMessage";
        [ProtoMember(1)] public string UserId;
        /// <summary>
        /// Value is tag 2 and Name is tag 3 here, the reverse of AccountPropertyResponseMessage.
        /// The two types therefore cannot decode each other's bytes, even though they hold the same
        /// three fields.
        /// </summary>
        [ProtoMember(2)] public string Value;
        [ProtoMember(3)] public string Name;
    }

    [ProtoContract]
    public class AddCurrencyRequestMessage
    {
        public const string MessageName = "LoginShared.AddCurrencyRequestMessage";
        [ProtoMember(1)] public string userId;
        [ProtoMember(2)] public string currencyType;
        /// <summary>
        /// amount is a signed int, so the contract by itself admits zero and negative amounts.
        /// </summary>
        [ProtoMember(3)] public int amount;
        /// <summary>
        /// AddCurrencyResultMessage has no user id, so its TransactionId is the only field that can
        /// tie a result to a request that sent the same transactionId.
        /// </summary>
        [ProtoMember(4)] public string transactionId;
    }

    [ProtoContract]
    public class AddCurrencyResultMessage
    {
        public const string MessageName = "LoginShared.AddCurrencyResultMessage";
        [ProtoMember(1)] public string TransactionId;
        [ProtoMember(2)] public bool Success;
        [ProtoMember(3)] public string ErrorMessage;
    }

    /// <summary>
    /// Same tag layout as AddCurrencyRequestMessage (user 1, name 2, amount 3, transaction 4), with
    /// a fulfillment name where the currency type would be.
    /// </summary>
    [ProtoContract]
    public class AddItemFulfillmentRequestMessage
    {
        public const string MessageName = "LoginShared.AddItemFulfillmentRequestMessage";
        [ProtoMember(1)] public string userId;
        [ProtoMember(2)] public string fulfillmentName;
        [ProtoMember(3)] public int amount;
        [ProtoMember(4)] public string transactionId;
    }

    [ProtoContract]
    public class AddItemFulfillmentResultMessage
    {
        public const string MessageName = "LoginShared.AddItemFulfillmentResultMessage";
        [ProtoMember(1)] public string TransactionId;
        [ProtoMember(2)] public bool Success;
        [ProtoMember(3)] public string ErrorMessage;
    }

    [ProtoContract]
    public class ClientDetailsMessage
    {
        public const string MessageName = "LoginShared.ClientDetailsMessage";
        [ProtoMember(1)] public string UserId;
        [ProtoMember(2)] public string UserName;
        /// <summary>
        /// The ServerShared enum is encoded as its numeric value, so both ends must agree on that
        /// enum's member order.
        /// </summary>
        [ProtoMember(3)] public ServerShared.AccessLevel GlobalAccessLevel;
        /// <summary>
        /// A repeated field. An empty array writes nothing to the encoding, so after a round trip a
        /// receiver can see null where the sender had an empty array.
        /// </summary>
        [ProtoMember(4)] public AccountPropEntry[] PropEntries;
    }

    [ProtoContract]
    public class CompleteItemFulfillmentMessage
    {
        /// <summary>
        /// Identifies the fulfillment by user and transaction id only.
        /// CompleteItemFulfillmentResponseMessage repeats both and adds Success.
        /// </summary>
        public const string MessageName = "LoginShared.CompleteItemFulfillmentMessage";
        [ProtoMember(1)] public string userId;
        [ProtoMember(2)] public string transactionId;
    }

    [ProtoContract]
    public class CompleteItemFulfillmentResponseMessage
    {
        public const string MessageName = "LoginShared.CompleteItemFulfillmentResponseMessage";
        [ProtoMember(1)] public string UserId;
        [ProtoMember(2)] public string TransactionId;
        [ProtoMember(3)] public bool Success;
    }

    [ProtoContract]
    public class GetItemFulfillmentsMessage
    {
        /// <summary>
        /// Carries only the user id. The list type in this file is UserItemFulfillmentsMessage,
        /// which pairs a user id with ItemFulfillment entries.
        /// </summary>
        public const string MessageName = "LoginShared.GetItemFulfillmentsMessage";
        [ProtoMember(1)] public string userId;
    }

    /// <summary>
    /// Has no MessageName and appears only inside UserItemFulfillmentsMessage. Its TransactionId
    /// shares its name with the transactionId of CompleteItemFulfillmentMessage.
    /// </summary>
    [ProtoContract]
    public class ItemFulfillment
    {
        [ProtoMember(1)] public string ItemId;
        [ProtoMember(2)] public string TransactionId;
    }

    [ProtoContract]
    public class ServerShutdownMessage
    {
        /// <summary>
        /// Has no fields, so it encodes to an empty payload and the message type alone carries the
        /// meaning.
        /// </summary>
        public const string MessageName = "LoginShared.ServerShutdownMessage";
    }

    [ProtoContract]
    public class ServerStatusUpdateMessage
    {
        public const string MessageName = "LoginShared.ServerStatusUpdateMessage";
        [ProtoMember(1)] public int curPlayers;
        [ProtoMember(2)] public int availableSlots;
        [ProtoMember(3)] public string curMaps;
        /// <summary>
        /// acceptingUsers is a bool here, while RegionStatus.AcceptingUsers in the cluster control
        /// messages is a string.
        /// </summary>
        [ProtoMember(4)] public bool acceptingUsers;
    }

    [ProtoContract]
    public class SetAccountPropertyMessage
    {
        /// <summary>
        /// Holds the same three values as AccountPropertyUpdateMessage, but with the property name
        /// at tag 2 and the value at tag 3.
        /// </summary>
        public const string MessageName = "LoginShared.SetAccountPropertyMessage";
        [ProtoMember(1)] public string userId;
        [ProtoMember(2)] public string propertyName;
        [ProtoMember(3)] public string propertyValue;
    }

    [ProtoContract]
    public class UserItemFulfillmentsMessage
    {
        public const string MessageName = "LoginShared.UserItemFulfillmentsMessage";
        [ProtoMember(1)] public string UserId;
        [ProtoMember(2)] public ItemFulfillment[] ItemFulfillments;
    }
}
