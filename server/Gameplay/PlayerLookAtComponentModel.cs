/*
 * Stores the angle a player is looking at and sends it to other clients as a PlayerLookAtEntity;
 * UpdateLookAtRequest writes a new angle into the model.
 */
using System;
using ProtoBuf;

using ShardsMessages.RegionToClient;
using CoreUtil;



namespace Gameplay
{
    [ProtoContract]
    public class PlayerLookAtComponentModel : ObjectComponentModel
    {
        /// <summary>
        /// Has no ProtoMember attribute, so the angle is not part of this model's protobuf
        /// contract.
        /// </summary>
        [NonSerialized]
        protected Single lookAt;

        public override ObjectComponentModel.Category ModelCategory { get { return ObjectComponentModel.Category.LookAt; } }

        public Single LookAt { get { return lookAt; } set { lookAt = value; } }

        public override ComponentEntity BuildComponentEntity( ThreadSafeObjectHandle _targetAttachedObj, bool _isLocalPlayer, bool _isCreate )
        {
            // The local player receives no entity, so only other viewers get this player's look-at
            // angle.
            if (_isLocalPlayer )
            {
                return null;
            }

            return new PlayerLookAtEntity
            {
                LookAt = lookAt
            };
        }
    }

    class UpdateLookAtRequest : ComponentModelUpdateRequest
    {
        public     Single LookAtAngle;

        public override System.Type ComponentType { get { return typeof( PlayerLookAtComponentModel ); } }
        public         override bool   BroadcastToUsers { get { return true; } }
        protected override void ExecuteComponentUpdate( ThreadSafeObjectHandle _objectHandle,    ObjectComponentModel _componentModel,
                                                        ref ComponentUpdateResponse _response )
        {
            var model = _componentModel as PlayerLookAtComponentModel;
            model.LookAt = LookAtAngle;
        }


    }
}
