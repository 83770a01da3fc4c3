/*
 * Protocol Buffers contracts for "Client." named messages a region sends to the game client.
 * Object state goes out as create, destroy and partial updates built from component entities.
 * Object events cover animations, effects, music and sounds. Other messages carry chat and system
 * text, containers, context menus, dynamic and HTML windows, camera control, target requests and
 * world state. Polymorphic parts use protobuf-net inheritance: ObjectEventData,
 * WindowElementFormat and ComponentEntity each list their subclasses with include tags from 10,
 * and the encoding records the concrete subclass so the client decodes the same type. Updates are
 * batched in arrays: one ObjectUpdateMessage holds many ObjectUpdateData, and each of those holds
 * many ComponentEntity parts. Window layouts nest, because SubwindowFormat and ScrollElementFormat
 * hold WindowElementFormat arrays of their own.
 */
using ProtoBuf;

namespace ShardsMessages.RegionToClient
{
    [ProtoContract]
    public class ChangeAttachedObjectMessage
    {
        public const string MessageName = "Client.ChangeAttachedObjectMessage";
        [ProtoMember(1)] public ulong TargetId;
    }

    /// <summary>
    /// Has no MessageName and appears only in IncomingChatMessage.ChatMessages. Type is a free
    /// string rather than an enum.
    /// </summary>
    [ProtoContract]
    public class ChatMessage
    {
        [ProtoMember(1)] public ulong SpeakerObjectId;
        [ProtoMember(2)] public string CharacterName;
        [ProtoMember(3)] public string Message;
        [ProtoMember(4)] public string Type;
    }

    [ProtoContract]
    public class CloseContainerMessage
    {
        /// <summary>
        /// Same field and tag as ClientToRegion.CloseContainerMessage, but it is a separate class
        /// with a "Client." name instead of "Gameplay.".
        /// </summary>
        public const string MessageName = "Client.CloseContainerMessage";
        [ProtoMember(1)] public ulong ContainerId;
    }

    [ProtoContract]
    public class CloseDynamicWindowMessage
    {
        public const string MessageName = "Client.CloseDynamicWindowMessage";
        [ProtoMember(1)] public string WindowId;
    }

    [ProtoContract]
    public class CloseHtmlWindowMessage
    {
        public const string MessageName = "Client.CloseHtmlWindowMessage";
        [ProtoMember(1)] public string WindowId;
    }

    [ProtoContract]
    public class ContextMenuItemsMessage
    {
        public const string MessageName = "Client.ContextMenuItemsMessage";
        [ProtoMember(1)] public ulong ObjectId;
        [ProtoMember(2)] public string[] MenuItems;
    }

    [ProtoContract]
    public class ExecuteJavascriptMessage
    {
        public const string MessageName = "Client.ExecuteJavascriptMessage";
        [ProtoMember(1)] public string WindowId;
        [ProtoMember(2)] public string Javascript;
    }

    /// <summary>
    /// Appears only as ObjectUpdateData.AttachedUser. IsLocal is a per-entry flag sent with the
    /// character name.
    /// </summary>
    [ProtoContract]
    public class GameUser
    {
        [ProtoMember(1)] public string CharName;
        [ProtoMember(2)] public bool IsLocal;
    }

    [ProtoContract]
    public class IncomingChatMessage
    {
        public const string MessageName = "Client.IncomingChatMessage";
        [ProtoMember(1)] public ChatMessage[] ChatMessages;
    }

    [ProtoContract]
    public class IncomingScriptClientMessage
    {
        public const string MessageName = "Client.IncomingScriptClientMessage";
        [ProtoMember(1)] public ScriptClientMessage[] ClientMessages;
    }

    [ProtoContract]
    public class ModBundleData
    {
        [ProtoMember(1)] public string ModBundleName;
        [ProtoMember(2)] public BundleType ModBundleType;
        [ProtoMember(3)] public string ModBundleLocation;

