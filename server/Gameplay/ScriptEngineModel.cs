#region USINGS
using CoreUtil;
using Gameplay.PublicLua;
using NLua;
using ProtoBuf;
using ServerSaveData.Gameplay;
using ServerShared;
using CoreUtil.ShardEngineMath;
using ShardsMessages;
using ShardsMessages.ClientToRegion;
using ShardsMessages.RegionToClient;
using static CoreUtil.ShardShared;
using System;
using System.Collections.Generic;
#endregion

//! \addtogroup Gameplay
//! @{
namespace Gameplay
{
[ProtoContract]
public class ScriptEngineScheduledEvent
{
	[ProtoMember(1)]
	public UInt64 StartTimeMS;

	[ProtoMember(2)]
	public LuaEventType EventType;

	[ProtoMember(3)]
	public string EventIdentifier = "";

	[ProtoMember(4)]
	public LuaArgs HandlerArgs = LuaArgs.Empty;

	public bool Matches(LuaEventType _eventType, string _eventIdentifier)
	{
		// A null identifier matches only a stored null identifier; otherwise comparison is ordinal
		// string equality.
		return this.EventType == _eventType && (_eventIdentifier == null ? EventIdentifier == null : EventIdentifier != null && EventIdentifier.Equals(_eventIdentifier));
	}

	public void Execute(ScriptEngineComponent _targetComponent)
	{
		// Scheduled events run by being queued on the script component, not invoked directly.
		_targetComponent.EnqueueScriptAction(new LuaEventAction(EventType, EventIdentifier, HandlerArgs), false);
	}
}

/// <summary>
/// An event to be fed back to the onwriteglobalvar that is still waitin to be executed
/// in the sync manager
/// </summary>
public class GlobalVarWriteEvent
{
	public string RecordName;
	public string ModuleName;
	public LuaFunction LuaFunctionRef;
}

public struct LuaEventKey
{
    public LuaEventType eventType;
    public LuaEventType EventType { get { return eventType; } set { eventType = value; } }
    public string eventIdentifier;
    /// <summary>
    /// Null identifiers are stored as empty strings, so null and "" refer to the same key.
    /// </summary>
    public string EventIdentifier { get { return eventIdentifier; } set { if (value == null) eventIdentifier = ""; else eventIdentifier = value; } }
    public override bool Equals(object obj)
    {
        // Comparing to a non-LuaEventKey object throws an invalid cast rather than returning
        // false.
        return eventType == ((LuaEventKey)obj).EventType && eventIdentifier == ((LuaEventKey)obj).EventIdentifier;
    }
    public override int GetHashCode()
    {
        // Writing the public eventIdentifier field as null makes this throw; the property setter
        // avoids that.
        return eventType.GetHashCode() ^ eventIdentifier.GetHashCode();
    }
    public override string ToString()
    {
        return "{LuaEventKey Type: " + eventType.ToString() + " Ident: " + eventIdentifier + "}";
    }
}

/// <summary>
/// The lua scripting information for this obkect.  
/// Includes what modules have been attached, scheduled events, and the list of handled events.
/// </summary>
[ProtoContract]
[DynamicInstance]
public class ScriptEngineModel : ObjectComponentModel
{
    //***********
    // non-serialized transient data
    //
    [NonSerialized]
    public Dictionary<string, string> TemplateInitializers;

    /// <summary>
    /// A cache of all event handlers attached to this object.
    /// A hash set is used for efficient lookups
    /// </summary>
    [NonSerialized]
    public HashSet<LuaEventKey> RegisteredHandlers;

    //
    // end non-serialized transient data
    //***********

    /// <summary>
    /// Serialized persistent data
    /// </summary>
    [ProtoMember(10)]
    public List<ScriptEngineScheduledEvent> ScheduledEvents = new List<ScriptEngineScheduledEvent>();
    /// <summary>
    /// Scheduled events and attached modules are the only persisted script state; handler cache and
    /// initializers are rebuilt at runtime.
    /// </summary>
    [ProtoMember(11)]
    public List<string> AttachedModules = new List<string>();
    //
    // end serialized persistent dta
    //***********

    [NonSerialized]
    private int m_DataSize;

    /// <summary>
    /// Starts dirty so the first size query forces a measurement.
    /// </summary>
    [NonSerialized]
    private bool m_DataSizeDirty = true;

    public override Category ModelCategory
    {
        get { return Category.ScriptEngine; }
    }

    public override int DataSize() { return m_DataSize; }
    public override void SetDataSize(int value) { m_DataSize = value; m_DataSizeDirty = false; }
    public override bool IsDataSizeDirty() { return m_DataSizeDirty; }
    public override void SetDataSizeDirty() { m_DataSizeDirty = true; }
}
} // namespace Gameplay
//! @} addtogroup
