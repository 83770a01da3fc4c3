/*
 * Protocol Buffers contracts for "Gameplay." named messages the game client sends to its region.
 * They cover chat, movement, facing and look direction, object interaction (pick up, drop, equip,
 * context menus, containers), answers to targets and windows the region opened, and in-game store
 * requests. Objects are named by ulong ids and positions by the engine's Vec3 and Vec2 types.
 * Every store request puts a UUID string at tag 1; the purchase and finalize steps add an
 * AuthToken or an OrderId. Several messages here answer a region-to-client request and carry back
 * the id, window id or target object that request set.
 */
using ProtoBuf;

namespace ShardsMessages.ClientToRegion
{
    /// <summary>
    /// Shares its class name with RegionToClient.ChatMessage, which has a different field layout.
    /// The namespace decides which one is meant.
    /// </summary>
    [ProtoContract]
    public class ChatMessage
    {
        public const string MessageName = "Gameplay.ChatMessage";
        [ProtoMember(1)] public string ChatString;
    }

    [ProtoContract]
    public class ClientTargetResponseMessage
    {
        public const string MessageName = "Gameplay.ClientTargetResponseMessage";
        /// <summary>
        /// Every response carries both ObjectId and Loc. On the region side,
        /// RequestClientTargetMessage.TargetType chooses between the object and location kinds of
        /// target.
        /// </summary>
        [ProtoMember(1)] public bool Success;
        [ProtoMember(2)] public bool IsPermanent;
        [ProtoMember(3)] public ulong ObjectId;
        [ProtoMember(4)] public CoreUtil.ShardEngineMath.Vec3 Loc;
    }

    [ProtoContract]
    public class CloseContainerMessage
    {
        public const string MessageName = "Gameplay.CloseContainerMessage";
        [ProtoMember(1)] public ulong ContainerId;
    }

    [ProtoContract]
    public class CustomContextMenuResponseMessage
    {
        public const string MessageName = "Gameplay.CustomContextMenuResponseMessage";
        /// <summary>
        /// These two fields mirror OpenCustomContextMenuMessage but at swapped tags: here
        /// ResponseObj is 1 and ResponseId is 2, and there ResponseId is 1 and ResponseObj is 2.
        /// </summary>
        [ProtoMember(1)] public ulong ResponseObj;
        [ProtoMember(2)] public string ResponseId;
        [ProtoMember(3)] public string SelectedOption;
    }

    /// <summary>
    /// A field id and its text value, both strings. It has no MessageName and appears only in
    /// DynamicWindowResponseMessage.TextFields.
    /// </summary>
    [ProtoContract]
    public class DynamicWindowField
    {
        [ProtoMember(1)] public string FieldId;
        [ProtoMember(2)] public string FieldValue;
    }

    [ProtoContract]
    public class DynamicWindowResponseMessage
    {
        public const string MessageName = "Gameplay.DynamicWindowResponseMessage";
        /// <summary>
        /// WindowId and TargetId share their names with the fields of OpenDynamicWindowMessage.
        /// That lets a response be matched to the window that was opened.
        /// </summary>
        [ProtoMember(1)] public string WindowId;
        [ProtoMember(2)] public DynamicWindowField[] TextFields;
        [ProtoMember(3)] public string ResultString;
        [ProtoMember(4)] public ulong TargetId;
    }

    [ProtoContract]
    public class GameLoadedMessage
    {
        /// <summary>
        /// Has no fields, so the message type alone is the signal.
        /// </summary>
        public const string MessageName = "Gameplay.GameLoadedMessage";
    }

    [ProtoContract]
    public class InGameStoreFinalizeGemPurchaseMessage
    {
        public const string MessageName = "Gameplay.InGameStoreFinalizeGemPurchaseMessage";
        /// <summary>
        /// The gem and subscription finalize messages have identical fields and tags. Only the
        /// class and MessageName tell them apart.
        /// </summary>
        [ProtoMember(1)] public string UUID;
        [ProtoMember(2)] public string OrderId;
        [ProtoMember(3)] public string AuthToken;
    }

    [ProtoContract]
    public class InGameStoreFinalizeSubscriptionPurchaseMessage
    {
        public const string MessageName = "Gameplay.InGameStoreFinalizeSubscriptionPurchaseMessage";
        [ProtoMember(1)] public string UUID;
        [ProtoMember(2)] public string OrderId;
        [ProtoMember(3)] public string AuthToken;
    }

    [ProtoContract]
    public class InGameStoreGetGemCostsMessage
    {
        public const string MessageName = "Gameplay.InGameStoreGetGemCostsMessage";
        [ProtoMember(1)] public string UUID;
    }

    [ProtoContract]
    public class InGameStoreGetItemsForSectionMessage
    {
        public const string MessageName = "Gameplay.InGameStoreGetItemsForSectionMessage";
        [ProtoMember(1)] public string UUID;
        [ProtoMember(2)] public string Section;
        [ProtoMember(3)] public bool StandaloneClient;
    }

    [ProtoContract]
    public class InGameStoreGetSectionsMessage
    {
        public const string MessageName = "Gameplay.InGameStoreGetSectionsMessage";
        [ProtoMember(1)] public string UUID;
    }

