/*
 * Keeps an object's world position and, through its base class, its rotation, container id and
 * equipped flag, and defines the requests that move, rotate, equip or re-container it. Requests
 * derived from BaseWorldPositionComponentUpdateRequest call SetPostUpdateData in
 * ExecuteComponentUpdate to record the old and new container and equipped state before overwriting
 * the model. Their PostUpdate then refreshes the world object cache and, when either value
 * changed, updates the container cache and sends Lua events to the containers involved.
 * RotationComponentUpdateRequest and ContainerPositionComponentUpdateRequest derive directly from
 * ComponentModelUpdateRequest and skip that container handling.
 */
using System;
using ProtoBuf;
using CoreUtil;
using ShardsMessages.RegionToClient;
using System.Diagnostics;
using Gameplay.PublicLua;
using Vec3 = CoreUtil.ShardEngineMath.Vec3;

namespace Gameplay
{
    [ProtoContract]
    public class WorldPositionComponentModel : BasePositionComponentModel
    {
        [ProtoMember( 20 )]
        protected Vec3 position;
        public virtual Vec3 Position { get { return position; } set { position = value; } }

        /// <summary>
        /// There is no local-player check here, so every viewer receives the entity.
        /// </summary>
        public override ComponentEntity BuildComponentEntity( ThreadSafeObjectHandle _targetAttachedObj, bool _isLocalPlayer, bool _isCreate )
        {
            return new WorldPositionEntity
            {
                WorldPos = position,
                Rotation = rotation,
                ContainerId = containerId,
                IsEquipped = isEquipped
            };
        }
    }


    /// <summary>
    /// Base class for world position update requests.  Updates the container cache and posts events when an object's container or equipped state changes.
    /// </summary>
    class BaseWorldPositionComponentUpdateRequest : ComponentModelUpdateRequest
    {
        /// <summary>
        /// These fields are captured by SetPostUpdateData during ExecuteComponentUpdate and read in
        /// PostUpdate; a container id of 0 means the object is in no container.
        /// </summary>
        protected ulong oldContainerId;
        protected ulong newContainerId;
        protected bool wasEquipped;
        protected bool isEquipped;
        /// <summary>
        /// Null when the request supplies no world position, as with the equip requests.
        /// </summary>
        protected Vec3? worldPosition;

        /// <summary>
        /// The cache update is queued on every call, even when containment is unchanged; only the
        /// container-cache and event work below depends on a change.
        /// </summary>
        protected override void PostUpdate( ThreadSafeObjectHandle _targetObject )
        {
            ObjectDatabase.Instance.EnqueueMessage(
                new UpdateWorldObjectCacheRequest
                {
                    WorldObject = _targetObject,
                    WorldPosition = worldPosition
                }, false
            );

            // A move between two different containers, or an equip toggle within one container,
            // passes this check.
            if( newContainerId == oldContainerId && isEquipped == wasEquipped )
                return; //no change

            LuaArgs args = new LuaArgs(new LuaTableItem[] { LuaTableItem.Create<LuaGameObj>(new LuaGameObj(_targetObject.ObjectId)) });
            // The old side is handled before the new. Example: unequipping from container 42 into
            // the world (old id 42 and equipped, new id 0) removes the object from 42's cache and
            // sends ItemUnequipped, and the new-side block is skipped because its id is 0.
            if( oldContainerId != 0 )
            {
                ContainerComponentModel.RemoveFromContainerCache( _targetObject, oldContainerId );
                if( wasEquipped )
                {
                    //notify old container that item has been unequipped       
                    ThreadSafeObjectHandle oldContainerObj;
                    ObjectDatabase.Instance.TryGetObjectById(oldContainerId, out oldContainerObj);
                    // The unequip event is sent only when the old container object can still be
                    // found; for an equipment container it goes to the handle GetContainer
                    // returns, otherwise to the container id itself.
                    if (oldContainerObj != null)
                    {
                        if (ObjectHelpers.IsEquipmentContainer(oldContainerObj))
                        {
                            var secureContainerHandle = ObjectHelpers.GetContainer(oldContainerObj);
                            if (secureContainerHandle != null)
                                ObjectHelpers.SendLuaEventToHandle(secureContainerHandle, LuaEventType.ItemUnequipped, string.Empty, args, false);
                        }
                        else
                        {
                            ObjectHelpers.SendLuaEventToObjectId(oldContainerId, LuaEventType.ItemUnequipped, string.Empty, args, false);
                        }
                    }
                        
                }
                else
                {
                    //notify old container that object has been removed
                    ObjectHelpers.SendLuaEventToObjectId( oldContainerId, LuaEventType.ContainerItemRemoved, string.Empty, args, false );
                }
            }

            // Mirrors the old-side block: it sends ItemEquipped when equipped, again only if the
            // container object is found, and ContainerItemAdded otherwise.
            if( newContainerId != 0 )
            {
                ContainerComponentModel.AddToContainerCache( _targetObject );
                if( isEquipped )
                {
                    //notify new container that item has been equipped          
                    ThreadSafeObjectHandle newContainerObj;
                    ObjectDatabase.Instance.TryGetObjectById(newContainerId, out newContainerObj);
                    if (newContainerObj != null)
                    {
                        if (ObjectHelpers.IsEquipmentContainer(newContainerObj))
                        {
                            var secureContainerHandle = ObjectHelpers.GetContainer(newContainerObj);
                            if (secureContainerHandle != null)
                                ObjectHelpers.SendLuaEventToHandle(secureContainerHandle, LuaEventType.ItemEquipped, string.Empty, args, false);
                        }
                        else
                        {
                            ObjectHelpers.SendLuaEventToObjectId(newContainerId, LuaEventType.ItemEquipped, string.Empty, args, false);
                        }
                    }
      
                }
                else
                {
                    //notify new container that object has been added
                    ObjectHelpers.SendLuaEventToObjectId( newContainerId, LuaEventType.ContainerItemAdded, string.Empty, args, false );
                }
            }
        }

