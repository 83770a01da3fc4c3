#region USINGS

using System;
using System.Xml.Serialization;
using ServerShared;
using static CoreUtil.ShardShared;
using CoreUtil.ShardEngineMath;
using ProtoBuf;
using ShardsXML.ObjectTemplate;
using ShardsMessages.RegionToClient;
using ShardsMessages.Physics2D;
using CoreUtil;
using MessageCore;

#endregion

//! \addtogroup Gameplay
//! @{
namespace Gameplay
{
public class SetWorldContainerRequest : ComponentModelUpdateRequest
{
	public UInt64 ContainerId;
    public Vec3 Position;
    
	/// <summary>
	/// gets the type of model structs that this action handles
	/// </summary>
	public override System.Type ComponentType { get { return typeof(MobilePositionComponentModel); } }

	/// <summary>
	/// True if the result of this update should be sent to all users
	/// </summary>
	public override bool BroadcastToUsers { get { return true; } }

	/// <summary>
	/// Moves the mobile into a container at Position, dropping any path; unlike the other requests
	/// this does not call CommitUpdate.
	/// </summary>
	protected override void ExecuteComponentUpdate(ThreadSafeObjectHandle _objectHandle, ObjectComponentModel _componentModel, ref ComponentUpdateResponse _response)
	{
		(_componentModel as MobilePositionComponentModel).Path = null;
		(_componentModel as MobilePositionComponentModel).ForcePlayer = true;
		(_componentModel as MobilePositionComponentModel).Origin = Position;
        (_componentModel as MobilePositionComponentModel).ContainerId = ContainerId;
	}

} // SetWorldContainerRequest

} // Gameplay
//! @} Gameplay
