/*
 * Plain data classes derived from SubmoduleMessage that carry user-related traffic between
 * submodules: player movement paths and module attach or detach requests, then payloads for mobile
 * movement, speech, sounds, music, effects, client targeting, windows, ownership, logout and item
 * fulfillment. Senders fill public fields and receivers read them. ComponentUpdateResponse.Success
 * is the only member that computes anything. Fields left unset keep language defaults: null for
 * references, zero for numbers and false for flags.
 */
#region

using System;
using System.Collections.Generic;
using CoreUtil;
using ShardEngineMath = CoreUtil.ShardEngineMath;
using ShardsXML;

#endregion

namespace Gameplay
{
    #region OPERATION REQUESTS

    /// <summary>
    /// Speed is used with the path as given. Nothing here checks that Path is non-null or
    /// non-empty, so a receiver has to handle both cases.
    /// </summary>
    public class PlayerMoveMessage : SubmoduleMessage
    {
        public ShardEngineMath.Vec3 StartPos;
        /// <summary>
        /// The path is 2D points starting from the 3D StartPos.
        /// </summary>
        public ShardEngineMath.Vec2[] Path;

        public float Speed;
    }


    /// <summary>
    /// The module name is paired with a Lua table for initialising the module. DetachModuleRequest
    /// carries the name alone, so a module is identified only by that string when it is detached.
    /// </summary>
    public class AttachModuleRequest : SubmoduleMessage
    {
        public string ModuleName;
        public PublicLua.LuaTableProxy ModuleInitializer;
    }

    public class DetachModuleRequest : SubmoduleMessage
    {
        public string ModuleName;
    }

    #endregion

    #region OPERATION RESPONSES

    /// <summary>
    /// The move comes from StartPos. DestPos, ShouldPath and MoveToClosestLoc are independent flags
    /// and values, so the sender must set a consistent combination.
    /// </summary>
    public class MobileMoveMessage : SubmoduleMessage
    {
        public ShardShared.MobileMovementType MovementType;

        public ShardEngineMath.Vec3 StartPos;

        /// <summary>
        /// Null means no destination is given for this move.
        /// </summary>
        public ShardEngineMath.Vec3? DestPos;

        public bool ForcePlayer;

        public bool ShouldPath;

        /// <summary>
        /// Generic speed modifier
        /// <para>speed x modifier</para>
        /// </summary>
        public float MoveSpeedModifier;
        
        /// <summary>
        /// This names an event for the arrival at the destination; leaving it null sends no name.
        /// </summary>
        public string ArrivedEventIdentifier;
        
        public bool MoveToClosestLoc;
        
        /// <summary>
        /// Only meaningful alongside MoveToClosestLoc, bounding the search for a reachable node.
        /// </summary>
        public int NearestNodeSearchRadius;
    }


    /// <summary>
    /// The target is an object handle, not a position. MaxDistance and MoveSpeedModifier are plain
    /// floats with no unit or range enforced here.
    /// </summary>
    public class MobilePathToTargetMessage : SubmoduleMessage
    {
        public ThreadSafeObjectHandle PathTarget;
        public float MaxDistance;
        public float MoveSpeedModifier;
    }

    /// <summary>
    /// Both flags start true, so a response nobody changes reports success. For example,
    /// ValidationSuccess true and ExecutionSuccess false makes Success false. Success is virtual,
    /// so subclasses can replace this rule.
    /// </summary>
    public class ComponentUpdateResponse : SubmoduleMessage
    {
        /// <summary>
        /// Success needs both validation and execution; either flag false makes the whole update
        /// fail.
        /// </summary>
        public virtual bool Success { get { return ValidationSuccess && ExecutionSuccess; } }
        public bool ValidationSuccess = true;
        public bool ExecutionSuccess = true;
    }

    public class SendNPCSpeechMessage : SubmoduleMessage
    {
        public ThreadSafeObjectHandle Speaker;