        /// <summary>
        /// Must run before the model is overwritten, while the old values can still be read;
        /// PostUpdate reads all five.
        /// </summary>
        protected void SetPostUpdateData( bool _wasEquipped, ulong _oldContainerId, bool _isEquipped, ulong _newContainerId, Vec3? _worldPosition )
        {
            wasEquipped = _wasEquipped;
            oldContainerId = _oldContainerId;
            isEquipped = _isEquipped;
            newContainerId = _newContainerId;
            worldPosition = _worldPosition;
        }
    }

    /// <summary>
    /// Places the object loose in the world at NewPos, with container 0 and not equipped.
    /// </summary>
    class WorldPositionComponentUpdateRequest : BaseWorldPositionComponentUpdateRequest
    {
        public Vec3 NewPos;

        public override bool BroadcastToUsers { get { return true; } }
        public override System.Type ComponentType { get { return typeof( WorldPositionComponentModel ); } }
        protected override void ExecuteComponentUpdate( ThreadSafeObjectHandle _objectHandle, ObjectComponentModel _componentModel,
                                                        ref ComponentUpdateResponse _response )
        {
            var model = _componentModel as WorldPositionComponentModel;

            // The old state is captured first because the next three lines replace it.
            SetPostUpdateData( model.IsEquipped, model.ContainerId, false, 0, NewPos );

            model.Position = NewPos;
            model.ContainerId = 0;
            model.IsEquipped = false;

            CommitUpdate( _objectHandle, _componentModel );
        }

        /// <summary>
        /// A mobile object leaving a container has its position component replaced by a
        /// MobilePositionComponentModel that starts at its current world position; this runs before
        /// the collision refresh and before the base cache update and container events.
        /// </summary>
        protected override void PostUpdate(ThreadSafeObjectHandle _targetObject)
        {
            if (oldContainerId != 0 && ObjectHelpers.IsMobile(_targetObject))
            {
                Vec3? worldPosition = ObjectHelpers.GetWorldPosition(_targetObject);
                if (worldPosition != null)
                {
                    MobilePositionComponentModel newMobilePositionModel = new MobilePositionComponentModel()
                    {
                        Origin = worldPosition.Value
                    };

                    _targetObject.DynamicReplaceComponent(newMobilePositionModel, _targetObject.ShouldPersist(newMobilePositionModel));
                }
            }
            GameplayCollision.UpdateCollisionForObject( _targetObject );
            base.PostUpdate(_targetObject);
        }
    }

    /// <summary>
    /// Changes only the rotation; its PostUpdate refreshes collision and does no container or cache
    /// work.
    /// </summary>
    class RotationComponentUpdateRequest : ComponentModelUpdateRequest
    {
        public Vec3 NewRotation;

        public override bool BroadcastToUsers { get { return true; } }
        public override System.Type ComponentType { get { return typeof( WorldPositionComponentModel ); } }

        protected override void ExecuteComponentUpdate( ThreadSafeObjectHandle _objectHandle, ObjectComponentModel _componentModel,
                                                        ref ComponentUpdateResponse _response )
        {
            var model = _componentModel as WorldPositionComponentModel;
            model.Rotation = NewRotation;
            CommitUpdate( _objectHandle, _componentModel );
        }

        protected override void PostUpdate(ThreadSafeObjectHandle _targetObject)
        {
            GameplayCollision.UpdateCollisionForObject(_targetObject);
        }
    }

    /// <summary>
    /// Changes Position alone and leaves the container id and equipped flag as they are, so no
    /// container events or cache updates follow.
    /// </summary>
    class ContainerPositionComponentUpdateRequest : ComponentModelUpdateRequest
    {
        public Vec3 NewPos;