        /// <summary>
        /// Members are implicitly UI 0 and Media 1, and the number is what is encoded, so adding
        /// members at the end keeps existing values.
        /// </summary>
        public enum BundleType
        {
            UI,
            Media,
        }
    }

    [ProtoContract]
    public class ObjectActionResult
    {
        [ProtoMember(1)] public bool Success;
        [ProtoMember(2)] public string Message;
    }

    /// <summary>
    /// The base has no fields, so everything an event carries is in its subclass. A new event type
    /// needs an include tag above 15, and existing tags must keep their subclass or already sent
    /// events decode as the wrong type.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(10, typeof(ObjectEventAnimationData))]
    [ProtoInclude(11, typeof(ObjectEventEffectData))]
    [ProtoInclude(12, typeof(ObjectEventMusicData))]
    [ProtoInclude(13, typeof(ObjectEventSoundData))]
    [ProtoInclude(14, typeof(ObjectEventStopEffectData))]
    [ProtoInclude(15, typeof(ObjectEventStopSoundData))]
    public class ObjectEventData
    {
    }

    [ProtoContract]
    public class ObjectEventAnimationData : ObjectEventData
    {
        [ProtoMember(1)] public ulong ObjectId;
        [ProtoMember(2)] public string AnimationName;
    }

    [ProtoContract]
    public class ObjectEventEffectData : ObjectEventData
    {
        [ProtoMember(1)] public string EffectName;
        /// <summary>
        /// SourceLocation and TargetLoc are nullable, so protobuf-net writes them only when set. A
        /// receiver can therefore tell a missing location from a zero one.
        /// </summary>
        [ProtoMember(2)] public CoreUtil.ShardEngineMath.Vec3? SourceLocation;
        /// <summary>
        /// PermanentId is a uint, the same type as PermanentObjectStateUpdateData.PermanentId, and
        /// is kept apart from the ulong object ids at tags 4 and 5.
        /// </summary>
        [ProtoMember(3)] public uint PermanentId;
        [ProtoMember(4)] public ulong SourceObjectId;
        [ProtoMember(5)] public ulong TargetObjectId;
        [ProtoMember(6)] public float VelocityUnitsPerSecond;
        [ProtoMember(7)] public float DurationSecs;
        [ProtoMember(8)] public string EffectArgs;
        [ProtoMember(9)] public float DestroyDelaySecs;
        [ProtoMember(10)] public string FlightSound;
        [ProtoMember(11)] public CoreUtil.ShardEngineMath.Vec3? TargetLoc;
    }

    [ProtoContract]
    public class ObjectEventMessage
    {
        public const string MessageName = "Client.ObjectEventMessage";
        [ProtoMember(1)] public ObjectEventData[] ObjectEvents;
    }

    [ProtoContract]
    public class ObjectEventMusicData : ObjectEventData
    {
        [ProtoMember(1)] public string MusicName;
        [ProtoMember(2)] public float StartTime;
        [ProtoMember(3)] public float Volume;
    }

    [ProtoContract]
    public class ObjectEventSoundData : ObjectEventData
    {
        [ProtoMember(1)] public ulong ObjectId;
        [ProtoMember(2)] public string SoundName;
        /// <summary>
        /// An array of name/value pairs, each an ObjectEventSoundParameter with a float value. An
        /// empty array and null encode the same way.
        /// </summary>
        [ProtoMember(3)] public ObjectEventSoundParameter[] SoundParameter;
        [ProtoMember(4)] public bool PrependAudioId;
        [ProtoMember(5)] public float DurationSecs;
        [ProtoMember(6)] public bool IsUpdate;
    }

    [ProtoContract]
    public class ObjectEventSoundParameter
    {
        [ProtoMember(1)] public string ParameterName;
        [ProtoMember(2)] public float ParameterValue;
    }

