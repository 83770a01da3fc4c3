/*
 * Tracks a moving object's position as an origin, a start time and a path of time-stamped nodes.
 * Current position and facing are derived from the simulation clock instead of being stored.
 * GetCurPathIndex finds the node currently being walked toward. CurPos interpolates along that
 * segment, and GetFacingAngle takes the direction of that segment; both fall back to the final
 * node once its arrival time has passed. BuildComponentEntity packages the current position, the
 * nodes still ahead and the facing for clients, and clears forcePlayer once no nodes remain ahead.
 * CalculateArrivalTimeMS turns distance and speed into node arrival times.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

using CoreUtil;
using CoreUtil.ShardEngineMath;
using ShardsMessages;
using ShardsMessages.RegionToClient;

using Message = CoreUtil.CombinedMessageId;

namespace Gameplay
{
    [ProtoBuf.ProtoContract]
    [DynamicInstance]
	// Handles position updates for moving objects internally and providing data to the client
	class MobilePositionComponentModel : BasePositionComponentModel
	{
		/// <summary>
		/// Caches a computed data size; the dirty flag starts true and is cleared only by
		/// SetDataSize.
		/// </summary>
		[NonSerialized]
		private bool m_DataSizeDirty = true;
		[NonSerialized]
		private int m_DataSize;

        [ProtoBuf.ProtoMember(1)]
        protected Vec3 origin;
        /// <summary>
        /// Starts empty rather than null. An empty or null path means the object stands at origin.
        /// </summary>
        [ProtoBuf.ProtoMember(2)]
        protected PathElement[] path = new PathElement[0];
        [ProtoBuf.ProtoMember(3)]
        protected ulong startTimeMs;
        [ProtoBuf.ProtoMember(4)]
        protected float facingAngle;
        [ProtoBuf.ProtoMember(5)]
        protected float moveSpeedModifier = 1f;
        [ProtoBuf.ProtoMember(6)]
        public ShardShared.MobileMovementType movementType;
        [ProtoBuf.ProtoMember(7)]
        public ShardShared.MobileFrozenState frozenState;
        /// <summary>
        /// wasBlocked, forcePlayer and sendToPlayer carry no ProtoMember tag, so protobuf does not
        /// serialize them.
        /// </summary>
        public bool wasBlocked;

        protected bool forcePlayer;
        protected bool sendToPlayer;

		public Vec3 Origin { get { return origin; } set { origin = value; } }
        public PathElement[] Path { get { return path; } set { path = value; } }
        public LuaGameObj PathTarget { get; set; }
		public ulong StartTimeMS { get { return startTimeMs; } set { startTimeMs = value; } }
        public bool ForcePlayer { get { return forcePlayer; } set { forcePlayer = value; } }
        public bool WasBlocked { get { return wasBlocked; } set { wasBlocked = value; } }
        public bool SendToPlayer { get { return sendToPlayer; } set { sendToPlayer = value; } }
        public float FacingAngle { get { return facingAngle; } set { facingAngle = value; } }
        public ShardShared.MobileMovementType MovementType { get { return movementType; } set { movementType = value; } }
        public ShardShared.MobileFrozenState FrozenState { get { return frozenState; } set { frozenState = value; } }
        public float MoveSpeedModifier { get { return moveSpeedModifier; } set { moveSpeedModifier = value; } }

        public override int DataSize() { return m_DataSize; }
        public override void SetDataSize(int value) { m_DataSize = value; m_DataSizeDirty = false; }
        public override bool IsDataSizeDirty() { return m_DataSizeDirty; }
        public override void SetDataSizeDirty() { m_DataSizeDirty = true; }

        // we store facing when we stop to preserve it; using that, we write a facing function here based on path and origin
        // script gets the saved direction

		// Returns if the object is currently moving along its path
		public bool IsMoving
		{
			get 
			{ 
                // The index is discarded. The result is true only while the clock is before the
                // last node's arrival time.
                uint ignoredIndex;
                return GetCurPathIndex(path, out ignoredIndex);
			}
		}

		// Returns the current position along the path
        static public Vec3 CurPos(ulong _startTimeMs, Vec3 _startPos, PathElement[] _path)
		{
			// With no nodes, the object sits at the start position.
			if ( _path == null || _path.Length == 0)	// Return startPos if there is no path
				return _startPos;
            
            uint curPathIndex;
            // Example: origin O at start time 0 and nodes A at 1000 and B at 2000. At time 1500
            // the index is 1, so the segment starts at A at 1000, lifetime is 1000, t is 0.5 and
            // the result is halfway from A to B. At 2500 the path has finished, so the result is
            // B.
            if ( GetCurPathIndex(_path, out curPathIndex) )
            {
                // The segment being walked starts at the previous node, or at the passed-in start
                // for the first node.
                if ( curPathIndex > 0 )
                {
                    _startTimeMs = _path[curPathIndex-1].ServerArrivalTimeMS;
                    _startPos = _path[curPathIndex-1].NodePos;
                }

                ulong lifetime = _path[curPathIndex].ServerArrivalTimeMS - _startTimeMs;
                ulong currentMs = ShardsSimulationTime.TimeMS;
                if (lifetime <= 0)
                    return _startPos;
                // t is capped at 1 so the result never overshoots the target node.
                float t = Math.Min(1, (float)(currentMs - _startTimeMs) / (float)lifetime);
                return _startPos.LerpTo(_path[curPathIndex].NodePos, t);
			}
			else	// Return the last data points position
				return _path[_path.Length-1].NodePos;
		}

		// Gets the current path index.  Returns false and outputs the last path
        // index if there is no path in progress.
		static public bool GetCurPathIndex(PathElement[] _path, out uint _pathIndex)
		{
			// Both false cases set the index to 0, never to the last node's index.
			if(_path == null || _path.Length == 0)
			{
				_pathIndex = 0;
				return false;
			}

            ulong currentMs = ShardsSimulationTime.TimeMS;
            PathElement lastElement = _path[_path.Length - 1];
            // Reaching the last arrival time exactly already counts as finished.
            if (currentMs >= lastElement.ServerArrivalTimeMS)
            {
                _pathIndex = 0;
                return false;
            }
            
			// Find the first node where lifetime is later then the time now
			for(uint i = 0; i < _path.Length; ++i)
			{
				// Assumes arrival times ascend along the path. The first node not yet reached is
				// the target, and a node whose arrival time equals now still counts as the target.
				if(currentMs <= _path[i].ServerArrivalTimeMS)
				{
					_pathIndex = i;
                    return true;
				}
			}

			// Unreachable while times ascend, because the check above guarantees the last node's
			// time is later than now.
			throw new Exception("[ObjectHelpers::GetCurPathInfo] This should be mathematically impossible");
		}

		static public float GetFacingAngle(Vec3 _startPos, PathElement[] _path, float _storedAngle)
		{
			uint pathIndex;
            if ( GetCurPathIndex(_path, out pathIndex) )
            {
                // Facing follows the current segment: the previous node (or start) toward the
                // target node.
                if (pathIndex > 0)
                    _startPos = _path[pathIndex-1].NodePos;

                return _startPos.YAngleTo(_path[pathIndex].NodePos);
            }
            else if ( _path != null && _path.Length > 0 )
            {
                // After arrival, the facing of the final segment is kept; with a single node, that
                // segment starts at _startPos.
                if ( _path.Length > 1 )
                    _startPos = _path[_path.Length-2].NodePos;

                return _startPos.YAngleTo(_path[_path.Length-1].NodePos);
            }

            // Only reached for a null or empty path.
            return _storedAngle;
		}

		// Helper method to calculate when this object would reach the distance
		// when leaving pos at starttime
		static public ulong CalculateArrivalTimeMS(ulong _startTimeMS, Vec2 _startPos, Vec2 _destPos, float _moveSpeedFeetPerSecond)
		{
            // Example: starting at 5000 ms, a 10-foot distance at 4 feet per second gives 1000 *
            // 10 / 4 = 2500, so the arrival time is 7500.
            return _startTimeMS + (ulong)Math.Round(1000.0f * _destPos.Distance(_startPos) / _moveSpeedFeetPerSecond);
		}
		
		// Targeted at client...
		public override ComponentEntity BuildComponentEntity(ThreadSafeObjectHandle _targetAttachedObj, bool _isLocalPlayer, bool _isCreate)
		{
            // On updates, the local player's own object gets no entity unless sendToPlayer is set;
            // creation always builds one.
            if (!_isCreate && _isLocalPlayer && !sendToPlayer)
                return null;            
            
            // Filter out all but future nodes
			ulong serverCurTimeMS = ShardsSimulationTime.TimeMS;

            // Strictly-later comparison drops a node whose arrival time equals now, as well as all
            // passed nodes.
            Vec3[] path =
                this.path == null ? null : (from item in this.path
                                            where (serverCurTimeMS < item.ServerArrivalTimeMS)
                                            select item.NodePos).ToArray();

            bool _forcePlayer = forcePlayer;

            // The flag is copied before being cleared, so this entity still reports the old value.
            // Later builds report false once no nodes remain ahead.
            if (forcePlayer)
            {
                bool isPathEmpty = (path == null || path.Length == 0);
                forcePlayer = !isPathEmpty;
            }

            Vec3 curPos = CurPos(startTimeMs, origin, this.path);
            // A NaN position is only logged with the start time, origin and every node; the entity
            // is still built and returned.
            if (float.IsNaN(curPos.X))
            {
                String curData = "[ERROR] POSITION IS NAN: " + startTimeMs.ToString() + ", " + origin.ToString() + ", ";
                foreach (PathElement element in this.path)
                {
                    curData += "[" + element.ServerArrivalTimeMS.ToString() + ":" + element.NodePos.ToString() + "], ";
                }
                ShardEngineDebug.DebugLog(TraceEventType.Information, curData);
            }

            return new MobilePositionEntity
				{
                    MovementType = movementType,
                    FrozenState = frozenState,
                    StartPos = curPos,
                    Path = path,
                    Rotation = GetFacingAngle(origin, this.path, facingAngle),
                    MoveSpeedModifier = moveSpeedModifier,
                    ForcePlayer = _forcePlayer,
                    WasBlocked = wasBlocked
                };
		}
	}
}
