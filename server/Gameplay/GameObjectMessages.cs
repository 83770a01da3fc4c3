/*
 * Declares the data-only messages that submodules pass to each other for object reads, spawns,
 * copies, destruction, character creation, prefabs, seeds, storage transfers and editor commands,
 * along with their responses and update notices. Each class derives from SubmoduleMessage and
 * holds only public fields, apart from the copy and permanence members of ObjectCreationParams. A
 * reply target goes inside the request itself, as a SubmoduleMessageListener, an object handle or
 * a user session id. EventIdentifier and ExtraEventArgs appear on several requests and also on the
 * spawn and destroy responses, so they can travel with an operation.
 */
#region

using System;
using CoreUtil;
using ShardEngineMath = CoreUtil.ShardEngineMath;

#endregion

namespace Gameplay
{
    #region OPERATION REQUESTS

    /// <summary>
    /// Looks up one object by its id; the reply target is ResponseListener, and ReadObjectResponse
    /// is shaped to carry a success flag and the resulting handle.
    /// </summary>
    public class ReadObjectRequest : SubmoduleMessage
    {
        public ulong ObjectId;
        public SubmoduleMessageListener ResponseListener;
    }

    public class ObjectCreationParams
    {
        /// <summary>
        /// Rotation starts at zero and Scale at (1,1,1), so callers that set neither get an
        /// unrotated object at unit size.
        /// </summary>
        public ShardEngineMath.Vec3 Rotation = ShardEngineMath.Vec3.Zero;
        public ShardEngineMath.Vec3 Scale = new ShardEngineMath.Vec3(1,1,1);
        /// <summary>
        /// Nullable, so leaving it null is a different case from an explicit origin position.
        /// </summary>
        public ShardEngineMath.Vec3? Position;
        /// <summary>
        /// Base value is false, and PermanentObjectCreationParams overrides it to true, so a
        /// consumer can branch on this flag instead of checking the runtime type.
        /// </summary>
        public virtual bool IsPermanent
        {
            get { return false; }
        }

        /// <summary>
        /// MemberwiseClone keeps the runtime subclass, so a DynamicObjectCreationParams clone is
        /// still one after the cast. Vec3 is a value type, since Position is Vec3?, so it is
        /// copied, but the dictionaries, template and User remain shared with the original.
        /// </summary>
        public ObjectCreationParams ShallowCopy()
        {
            return (ObjectCreationParams) MemberwiseClone();
        }
    }

    /// <summary>
    /// For creating an object from a template
    /// </summary>
    public class DynamicObjectCreationParams : ObjectCreationParams
    {
        /// <summary>
        /// Defaults to true, so a dynamic spawn counts as persistent unless a caller clears the
        /// flag.
        /// </summary>
        public bool IsPersistent = true;
        public string TemplateId;
        public ShardsXML.ObjectTemplate.ObjectTemplate CustomObjectTemplate;
        public ulong ContainerId;
        public string Name;
        public bool IsEquipped;
        public User AttachedUser;
        public int SeedId;
        public string SeedGroup;
        public string SeedName;
        /// <summary>
        /// Each of these three dictionaries is keyed by string; they are left null unless a caller
        /// supplies them.
        /// </summary>
        public System.Collections.Generic.Dictionary<string,
            PublicLua.LuaTableItem>
            ObjVarOverrides;

        public System.Collections.Generic.Dictionary<string,
            PublicLua.LuaTableItem>
            SharedStateOverrides;

        public System.Collections.Generic.Dictionary<string,
            PublicLua.LuaTableProxy>
            CustomInitializers;
    }

    /// <summary>
    /// Creation of an object with a permanent ID
    /// </summary>
    public class PermanentObjectCreationParams : ObjectCreationParams
    {
        public uint PermanentId;
        public uint ClientId;
        public string CustomAssetBundle;

        /// <summary>
        /// Always true for this subclass, marking the params as using a permanent id rather than a
        /// template.
        /// </summary>
        public override bool IsPermanent
        {
            get { return true; }
        }
    }

    public class SpawnObjectRequest : SubmoduleMessage
    {
        /// <summary>
        /// Typed as the base class, so a spawn can carry either dynamic or permanent creation
        /// params.
        /// </summary>
        public ObjectCreationParams CreateParams;
        public ThreadSafeObjectHandle ResponseObj;
        public string ResponseUserSessionId;
        public string EventIdentifier;
        public PublicLua.LuaArgs ExtraEventArgs;
    }

    public class SpawnSavedCharacterRequest : SubmoduleMessage
    {
        public System.Collections.Generic.List<ThreadSafeObjectHandle> CharacterObjects;
        public string ResponseUserSessionId;

        /// <summary>
        /// Flag that comes with RegionStartPos and RegionStartFacing in the same request.
        /// </summary>
        public bool UseRegionStartPos;
        public ShardEngineMath.Vec3 RegionStartPos;
        public float RegionStartFacing;
    }

    public class SpawnCopiedObjectRequest : SubmoduleMessage
    {
        public ObjectComponentModel[] ComponentModels;
        public ThreadSafeObjectHandle ResponseObj;
        public string EventIdentifier;
        public PublicLua.LuaArgs ExtraEventArgs;
    }