    [ProtoContract]
    public class ObjectEventStopEffectData : ObjectEventData
    {
        [ProtoMember(1)] public string EffectName;
        [ProtoMember(2)] public float DestroyDelay;
        /// <summary>
        /// Nullable for the same reason as in ObjectEventEffectData: a missing source location
        /// stays distinct from a zero one.
        /// </summary>
        [ProtoMember(3)] public CoreUtil.ShardEngineMath.Vec3? SourceLocation;
        [ProtoMember(4)] public ulong SourceObjectId;
    }

    [ProtoContract]
    public class ObjectEventStopSoundData : ObjectEventData
    {
        [ProtoMember(1)] public ulong ObjectId;
        [ProtoMember(2)] public string SoundName;
        [ProtoMember(3)] public bool PrependAudioId;
        [ProtoMember(4)] public float FadeDelay;
    }

    [ProtoContract]
    public class ObjectUpdateData
    {
        [ProtoMember(1)] public ulong ObjectId;
        [ProtoMember(2)] public UpdateType ObjectUpdateType;
        [ProtoMember(3)] public GameUser AttachedUser;
        /// <summary>
        /// Each entry is one ComponentEntity subclass, so a single update can mix position, mobile,
        /// collision and property parts in any combination.
        /// </summary>
        [ProtoMember(4)] public ComponentEntity[] ComponentEntities;

        /// <summary>
        /// Members are implicitly Created 0, Destroyed 1 and PartialUpdate 2, encoded by number.
        /// Reordering them changes what existing values mean.
        /// </summary>
        public enum UpdateType
        {
            Created,
            Destroyed,
            PartialUpdate,
        }
    }

    [ProtoContract]
    public class ObjectUpdateMessage
    {
        public const string MessageName = "Client.ObjectUpdateMessage";
        [ProtoMember(1)] public ObjectUpdateData[] ObjectUpdates;
    }

    [ProtoContract]
    public class OpenContainerMessage
    {
        public const string MessageName = "Client.OpenContainerMessage";
        [ProtoMember(1)] public ulong ContainerId;
    }

    [ProtoContract]
    public class OpenCustomContextMenuMessage
    {
        public const string MessageName = "Client.OpenCustomContextMenuMessage";
        [ProtoMember(1)] public string ResponseId;
        [ProtoMember(2)] public ulong ResponseObj;
        [ProtoMember(3)] public string Title;
        [ProtoMember(4)] public string[] MenuItems;
    }

    [ProtoContract]
    public class OpenDynamicWindowMessage
    {
        public const string MessageName = "Client.OpenDynamicWindowMessage";
        [ProtoMember(1)] public ulong TargetId;
        [ProtoMember(2)] public string WindowId;
        [ProtoMember(3)] public DynamicWindowFormat WindowFormat;
    }

    [ProtoContract]
    public class OpenHtmlWindowMessage
    {
        public const string MessageName = "Client.OpenHtmlWindowMessage";
        [ProtoMember(1)] public string WindowId;
        /// <summary>
        /// ObjectId is a double here, unlike the ulong ids elsewhere, so callers convert when
        /// filling it.
        /// </summary>
        [ProtoMember(2)] public double ObjectId;
        [ProtoMember(3)] public string StartUrl;
        [ProtoMember(4)] public double Width;
        [ProtoMember(5)] public double Height;
        [ProtoMember(6)] public double StartX;
        [ProtoMember(7)] public double StartY;
        [ProtoMember(8)] public string WindowAnchor;
    }

    /// <summary>
    /// A struct, so each array element is a value rather than a reference. StateIndex is a byte and
    /// ranges from 0 to 255.
    /// </summary>
    [ProtoContract]
    public struct PermanentObjectStateUpdateData
    {
        [ProtoMember(1)] public uint PermanentId;
        [ProtoMember(2)] public byte StateIndex;
    }

    [ProtoContract]
    public class PermanentObjectStateUpdateMessage
    {
        public const string MessageName = "Client.PermanentObjectStateUpdateMessage";
        [ProtoMember(1)] public PermanentObjectStateUpdateData[] PermanentObjectStateUpdates;
    }