        public string Speech;

        public string Type;
    }

    public class SendSystemMessageMessage : SubmoduleMessage
    {
        public string Message;

        public string Type;
    }

    public class SendOpenContainerMessage : SubmoduleMessage
    {
        public ThreadSafeObjectHandle Container;
    }

    public class SendCloseContainerMessage : SubmoduleMessage
    {
        public ThreadSafeObjectHandle Container;
    }

    public class SendPlayAnimationMessage : SubmoduleMessage
    {
        public ThreadSafeObjectHandle TargetObject;
        public string AnimationName;
    }

    public class SendPlayObjectSoundMessage : SubmoduleMessage
    {
        public ThreadSafeObjectHandle TargetObject;
        public string SoundName;
        /// <summary>
        /// The map from parameter name to float value defaults to null when no parameters are sent.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, float>
            SoundParameters;

        /// <summary>
        /// When set, the sound name is prefixed with the audio identifier before playing.
        /// </summary>
        public bool PrependAudioIdentifier;
        /// <summary>
        /// IsUpdate and IsGlobal are plain flags that the receiver interprets. Only their default
        /// of false is fixed here.
        /// </summary>
        public float DurationSecs;
        public bool IsUpdate;
        public bool IsGlobal;
    }

    public class SendStopObjectSoundMessage : SubmoduleMessage
    {
        public ThreadSafeObjectHandle TargetObject;
        public string SoundName;
        public bool PrependAudioIdentifier;
        public float FadeDelay;
    }

    public class SendPlayMusicMessage : SubmoduleMessage
    {
        public string MusicName;
        public float StartTime;
        public float Volume;
    }

    /// <summary>
    /// Source and target can each be given as an object handle or as a location, and a PermanentId
    /// is also available. Which of them a receiver uses is not decided by this class.
    /// </summary>
    public class SendPlayEffectMessage : SubmoduleMessage
    {
        public ThreadSafeObjectHandle SourceObject;
        public uint PermanentId;
        public ShardEngineMath.Vec3 SourceLocation;
        public ThreadSafeObjectHandle TargetObject;
        public ShardEngineMath.Vec3 TargetLocation;
        public float VelocityUnitsPerSecond;
        public string EffectName;
        public float DurationSecs;
        public string EffectArgs;
        public float DestroyDelaySecs;
        public string FlightSound;
    }

    public class SendStopEffectMessage : SubmoduleMessage
    {
        public ThreadSafeObjectHandle SourceObject;
        public ShardEngineMath.Vec3 SourceLocation;
        public string EffectName;
        public float DestroyDelay;
    }

    public class SendScriptClientMessage : SubmoduleMessage
    {
        public string ClientMessageName;
        /// <summary>
        /// Any object may be passed; the receiving code must know how to serialise it for the
        /// client.
        /// </summary>
        public object MessageData;
    }

    /// <summary>
    /// Enum values count from zero, so AnyObject is the default, and a message with RequestType
    /// unset asks for any object.
    /// </summary>
    public class SendRequestClientTargetMessage : SubmoduleMessage
    {
        public enum TargetType
        {
            AnyObject,
            DynObject,
            Loc,
            /// <summary>
            /// Request either a location or a dynamic object as the client's target.
            /// </summary>
            LocOrDynObject
        }

        /// <summary>
        /// CallbackId and EventIdentifier let the target response be routed back to its requester.
        /// </summary>
        public ulong CallbackId;
        public string EventIdentifier;
        public TargetType RequestType;
        public uint PreviewId;
        public string PreviewCustomAssetBundle;
        public string PreviewPrefab;
        public ShardEngineMath.Vec3 Rot;
        public ShardEngineMath.Vec3 Scale;

        /// <summary>
        /// The offset, snap and alpha floats default to 0 when a sender does not set them.
        /// </summary>
        public float OffsetX;
        public float OffsetZ;
        public float SnapX;
        public float SnapZ;
        public float Alpha;
    }

