/*
 * Three update requests each change a MobilePositionComponentModel and then call CommitUpdate: one
 * replaces the movement path and settings, one retimes the remaining path for a new speed, and one
 * stops the mobile and sets its facing. The path and facing requests are broadcast to users. The
 * speed request is not. After the path request, PostUpdate asks the object's attached user, if
 * there is one, to validate its subregion unless SkipValidation is set.
 */
#region USINGS
using CoreUtil;
using ShardsMessages.ClientToRegion;
using System;
using System.Collections.Generic;
using System.Linq;
using ShardsMessages;
using ShardsMessages.RegionToClient;
using CoreUtil.ShardEngineMath;
using Gameplay;
using static CoreUtil.ShardShared;
using ObjectActionHandler = System.Func<ShardsMessages.ClientToRegion.ObjectAction, ShardsMessages.RegionToClient.ObjectActionResult>;
#endregion
namespace Gameplay
{
/// <summary>
/// Applied all Mobile position updates
/// </summary>
public class MobilePositionComponentUpdateRequest : ComponentModelUpdateRequest
{
	#region FIELDS

	public MobileMovementType MovementType = MobileMovementType.Standard;

	/// <summary>
	/// When null, the model keeps its current frozen state. Origin and FacingAngle follow the same
	/// rule.
	/// </summary>
	public MobileFrozenState? FrozenState;

	public Vec3? Origin;

	public UInt64 StartTimeMS;

	public PathElement[] Path = new PathElement[] { };

	public float? FacingAngle;
	public float MoveSpeedModifier = 1.0f;

	/// <summary>
	/// if true the player is always sent moving and the update
	/// </summary>
	public bool ForcePlayer;

    public bool SkipValidation;
	public UInt64 WorldContainerId;
	public bool UpdateWorldContainerId;
	#endregion
	#region REQUEST OVERRIDES

	public override System.Type ComponentType { get { return typeof(MobilePositionComponentModel); } }
	public override bool BroadcastToUsers { get { return true; } }

	protected override void ExecuteComponentUpdate(ThreadSafeObjectHandle _objectHandle, ObjectComponentModel _componentModel, ref ComponentUpdateResponse _response)
	{
		var _model = _componentModel as MobilePositionComponentModel;

		_model.MovementType = this.MovementType;
		// SendToPlayer mirrors ForcePlayer, so an unforced update clears a SendToPlayer flag that
		// an earlier request set.
		_model.ForcePlayer = this.ForcePlayer;
		_model.SendToPlayer = this.ForcePlayer;

		if (this.FrozenState.HasValue)
			_model.FrozenState = this.FrozenState.Value;

		if (this.FacingAngle.HasValue)
			_model.FacingAngle = this.FacingAngle.Value;

		if (this.Origin.HasValue)
			_model.Origin = this.Origin.Value;

		// A null or empty path marks the model as blocked. A non-empty path leaves wasBlocked as
		// it was.
		if (this.Path == null || this.Path.Length == 0)
			_model.wasBlocked = true;

		// due to the now variable size of MobPositionComponentModel
		int _length1 = 0;
		int _length2 = 0;
		if (_model.Path != null)
			_length1 = _model.Path.Length;
		if (Path != null)
			_length2 = Path.Length;
		// The size is marked dirty only when the length changes and the longer path has more than
		// one element. For example, 0 to 1 does not mark it, while 1 to 3 and 3 to 0 do.
		if ((_length1 < _length2 && _length2 > 1) || (_length2 < _length1 && _length1 > 1))
		{
			_model.SetDataSizeDirty();
		}

		_model.StartTimeMS = this.StartTimeMS;
		// The model takes the request's array as it is, and it may be null.
		_model.Path = this.Path;
		_model.MoveSpeedModifier = this.MoveSpeedModifier;

		// WorldContainerId is ignored unless UpdateWorldContainerId is set.
		if (this.UpdateWorldContainerId)
			_model.ContainerId = this.WorldContainerId;

		CommitUpdate(_objectHandle, _componentModel);
	}

	protected override void PostUpdate(ThreadSafeObjectHandle _targetObject)
	{
		if (SkipValidation == false)
		{
			var _user = _targetObject.GetAttachedUser();
			if (_user != null)
				_user.ValidateSubregion();
		}
	}
	#endregion
};

public class MobilePositionComponentUpdateSpeedRequest : ComponentModelUpdateRequest
{
	public float BaseSpeed;