    [ProtoContract]
    public class RTSCameraSetPosition
    {
        public const string MessageName = "Client.RTSCameraSetPosition";
        [ProtoMember(1)] public CoreUtil.ShardEngineMath.Vec3 WorldPos;
        [ProtoMember(2)] public bool EnableIfNot;
    }

    [ProtoContract]
    public class RTSCameraToggleMessage
    {
        public const string MessageName = "Client.RTSCameraToggleMessage";
        [ProtoMember(1)] public bool Enable;
    }

    [ProtoContract]
    public class RequestClientTargetMessage
    {
        public const string MessageName = "Client.RequestClientTargetMessage";
        /// <summary>
        /// RequestType selects among AnyObject 0, DynObject 1 and Loc 2.
        /// ClientToRegion.ClientTargetResponseMessage carries both an object id and a location to
        /// answer any of these.
        /// </summary>
        [ProtoMember(1)] public TargetType RequestType;
        [ProtoMember(2)] public uint PreviewId;
        [ProtoMember(3)] public string PreviewCustomAssetBundle;
        [ProtoMember(4)] public CoreUtil.ShardEngineMath.Vec3 rot;
        [ProtoMember(5)] public CoreUtil.ShardEngineMath.Vec3 scale;

        public enum TargetType
        {
            AnyObject,
            DynObject,
            Loc,
        }
    }

    [ProtoContract]
    public class ScriptClientMessage
    {
        [ProtoMember(1)] public string ClientMessageName;
        /// <summary>
        /// MessageData is typed as the polymorphic ClientMessageData base, so any of its generic
        /// subclasses can be carried. ClientMessageData.CreateDynamic builds one from a plain
        /// value.
        /// </summary>
        [ProtoMember(2)] public ClientMessageData MessageData;
    }

    [ProtoContract]
    public class SystemMessage
    {
        public const string MessageName = "Client.SystemMessage";
        [ProtoMember(1)] public string Message;
        [ProtoMember(2)] public string Type;
    }

    [ProtoContract]
    public class TransferFailedMessage
    {
        /// <summary>
        /// Has no fields, as does TransferInitiatedMessage below. The message type alone carries
        /// the meaning.
        /// </summary>
        public const string MessageName = "Client.TransferFailedMessage";
    }

    [ProtoContract]
    public class TransferInitiatedMessage
    {
        public const string MessageName = "Client.TransferInitiatedMessage";
    }

    [ProtoContract]
    public class WorldStateMessage
    {
        public const string MessageName = "Client.WorldStateMessage";
        [ProtoMember(1)] public string WorldName;
        [ProtoMember(2)] public string SubregionName;
        [ProtoMember(3)] public ModBundleData[] ModBundleData;
        /// <summary>
        /// AccessLevel is sent as a string here, while the login and cluster messages carry access
        /// levels as the ServerShared.AccessLevel enum.
        /// </summary>
        [ProtoMember(4)] public string AccessLevel;
        [ProtoMember(5)] public string LoadingImage;
        [ProtoMember(6)] public string LoadingText;
    }

    [ProtoContract]
    public class DynamicWindowFormat
    {
        [ProtoMember(1)] public string Title;
        [ProtoMember(2)] public double Width;
        [ProtoMember(3)] public double Height;
        [ProtoMember(4)] public double StartX;
        [ProtoMember(5)] public double StartY;
        [ProtoMember(6)] public string WindowType;
        [ProtoMember(7)] public string WindowAnchor;
        [ProtoMember(8)] public int ForceDepth;
        [ProtoMember(9)] public string Visibility;
        [ProtoMember(10)] public double Scale;
        /// <summary>
        /// A polymorphic array, so each element is decoded as whichever WindowElementFormat
        /// subclass was sent.
        /// </summary>
        [ProtoMember(11)] public WindowElementFormat[] WindowElements;
    }