        public override bool BroadcastToUsers { get { return true; } }
        public override System.Type ComponentType { get { return typeof( WorldPositionComponentModel ); } }
        protected override void ExecuteComponentUpdate( ThreadSafeObjectHandle _objectHandle, ObjectComponentModel _componentModel,
                                                        ref ComponentUpdateResponse _response )
        {
            var model = _componentModel as WorldPositionComponentModel;

            model.Position = NewPos;
            CommitUpdate( _objectHandle, _componentModel );
        }
    }

    /// <summary>
    /// Equips the object to EquipperId without changing its position; a null world position is
    /// passed to PostUpdate.
    /// </summary>
    class EquipObjectRequest : BaseWorldPositionComponentUpdateRequest
    {
        public ulong EquipperId;

        public override bool BroadcastToUsers { get { return true; } }
        public override System.Type ComponentType { get { return typeof( WorldPositionComponentModel ); } }
        protected override void ExecuteComponentUpdate( ThreadSafeObjectHandle _objectHandle, ObjectComponentModel _componentModel,
                                                        ref ComponentUpdateResponse _response )
        {
            var model = _componentModel as WorldPositionComponentModel;

            SetPostUpdateData( model.IsEquipped, model.ContainerId, true, EquipperId, null );

            model.ContainerId = EquipperId;
            model.IsEquipped = true;

            CommitUpdate( _objectHandle, _componentModel );
        }

        public EquipObjectRequest( ulong _equipperId )
        {
            EquipperId = _equipperId;
        }
    }

    /// <summary>
    /// Works like EquipObjectRequest but also sets Position.
    /// </summary>
    class EquipObjectWithLocRequest : BaseWorldPositionComponentUpdateRequest
    {
        public ulong EquipperId;
        public Vec3 Position;

        public override bool BroadcastToUsers { get { return true; } }
        public override System.Type ComponentType { get { return typeof( WorldPositionComponentModel ); } }
        protected override void ExecuteComponentUpdate( ThreadSafeObjectHandle _objectHandle, ObjectComponentModel _componentModel,
                                                        ref ComponentUpdateResponse _response )
        {
            var model = _componentModel as WorldPositionComponentModel;

            SetPostUpdateData( model.IsEquipped, model.ContainerId, true, EquipperId, null );

            model.ContainerId = EquipperId;
            model.Position = Position;
            model.IsEquipped = true;

            CommitUpdate( _objectHandle, _componentModel );
        }

        public EquipObjectWithLocRequest( ulong _equipperId, Vec3 _position )
        {
            EquipperId = _equipperId;
            Position = _position;
        }
    }

    /// <summary>
    /// Moves the object into ContainerId at Position, unequipped; an id of 0 places it in the
    /// world.
    /// </summary>
    class SetContainerIdRequest : BaseWorldPositionComponentUpdateRequest
    {
        public ulong ContainerId;
        public Vec3 Position;

        public override bool BroadcastToUsers { get { return true; } }
        public override System.Type ComponentType { get { return typeof( WorldPositionComponentModel ); } }
        protected override void ExecuteComponentUpdate( ThreadSafeObjectHandle _objectHandle, ObjectComponentModel _componentModel,
                                                        ref ComponentUpdateResponse _response )
        {
            var model = _componentModel as WorldPositionComponentModel;

            // A world position is passed to PostUpdate only when the target id is 0; for any other
            // container it passes null.
            SetPostUpdateData( model.IsEquipped, model.ContainerId, false, ContainerId, ContainerId == 0 ? (Vec3?)Position : null );

            model.ContainerId = ContainerId;
            model.Position = Position;
            model.IsEquipped = false;

            CommitUpdate( _objectHandle, _componentModel );
        }

        protected override void PostUpdate(ThreadSafeObjectHandle _targetObject)
        {
            // The owning user, if there is one, is told to drop the object before the base
            // container handling runs.
            User owningUser = _targetObject.GetOwnedUser();
            if (owningUser != null)
            {
                owningUser.EnqueueMessage(new RemoveOwnedObjectMessage() { TargetObject = _targetObject }, false);
            }
            base.PostUpdate(_targetObject);
        }

        /// <summary>
        /// Rejects the request, with a warning, when no object with the container id can be found.
        /// Id 0 (out to the world) needs no container.
        /// </summary>
        protected override bool ValidateRequest(ThreadSafeObjectHandle _targetHandle)
        {
            if (base.ValidateRequest(_targetHandle) == false) return false;

            ThreadSafeObjectHandle containerHandle = null;
            ObjectDatabase.Instance.TryGetObjectById(ContainerId, out containerHandle);
            if( ContainerId != 0 && containerHandle == null )
            {
                ShardEngineDebug.DebugLog( System.Diagnostics.TraceEventType.Warning, "[SetContainerIdRequest::ValidateRequest] Request failed. Container no longer exists TargetId: " + _targetHandle.ObjectId + ", ContainerId: " + ContainerId );
                return false;
            }

            return true;
        }

        public SetContainerIdRequest( ulong _containerId, Vec3 _position )
        {
            ContainerId = _containerId;
            Position = _position;
        }
    }
}