    [ProtoContract]
    public class InGameStoreGetSubscriptionCostsMessage
    {
        public const string MessageName = "Gameplay.InGameStoreGetSubscriptionCostsMessage";
        [ProtoMember(1)] public string UUID;
    }

    [ProtoContract]
    public class InGameStoreGetUserDataMessage
    {
        public const string MessageName = "Gameplay.InGameStoreGetUserDataMessage";
        [ProtoMember(1)] public string UUID;
    }

    [ProtoContract]
    public class InGameStorePurchaseGemsMessage
    {
        public const string MessageName = "Gameplay.InGameStorePurchaseGemsMessage";
        [ProtoMember(1)] public string UUID;
        /// <summary>
        /// Amount is a signed int, so the contract alone allows zero or negative counts.
        /// </summary>
        [ProtoMember(2)] public int Amount;
        [ProtoMember(3)] public string AuthToken;
    }

    [ProtoContract]
    public class InGameStorePurchaseItemMessage
    {
        public const string MessageName = "Gameplay.InGameStorePurchaseItemMessage";
        [ProtoMember(1)] public string UUID;
        [ProtoMember(2)] public string ItemId;
        /// <summary>
        /// CurrencyType is a plain int here, while AddCurrencyRequestMessage.currencyType in the
        /// login messages is a string.
        /// </summary>
        [ProtoMember(3)] public int CurrencyType;
    }

    [ProtoContract]
    public class InGameStorePurchaseSubscriptionMessage
    {
        public const string MessageName = "Gameplay.InGameStorePurchaseSubscriptionMessage";
        [ProtoMember(1)] public string UUID;
        [ProtoMember(2)] public int Amount;
        [ProtoMember(3)] public string AuthToken;
    }

    [ProtoContract]
    public class InGameStoreRedeemPromoKeyMessage
    {
        public const string MessageName = "Gameplay.InGameStoreRedeemPromoKeyMessage";
        [ProtoMember(1)] public string UUID;
        [ProtoMember(2)] public string Key;
    }

    [ProtoContract]
    public class ObjectAction
    {
        [ProtoMember(1)] public ulong ObjectId;
        [ProtoMember(2)] public string Action;
    }

    [ProtoContract]
    public class PlayerMoveMessage
    {
        public const string MessageName = "Gameplay.PlayerMoveMessage";
        [ProtoMember(1)] public CoreUtil.ShardEngineMath.Vec3 StartPos;
        /// <summary>
        /// Path points are Vec2 while StartPos is Vec3, so only the start carries a height.
        /// MobilePositionEntity on the client-bound side uses Vec3 for its path.
        /// </summary>
        [ProtoMember(2)] public CoreUtil.ShardEngineMath.Vec2[] Path;
        [ProtoMember(3)] public float Speed;
    }

    [ProtoContract]
    public class PlayerSetFacingMessage
    {
        public const string MessageName = "Gameplay.PlayerSetFacingMessage";
        [ProtoMember(1)] public CoreUtil.ShardEngineMath.Vec3 Position;
        [ProtoMember(2)] public float FacingAngle;
    }

    [ProtoContract]
    public class PlayerSetLookAtMessage
    {
        public const string MessageName = "Gameplay.PlayerSetLookAtMessage";
        [ProtoMember(1)] public float LookAtAngle;
    }

    [ProtoContract]
    public class RequestContextMenuMessage
    {
        public const string MessageName = "Gameplay.RequestContextMenuMessage";
        [ProtoMember(1)] public ulong ObjectId;
        [ProtoMember(2)] public bool IsPermanent;
    }

    [ProtoContract]
    public class RequestDropMessage
    {
        public const string MessageName = "Gameplay.RequestDropMessage";
        [ProtoMember(1)] public ulong ObjectId;
        [ProtoMember(2)] public CoreUtil.ShardEngineMath.Vec3 DropLocation;
        [ProtoMember(3)] public ulong DropObject;
        /// <summary>
        /// Vec3 is a struct (it is used as Vec3? elsewhere), so DropLocation always decodes to some
        /// value. LocationSpecified is the separate flag sent alongside it.
        /// </summary>
        [ProtoMember(4)] public bool LocationSpecified;
        [ProtoMember(5)] public bool WasDroppedInto;
    }

    [ProtoContract]
    public class RequestEquipMessage
    {
        public const string MessageName = "Gameplay.RequestEquipMessage";
        [ProtoMember(1)] public ulong ObjectId;
        [ProtoMember(2)] public ulong TargetObject;
    }

    [ProtoContract]
    public class RequestPickUpMessage
    {
        public const string MessageName = "Gameplay.RequestPickUpMessage";
        [ProtoMember(1)] public ulong ObjectId;
    }

    [ProtoContract]
    public class UpdateRangeOverrideMessage
    {
        public const string MessageName = "Gameplay.UpdateRangeOverrideMessage";
        [ProtoMember(1)] public CoreUtil.ShardEngineMath.Vec3 OverridePosition;
        /// <summary>
        /// As with drops, OverridePosition always holds a value, and ShouldOverride is carried as
        /// its own flag.
        /// </summary>
        [ProtoMember(2)] public bool ShouldOverride;
    }
}