    /// <summary>
    /// Include tags 10 to 14 name the five element kinds. Because SubwindowFormat and
    /// ScrollElementFormat hold arrays of this base type, elements can nest to any depth a sender
    /// builds.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(10, typeof(UserActionFormat))]
    [ProtoInclude(11, typeof(HotbarActionFormat))]
    [ProtoInclude(12, typeof(ContainerSceneFormat))]
    [ProtoInclude(13, typeof(ScrollWindowFormat))]
    [ProtoInclude(14, typeof(SubwindowFormat))]
    public class WindowElementFormat
    {
    }

    [ProtoContract]
    public class UserActionFormat : WindowElementFormat
    {
        [ProtoMember(1)] public double X;
        [ProtoMember(2)] public double Y;
        [ProtoMember(3)] public double Width;
        [ProtoMember(4)] public double Height;
        [ProtoMember(5)] public string FrameType;
        [ProtoMember(6)] public string Id;
        [ProtoMember(7)] public string ActionType;
        [ProtoMember(8)] public string ClientArgs;
        [ProtoMember(9)] public string DisplayName;
        [ProtoMember(10)] public string Tooltip;
        [ProtoMember(11)] public string Icon;
        [ProtoMember(12)] public string IconText;
        [ProtoMember(13)] public uint IconObject;
        [ProtoMember(14)] public int IconCount;
        [ProtoMember(15)] public string IconObjectColor;
        [ProtoMember(16)] public int IconObjectHue;
        [ProtoMember(17)] public string IconCustomAssetBundle;
        [ProtoMember(18)] public bool Enabled;
        [ProtoMember(19)] public bool Locked;
        [ProtoMember(20)] public string Command;
        [ProtoMember(21)] public ulong TargetObj;
        /// <summary>
        /// Requirements is a list of stat name/value pairs, both strings, so comparing a value is
        /// left to whoever reads them.
        /// </summary>
        [ProtoMember(22)] public RequirementFormat[] Requirements;
    }

    [ProtoContract]
    public class HotbarActionFormat : WindowElementFormat
    {
        [ProtoMember(1)] public double X;
        [ProtoMember(2)] public double Y;
        [ProtoMember(3)] public uint HotbarSlot;
        [ProtoMember(4)] public string FrameType;
        [ProtoMember(5)] public double Width;
        [ProtoMember(6)] public double Height;
        [ProtoMember(7)] public bool Draggable;
    }

    [ProtoContract]
    public class ContainerSceneFormat : WindowElementFormat
    {
        [ProtoMember(1)] public double X;
        [ProtoMember(2)] public double Y;
        [ProtoMember(3)] public double Width;
        [ProtoMember(4)] public double Height;
        [ProtoMember(5)] public ulong TargetObject;
    }

    [ProtoContract]
    public class ScrollWindowFormat : WindowElementFormat
    {
        /// <summary>
        /// ScrollWindowFormat puts Height, Width, X and Y at tags 1 to 4, while UserActionFormat
        /// and ContainerSceneFormat use X, Y, Width and Height. Tag numbers are therefore not
        /// shared across element kinds.
        /// </summary>
        [ProtoMember(1)] public double Height;
        [ProtoMember(2)] public double Width;
        [ProtoMember(3)] public double X;
        [ProtoMember(4)] public double Y;
        [ProtoMember(5)] public double ElementHeight;
        [ProtoMember(6)] public ScrollElementFormat[] ScrollElements;
    }

    [ProtoContract]
    public class SubwindowFormat : WindowElementFormat
    {
        [ProtoMember(1)] public double X;
        [ProtoMember(2)] public double Y;
        [ProtoMember(3)] public WindowElementFormat[] Elements;
    }

    /// <summary>
    /// Not a WindowElementFormat itself. Each scroll element is its own array of window elements,
    /// laid out inside ScrollWindowFormat.ScrollElements.
    /// </summary>
    [ProtoContract]
    public class ScrollElementFormat
    {
        [ProtoMember(1)] public WindowElementFormat[] Elements;
    }

