/*
 * Declares the base type of component data models, which are sent to clients and saved with the
 * world, and the base types of live components. ProtoInclude tags 1 to 12 let protobuf-net record
 * which model subclass was written. The Category enum and the ModelCategories map give every
 * concrete model a compact index, and several position models share one index. The virtual members
 * give defaults that models override: persistent, no known data size and no client entity.
 * ThreadedObjectComponent adds an Update that is scheduled through NextUpdate and UpdateFrequency.
 */
#region USINGS

using System;
using System.Collections.Generic;
using ShardsMessages;
using ShardsMessages.RegionToClient;
using ShardsMessages.ClientToRegion;
using ProtoBuf;
using ProtoBuf.Meta;
using ShardsXML.ObjectTemplate;
using ServerSaveData.Gameplay;
using NLua;
using CoreUtil.ShardEngineMath;
using System.Xml.Serialization;
using static CoreUtil.ShardShared;

#endregion

namespace Gameplay
{
/// <summary>
/// Marker attribute for classes; it has no members.
/// </summary>
[AttributeUsage(AttributeTargets.Class )]
 internal class DynamicInstance: Attribute
{
}

/// <summary>
/// The base class for all of the ObjectModel data that actually gets transmitted between Region and GameClient
/// This includes network transmission and serialization to disk for world-save.
/// </summary>
[ProtoContract]
[ProtoInclude(1, typeof(AccountPropComponentModel))]
[ProtoInclude(2, typeof(BaseComponentModel))]
[ProtoInclude(3, typeof(MobileComponentModel))]
[ProtoInclude(4, typeof(BasePositionComponentModel))]
[ProtoInclude(5, typeof(CollisionComponentModel))]
[ProtoInclude(6, typeof(ObjectVariableComponentModel))]
[ProtoInclude(7, typeof(ScriptEngineModel))]
[ProtoInclude(8, typeof(SharedObjectPropertiesModel))]
[ProtoInclude(9, typeof(ContainerComponentModel))]
[ProtoInclude(10, typeof(ObjectStatsComponentModel))]
[ProtoInclude(11, typeof(DecayComponentModel))]
[ProtoInclude(12, typeof(PlayerLookAtComponentModel))]
public abstract class ObjectComponentModel
{
    /// <summary>
    /// The response is passed by ref so a handler can replace it as well as fill it in.
    /// </summary>
    public delegate void ComponentUpdateDelegate(ThreadSafeObjectHandle _objectHandle, ObjectComponentModel _componentModel, ref ComponentUpdateResponse _response);

    /// <summary>
    /// This enumeration allows us to do efficient data-stream encoding of the overall model
    /// </summary>
    public enum Category
    {
        /// <summary>
        /// None lies outside the 0-based range, and Length equals 12, the number of real
        /// categories.
        /// </summary>
        None = -1,
        Base,				// 0
        Mobile,				// 1
        Collision,			// 2
        Position,			// 3
        ObjectVariable,		// 4
        ScriptEngine,		// 5
        SharedObjectProperties,	// 6
        Container,			// 7
        LookAt,				// 8
        AccountProps,		// 9
        ObjectStats,		// 10
        Decay,				// 11
        Length,
    }

    /// <summary>
    /// World, mobile and base position models all map to Position. Keys are exact runtime types, so
    /// a subclass that is not listed is not found.
    /// </summary>
    public static Dictionary<Type, Category> ModelCategories = new Dictionary<Type, Category>
    {
        { typeof(AccountPropComponentModel),        Category.AccountProps },
        { typeof(BaseComponentModel),               Category.Base },
        { typeof(MobileComponentModel),             Category.Mobile },
        { typeof(WorldPositionComponentModel),      Category.Position },
        { typeof(MobilePositionComponentModel),     Category.Position },
        { typeof(BasePositionComponentModel),       Category.Position },
        { typeof(CollisionComponentModel),          Category.Collision },
        { typeof(ObjectVariableComponentModel),     Category.ObjectVariable },
        { typeof(ScriptEngineModel),                Category.ScriptEngine },
        { typeof(SharedObjectPropertiesModel),      Category.SharedObjectProperties },
        { typeof(ContainerComponentModel),          Category.Container },
        { typeof(PlayerLookAtComponentModel),       Category.LookAt },
        { typeof(ObjectStatsComponentModel),        Category.ObjectStats },
        { typeof(DecayComponentModel),              Category.Decay },
    };

    public virtual Category ModelCategory
    {
        get
        {
            // Each concrete model must override this; the base getter throws.
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// The default copies nothing.
    /// </summary>
    public virtual void CopyTo(ObjectComponentModel _other)
    {
    }

    public virtual bool IsPersistent
    {
        get
        {
            return true;
        }
    }

    public virtual int DataSize()
    {
        // -1 means no size is known. The matching defaults for setting the size and for the dirty
        // flag do nothing.
        return -1;
    }

    public virtual void SetDataSize(int value)
    {
    }

    public virtual bool IsDataSizeDirty()
    {
        return false;
    }

    public virtual void SetDataSizeDirty()
    {
    }

    public virtual ComponentEntity BuildComponentEntity(ThreadSafeObjectHandle _targetAttachedObj, bool _isLocalPlayer, bool _isCreate)
	{
		// Null means this model has no entity to send.
		return null;
	}
}

public abstract class ObjectComponent
{
	protected ThreadSafeObjectHandle objectHandle;
	public ThreadSafeObjectHandle ObjectHandle
	{
		get{ return objectHandle; }
	}
	protected ThreadSafeComponentModelHandle componentModelHandle;
	/// <summary>
	/// Held for subclasses alongside the two thread-safe handles.
	/// </summary>
	protected ObjectInstance parentRef;

	public ObjectComponent( ThreadSafeObjectHandle _objectHandle, ThreadSafeComponentModelHandle _componentModelHandle, ObjectInstance _parentRef )
	{
		this.objectHandle = _objectHandle;
		this.componentModelHandle = _componentModelHandle;
		this.parentRef = _parentRef;
	}
}

/// <summary>
/// Subclasses of this object will have their Update() call be run on a separate thread
/// </summary>
public abstract class ThreadedObjectComponent : ObjectComponent
{
	/// <summary>
	/// Public copy of the same instance that the base stores in parentRef.
	/// </summary>
	public ObjectInstance ParentRef;

	public ThreadedObjectComponent( ThreadSafeObjectHandle _objectHandle, ThreadSafeComponentModelHandle _componentModelHandle, ObjectInstance _parentRef ) : base( _objectHandle, _componentModelHandle, _parentRef )
	{
		ParentRef = _parentRef;
	}
	public abstract void Update();
	/// <summary>When ObjectInstance.Update next runs this component (after UpdateFrequency).</summary>
	public DateTime NextUpdate;
    public virtual TimeSpan UpdateFrequency
    {
        // By default an update is due at most every 0.25 seconds, which is four times a second.
        get { return TimeSpan.FromSeconds(0.25); }
    }
	/// <summary>
	/// The default has nothing to release.
	/// </summary>
	public virtual void Shutdown(){}
}
}
