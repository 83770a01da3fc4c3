/*
 * Movement state for mobile objects: last world, mobile type, move speed, a speed-cap modifier and
 * a flag that blocks client movement, all protobuf-serialized. BuildComponentEntity copies
 * everything but the last world into a MobileEntity for clients. Each request class changes one of
 * these values on the component and calls CommitUpdate. The speed and block-movement requests
 * commit only when the value actually changes, and all requests except the max-speed-modifier one
 * are broadcast to users.
 */
using System;
using ProtoBuf;
using ShardsMessages;
using CoreUtil;
using ShardsMessages.RegionToClient;

namespace Gameplay
{
    [ProtoContract]
    class MobileComponentModel : ObjectComponentModel
    {
        override public ObjectComponentModel.Category ModelCategory { get { return ObjectComponentModel.Category.Mobile; } }

        /// <summary>
        /// Tags 1 to 5 identify these fields in the serialized form, so changing them breaks
        /// reading data that was written earlier.
        /// </summary>
        [ProtoMember( 1 )]
        protected string lastWorld;

        [ProtoMember( 2 )]
        protected string mobileType;

        /// <summary>
        /// Speed starts at the shared default, and the modifier starts at float.MaxValue, so any
        /// finite value set later is lower.
        /// </summary>
        [ProtoMember( 3 )]
        protected float moveSpeedFeetPerSecond = ShardShared.c_DefaultMoveSpeedFeetPerSecond;

        [ProtoMember( 4 )]
        protected float maxMoveSpeedModifier = float.MaxValue;

        [ProtoMember( 5 )]
        protected bool blockClientMovement = false;

        public string MobileType
        {
            get { return mobileType; }
            set { mobileType = value; }
        }

        public string LastWorld
        {
            get { return lastWorld; }
            set { lastWorld = value; }
        }

        public float MoveSpeedFeetPerSecond
        {
            get { return moveSpeedFeetPerSecond; }
            set { moveSpeedFeetPerSecond = value; }
        }

        public float MaxMoveSpeedModifier
        {
            get { return maxMoveSpeedModifier; }
            set { maxMoveSpeedModifier = value; }
        }

        public bool BlockClientMovement
        {
            get { return blockClientMovement; }
            set { blockClientMovement = value; }
        }

        /// <summary>
        /// The last world is not part of the entity, so this method does not send it to clients.
        /// </summary>
        override public ComponentEntity BuildComponentEntity( ThreadSafeObjectHandle _targetAttachedObj, bool _isLocalPlayer, bool _isCreate )
        {
            var simTime = ShardsSimulationTime.TimeMS;
            var mobileEntity = new MobileEntity();

            mobileEntity.MoveSpeedFeetPerSecond = this.moveSpeedFeetPerSecond;
            mobileEntity.MaxMoveSpeedModifier = this.maxMoveSpeedModifier;
            mobileEntity.MobileType = this.mobileType;
            mobileEntity.BlockClientMovement = this.blockClientMovement;

            return mobileEntity;
        }
    }

    public class MobileSetSpeedRequest : ComponentModelUpdateRequest
    {
        /// <summary>
        /// This is the speed in feet per second, compared against and written to
        /// MoveSpeedFeetPerSecond.
        /// </summary>
        public float MoveSpeed;

        public override Type ComponentType { get { return typeof( MobileComponentModel ); } }
        public override bool BroadcastToUsers { get { return true; } }

        protected override void ExecuteComponentUpdate( ThreadSafeObjectHandle _objectHandle, ObjectComponentModel _componentModel, ref ComponentUpdateResponse _response )
        {
            var component = _componentModel as MobileComponentModel;
            // The comparison is an exact float comparison: an identical value skips CommitUpdate,
            // while NaN never equals itself and so always commits.
            if( MoveSpeed != component.MoveSpeedFeetPerSecond )
            {
                // The value is not validated, so zero or negative speeds are stored as given.
                component.MoveSpeedFeetPerSecond = MoveSpeed;
                CommitUpdate( _objectHandle, _componentModel );
            }
        }
    }

    public class MobileSetMaxMoveSpeedModifierRequest : ComponentModelUpdateRequest
    {
        public float MaxMoveSpeedModifier;

        public override Type ComponentType { get { return typeof(MobileComponentModel); } }
        /// <summary>
        /// Unlike the other requests here, this change is not broadcast to users, though it is
        /// still committed every time.
        /// </summary>
        public override bool BroadcastToUsers { get { return false; } }

        protected override void ExecuteComponentUpdate( ThreadSafeObjectHandle _objectHandle, ObjectComponentModel _componentModel, ref ComponentUpdateResponse _response )
        {
            var component = _componentModel as MobileComponentModel;
            // The modifier is stored as given, with no clamp against the current speed.
            component.MaxMoveSpeedModifier = MaxMoveSpeedModifier;
            CommitUpdate( _objectHandle, _componentModel );
        }
    }

    public class ChangeWorldRequest : ComponentModelUpdateRequest
    {
        public string WorldName;

        public override Type ComponentType { get { return typeof( MobileComponentModel ); } }
        public override bool BroadcastToUsers { get { return true; } }

        protected override void ExecuteComponentUpdate( ThreadSafeObjectHandle _objectHandle, ObjectComponentModel _componentModel, ref ComponentUpdateResponse _response )
        {
            var component = _componentModel as MobileComponentModel;
            // This always commits, even when the world name is unchanged.
            component.LastWorld = WorldName;
            CommitUpdate( _objectHandle, _componentModel );
        }
    }

    public class SetMobileTypeRequest : ComponentModelUpdateRequest
    {
        public string MobileType;

        public override Type ComponentType { get { return typeof( MobileComponentModel ); } }
        public override bool BroadcastToUsers { get { return true; } }

        protected override void ExecuteComponentUpdate( ThreadSafeObjectHandle _objectHandle, ObjectComponentModel _componentModel, ref ComponentUpdateResponse _response )
        {
            var component = _componentModel as MobileComponentModel;
            // This always commits, even when the type is unchanged.
            component.MobileType = MobileType;
            CommitUpdate( _objectHandle, _componentModel );
        }
    }

    public class MobileSetBlockClientMovementRequest : ComponentModelUpdateRequest
    {
        public bool BlockClientMovement;

        public override Type ComponentType { get { return typeof( MobileComponentModel ); } }
        public override bool BroadcastToUsers { get { return true; } }

        protected override void ExecuteComponentUpdate( ThreadSafeObjectHandle _objectHandle, ObjectComponentModel _componentModel, ref ComponentUpdateResponse _response )
        {
            var component = _componentModel as MobileComponentModel;
            // Only a real change of the flag commits; setting true when the flag is already true
            // leaves the component untouched.
            if( BlockClientMovement != component.BlockClientMovement )
            {
                component.BlockClientMovement = BlockClientMovement;
                CommitUpdate( _objectHandle, _componentModel );
            }
        }
    }
}