    public class SendOpenDynamicWindowMessage : SubmoduleMessage
    {
        public ulong CallbackId;
        public DynamicWindow WindowRef;
    }

    /// <summary>
    /// Size and start position are doubles, and WindowAnchor is a free-form string.
    /// </summary>
    public class SendOpenHtmlWindowMessage : SubmoduleMessage
    {
        public string WindowId;
        /// <summary>
        /// ObjectId here is a double, unlike the ulong IDs used elsewhere in these messages.
        /// </summary>
        public double ObjectId;
        public string StartUrl;
        public double Width;
        public double Height;
        public double StartX;
        public double StartY;
        public string WindowAnchor;
    }

    public class SendCloseHtmlWindowMessage : SubmoduleMessage
    {
        public string WindowId;
    }

    public class SendExecuteJavascriptMessage : SubmoduleMessage
    {
        public string WindowId;
        public string Javascript;
    }

    public class SendCloseDynamicWindowMessage : SubmoduleMessage
    {
        public string WindowId;
    }

    public class SendPickupFailedMessage : SubmoduleMessage
    {
        public ThreadSafeObjectHandle PickupObject;
    }

    /// <summary>
    /// The kick carries only a reason string; the user is whoever the message is delivered for.
    /// </summary>
    public class DoKickUserMessage : SubmoduleMessage
    {
        public string Reason;
    }

    /// <summary>
    /// Empty message classes like this one carry no data: their type alone is the signal.
    /// </summary>
    public class DoCharacterBackupMessage : SubmoduleMessage
    {
        
    }

    public class UserAccountPropUpdateMessage : SubmoduleMessage
    {
        public string PropertyName;
        public string PropertyValue;
    }

    public class CompleteLogoutMessage : SubmoduleMessage
    {
        
    }

    /// <summary>
    /// The attached object and the owned objects are each passed as a single handle per message.
    /// Adding and removing ownership are separate message types, not a flag.
    /// </summary>
    public class SetAttachedObjectMessage : SubmoduleMessage
    {
        public ThreadSafeObjectHandle TargetObject;
    }

    public class AddOwnedObjectMessage : SubmoduleMessage
    {
        public ThreadSafeObjectHandle TargetObject;
    }

    public class RemoveOwnedObjectMessage : SubmoduleMessage
    {
        public ThreadSafeObjectHandle TargetObject;
    }

    public class OpenCustomContextMenuMessage : SubmoduleMessage
    {
        /// <summary>
        /// The object that receives the chosen menu item, given as a raw ID rather than a handle.
        /// </summary>
        public UInt64 ResponseObj;
        /// <summary>
        /// ResponseId travels with ResponseObj so the selection from MenuItems can be matched to
        /// this menu.
        /// </summary>
        public string ResponseId;
        public string Title;
        public string[] MenuItems;
    }

    /// <summary>
    /// The transfer names the destination region by address string and gives the location to arrive
    /// at there.
    /// </summary>
    public class TransferUserRequestMessage : SubmoduleMessage
    {
        public string RegionAddress;
        public ShardEngineMath.Vec3 DestinationLoc;
    }

    public class FinishUserLogoutMessage : SubmoduleMessage
    {
        
    }

    public class DeleteCharacterRequestMessage : SubmoduleMessage
    {
        
    }

    public class ForceObjectUpdateMessage : SubmoduleMessage
    {
        public ThreadSafeObjectHandle TargetObject;
    }

    public class GetItemFulfillmentsMessage : SubmoduleMessage
    {
        
    }

    /// <summary>
    /// TransactionId names the fulfillment being completed, whereas GetItemFulfillmentsMessage
    /// above carries no data at all.
    /// </summary>
    public class CompleteItemFulfillmentMessage : SubmoduleMessage
    {
        public string TransactionId;
    }
    #endregion
}