    [ProtoContract]
    public class RequirementFormat
    {
        [ProtoMember(1)] public string StatName;
        [ProtoMember(2)] public string StatValue;
    }

    /// <summary>
    /// Include tags 10 to 16 name the seven component kinds. The base has no fields, so a new
    /// component needs a new tag above 16.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(10, typeof(BaseEntity))]
    [ProtoInclude(11, typeof(CollisionEntity))]
    [ProtoInclude(12, typeof(MobileEntity))]
    [ProtoInclude(13, typeof(MobilePositionEntity))]
    [ProtoInclude(14, typeof(PlayerLookAtEntity))]
    [ProtoInclude(15, typeof(WorldPositionEntity))]
    [ProtoInclude(16, typeof(SharedPropertiesEntity))]
    public class ComponentEntity
    {
    }

    [ProtoContract]
    public class BaseEntity : ComponentEntity
    {
        [ProtoMember(1)] public uint ClientId;
        [ProtoMember(2)] public string CustomAssetBundle;
        [ProtoMember(3)] public uint Hue;
        [ProtoMember(4)] public uint Color;
        [ProtoMember(5)] public string Name;
        [ProtoMember(6)] public bool IsCloaked;
        [ProtoMember(7)] public CoreUtil.ShardEngineMath.Vec3 Scale;
    }

    [ProtoContract]
    public class CollisionEntity : ComponentEntity
    {
        [ProtoMember(1)] public CoreUtil.ShardEngineMath.Rect3[] CollisionBounds;
    }

    [ProtoContract]
    public class MobileEntity : ComponentEntity
    {
        [ProtoMember(1)] public float MoveSpeedFeetPerSecond;
        [ProtoMember(2)] public float MaxMoveSpeedModifier;
        [ProtoMember(3)] public string MobileType;
        [ProtoMember(4)] public bool BlockClientMovement;
    }

    [ProtoContract]
    public class MobilePositionEntity : ComponentEntity
    {
        [ProtoMember(1)] public CoreUtil.ShardShared.MobileMovementType MovementType;
        [ProtoMember(2)] public CoreUtil.ShardShared.MobileFrozenState FrozenState;
        [ProtoMember(3)] public CoreUtil.ShardEngineMath.Vec3 StartPos;
        /// <summary>
        /// The path here is Vec3 while PlayerMoveMessage sends Vec2 points, and Rotation is a
        /// single float rather than the Vec3 rotation of WorldPositionEntity.
        /// </summary>
        [ProtoMember(4)] public CoreUtil.ShardEngineMath.Vec3[] Path;
        [ProtoMember(5)] public float Rotation;
        [ProtoMember(6)] public float MoveSpeedModifier;
        [ProtoMember(7)] public bool ForcePlayer;
        [ProtoMember(8)] public bool WasBlocked;
    }

    [ProtoContract]
    public class PlayerLookAtEntity : ComponentEntity
    {
        [ProtoMember(1)] public float LookAt;
    }

    [ProtoContract]
    public class WorldPositionEntity : ComponentEntity
    {
        [ProtoMember(1)] public CoreUtil.ShardEngineMath.Vec3 WorldPos;
        [ProtoMember(2)] public CoreUtil.ShardEngineMath.Vec3 Rotation;
        /// <summary>
        /// ContainerId and IsEquipped travel alongside WorldPos, so a position update also states
        /// the object's container and equipped flag.
        /// </summary>
        [ProtoMember(3)] public ulong ContainerId;
        [ProtoMember(4)] public bool IsEquipped;
    }

    [ProtoContract]
    public class SharedPropertiesEntity : ComponentEntity
    {
        /// <summary>
        /// The only component whose payload is a script table rather than fixed fields. Its
        /// encoding follows the contract of Gameplay.PublicLua.LuaTableProxy.
        /// </summary>
        [ProtoMember(1)] public Gameplay.PublicLua.LuaTableProxy Properties;
    }
}