	/// <summary>
	/// gets the type of model structs that this action handles
	/// </summary>
	public override System.Type ComponentType { get { return typeof(MobilePositionComponentModel); } }
	/// <summary>
	/// True if the result of this update should be sent to all users
	/// </summary>
	public override bool BroadcastToUsers { get { return false; } }

	protected override void ExecuteComponentUpdate(ThreadSafeObjectHandle _objectHandle, ObjectComponentModel _componentModel, ref ComponentUpdateResponse _response)
	{
		var _model = _componentModel as MobilePositionComponentModel;

		uint _pathIndex;
		// When the index lookup returns false, nothing is changed or committed.
		if (MobilePositionComponentModel.GetCurPathIndex(_model.Path, out _pathIndex))
		{
			//completely recalculate the path based on current position
			UInt64 _curTime = ShardsSimulationTime.TimeMS;
			// The current position is computed from the old origin, start time and path, so it
			// must come before the fields are overwritten below.
			Vec3 _curPosition = MobilePositionComponentModel.CurPos(_model.StartTimeMS, _model.Origin, _model.Path);

			Vec3 _lastPos = _curPosition;
			UInt64 _arrivalTimeLastPosition = 0;

			// update the path
			var _tempList = new List<PathElement>();
			var _startTime = _curTime;
			// Nodes before the current index are dropped. Each leg's arrival time starts from the
			// previous node's arrival time. For remaining nodes 2 and 3, the first leg runs from
			// the current position at the current time to node 2, and the second runs from node 2
			// at node 2's arrival to node 3, both at BaseSpeed times MoveSpeedModifier.
			for (int i = (int)(_pathIndex); i < _model.Path.Length; i++)
			{
				var _node = _model.Path[i];
				// The distance is measured on the 2D projection of the positions.
				_arrivalTimeLastPosition = MobilePositionComponentModel.CalculateArrivalTimeMS(_startTime, new Vec2(_lastPos), new Vec2(_node.NodePos), this.BaseSpeed * _model.MoveSpeedModifier);

				var _tempNode = new PathElement
				{
					NodePos = _node.NodePos,
					ServerArrivalTimeMS = _arrivalTimeLastPosition
				};

				_tempList.Add(_tempNode);
				_lastPos = _node.NodePos;
				_startTime = _arrivalTimeLastPosition;
			}

			// The retimed path starts from the current position at the current time, so earlier
			// arrival times no longer apply.
			_model.Origin = _curPosition;
			_model.Path = _tempList.ToArray();
			_model.StartTimeMS = _curTime;

			CommitUpdate(_objectHandle, _componentModel);
		}
	} // ExecuteComponentUpdate ()

}; // MobilePositionComponentUpdateSpeedRequest

public class MobileSetFacingRequest : ComponentModelUpdateRequest
{
	#region FIELDS

	public float FacingAngle;
	public bool Force;

	#endregion
	#region REQUEST OVERRIDES

	/// <summary>
	/// gets the type of model structs that this action handles
	/// </summary>
	public override System.Type ComponentType { get { return typeof(MobilePositionComponentModel); } }

	/// <summary>
	/// True if the result of this update should be sent to all users
	/// </summary>
	public override bool BroadcastToUsers { get { return true; } }

	protected override void ExecuteComponentUpdate(ThreadSafeObjectHandle _objectHandle, ObjectComponentModel _componentModel, ref ComponentUpdateResponse _response)
	{
		var _model = _componentModel as MobilePositionComponentModel;

		// only if we are standing still, and not permanently frozen unless _force == true
		if (!_model.IsMoving && (this.Force || _model.FrozenState != MobileFrozenState.PermanentFrozen))
		{
			if (_model.Path != null && _model.Path.Length > 0)
				_model.Origin = _model.Path.Last().NodePos;

			// Mirrors the path request's rule: going from a path of 0 or 1 elements to none is not
			// treated as a size change.
			if (_model.Path != null && _model.Path.Length > 1)
			{
				_model.SetDataSizeDirty();
			}
			_model.Path = null;
			_model.FacingAngle = this.FacingAngle;
			_model.SendToPlayer = true;
			_model.wasBlocked = true;

			CommitUpdate(_objectHandle, _componentModel);
		}
	}

	#endregion
};

}