    public class CreateCharacterRequest : SubmoduleMessage
    {
        public string CharacterName;
        public string ResponseUserSessionId;
    }

    public class DestroyObjectRequest : SubmoduleMessage
    {
        public ulong ObjectId;
        public ThreadSafeObjectHandle ResponseObj;
        public string EventIdentifier;
        public PublicLua.LuaArgs ExtraEventArgs;
        /// <summary>
        /// Defaults to true, so a destroy request sends script notifications unless a caller
        /// switches them off.
        /// </summary>
        public bool SendScriptNotifications = true;
    }

    public class DestroyAllObjectsRequest : SubmoduleMessage
    {
        public ThreadSafeObjectHandle SourceObj;
        public bool IncludeNoReset;
        public SubmoduleMessageListener ResponseListener;
    }

    public class LoadSeedsRequest : SubmoduleMessage
    {
        public string[] Groups;
    }

    public class CreatePrefabRequest : SubmoduleMessage
    {
        public string PrefabName;
        /// <summary>
        /// Center and Rotation both default to zero, so an unset prefab goes at the origin without
        /// rotation.
        /// </summary>
        public ShardEngineMath.Vec3 Center = ShardEngineMath.Vec3.Zero;
        public ShardEngineMath.Vec3 Rotation = ShardEngineMath.Vec3.Zero;
        public ThreadSafeObjectHandle ResponseObj;
        public string EventIdentifier;
        public PublicLua.LuaArgs ExtraEventArgs;
    }

    /// <summary>
    /// Has no fields, so the message type alone is the request.
    /// </summary>
    public class ResetPermanentObjectRequest : SubmoduleMessage
    {
        
    }

    public class EditorCommandReloadRequest : SubmoduleMessage
    {
        public SubmoduleMessageListener ResponseListener;
        public string ScriptName;
    }

    public class EditorCommandShutdownRequest : SubmoduleMessage
    {
        
    }

    #endregion

    #region OPERATION RESPONSES

    public class BroadcastObjectUpdateToUsersRequest : SubmoduleMessage
    {
        public ThreadSafeObjectHandle TargetObject;
        public ObjectUpdateTypeFlags UpdateType;
        /// <summary>
        /// Holds a System.Type instead of an instance, so it names which component kind changed.
        /// </summary>
        public System.Type ComponentType;
    }

    public class UpdateWorldObjectCacheRequest : SubmoduleMessage
    {
        public ThreadSafeObjectHandle WorldObject;
        /// <summary>
        /// Starts as null, so a cache update does not have to give a world position.
        /// </summary>
        public ShardEngineMath.Vec3? WorldPosition = null;
    }

    public class UpdateObjectTagRequest : SubmoduleMessage
    {
        public ThreadSafeObjectHandle ObjectHandle;
        public string OldTag;
        public string NewTag;
    }

    public class SendItemToStorageRequest : SubmoduleMessage
    {
        public string StorageKey;
        public PublicLua.LuaTableProxy ObjectHeader;
        public ThreadSafeObjectHandle ObjectHandle;
        public ThreadSafeObjectHandle RequestObj;
        public string RequestIdentifier;
    }

    public class LoadItemFromStorageRequest : SubmoduleMessage
    {
        public string StorageKey;
        public ulong ObjectId;
        /// <summary>
        /// ObjectHeader and ObjectData are raw byte arrays, while SendItemToStorageRequest carries
        /// its header as a LuaTableProxy.
        /// </summary>
        public byte[] ObjectHeader;
        public byte[] ObjectData;
        public ulong RequestObjId;
        public string RequestIdentifier;
        public ulong DestContainer;
        public ShardEngineMath.Vec3 DestLocation;
    }

    public class SetVisualStateRequest : SubmoduleMessage
    {
        public UInt32 PermanentId;
        public string StateName;
    }

    public class SaveCharacterBackupRequest : SubmoduleMessage
    {
        public CharacterBackupSaveProcessor BackupProcessor;
    }

    #endregion

    #region OPERATION RESPONSES

    public class ReadObjectResponse : SubmoduleMessage
    {
        public bool Success;
        public ThreadSafeObjectHandle ResultObject;
    }

    public class SpawnObjectResponse : SubmoduleMessage
    {
        public ulong ObjectId;
        public bool Success;
        public string EventIdentifier;
        public PublicLua.LuaArgs ExtraEventArgs;
        public string ErrorMessage;
    }

    public class DestroyObjectResponse : SubmoduleMessage
    {
        public bool Success;
        public string EventIdentifier;
        public PublicLua.LuaArgs ExtraEventArgs;
    }

    public class ObjectUpdateMessage : SubmoduleMessage
    {
        public ObjectUpdateTypeFlags UpdateType;
        public System.Type ComponentType;
        public ThreadSafeObjectHandle ObjectRef;
    }

    public class PermanentObjectStateUpdateMessage : SubmoduleMessage
    {
        /// <summary>
        /// An array, so a single message can carry several permanent object state updates.
        /// </summary>
        public ObjectDatabase.PermanentObjectStateUpdate[] PermanentObjectStateUpdates;
    }

    public class ReloadModuleRequest : SubmoduleMessage
    {
        public string ModuleName;
    }

    public class EditorReloadScriptResponse : SubmoduleMessage
    {
        public string Description;
    }

    #endregion
}
