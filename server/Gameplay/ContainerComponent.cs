/*
 * Tracks which objects sit inside a container object, as a runtime, non-serialized list of
 * handles. The static helpers find the container through ObjectHelpers.GetContainer or by an
 * explicit old container id. They never edit the list directly: they enqueue an
 * UpdateContainerRequest on the container's handle, whose ExecuteComponentUpdate then adds or
 * removes the handle. Adds skip duplicates, and removing an absent handle does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreUtil;
using ProtoBuf;
using ShardsMessages;
using ShardsMessages.RegionToClient;

namespace Gameplay
{
    [ProtoContract]
    public class ContainerComponentModel : ObjectComponentModel
    {
        [NonSerialized]
        protected List<ThreadSafeObjectHandle> containedObjects = new List<ThreadSafeObjectHandle>();
        public List<ThreadSafeObjectHandle> ContainedObjects
        {
            // The list is recreated on demand when it is null, so readers never get null even if
            // the field was left unset.
            get
            {
                if( containedObjects == null )
                    containedObjects = new List<ThreadSafeObjectHandle>();
                return containedObjects;
            }
            set
            {
                this.containedObjects = value;
            }
        }

        override public Category ModelCategory { get { return Category.Container; } }

        public static bool AddToContainerCache( ThreadSafeObjectHandle _handle )
        {
            ThreadSafeObjectHandle containerObjectHandle = ObjectHelpers.GetContainer( _handle );
            // True means only that the add was queued; the list changes when the container
            // processes the message.
            if( containerObjectHandle != null )
            {
                containerObjectHandle.EnqueueInstanceMessage( new UpdateContainerRequest() { IsAdd = true, ContainedObject = _handle } );
                return true;
            }
            else
            {
                // warn if we can not find the object this one is supposed to be in.
                ulong containerId = 0;
                // Only a position model with a non-zero ContainerId earns the warning; objects
                // that are in no container return false quietly.
                bool foundContainerId = _handle.ExecuteReadOnly<BasePositionComponentModel>( ( model ) => containerId = model.ContainerId );
                if( foundContainerId && containerId != 0 )
                {
                    ShardEngineDebug.DebugLog( System.Diagnostics.TraceEventType.Warning, "[GameplaySimulation][AddToContainerCache] Object is inside a container that does not exist in the world. " + ObjectHelpers.GetName( _handle ) + " (" + _handle.ObjectId + "), ContainerId: " + containerId );
                }
            }

            return false;
        }
            
        public static void RemoveFromContainerCache( ThreadSafeObjectHandle _handle, ulong _oldContainerId = 0 )
        {
            ThreadSafeObjectHandle containerObjectHandle = null;
            // A non-zero _oldContainerId targets that container by id. This lets a caller remove
            // the object from where it was after its ContainerId already points elsewhere: an
            // object moved from container 42 to 77 passes 42.
            if( _oldContainerId != 0 )
            {
                ObjectDatabase.Instance.TryGetObjectById( _oldContainerId, out containerObjectHandle );
            }
            else
            {
                containerObjectHandle = ObjectHelpers.GetContainer( _handle );
            }

            if( containerObjectHandle != null )
            {
                containerObjectHandle.EnqueueInstanceMessage( new UpdateContainerRequest() { IsAdd = false, ContainedObject = _handle } );
            }
        }
    }

    class UpdateContainerRequest : ComponentModelUpdateRequest
    {
        public bool IsAdd;
        public ThreadSafeObjectHandle ContainedObject;

        public override Type ComponentType { get { return typeof( ContainerComponentModel ); } }

        override public bool BroadcastToUsers { get { return false; } }

        protected override void ExecuteComponentUpdate( ThreadSafeObjectHandle _objectHandle, ObjectComponentModel _componentModel, ref ComponentUpdateResponse _response )
        {
            var component = _componentModel as ContainerComponentModel;
            if( IsAdd )
            { // only add if not already inside the component (shouldn't actually happen, but being paranoid).
                // Contains is a linear scan, so each add costs time proportional to the number of
                // contained objects.
                if( component.ContainedObjects.Contains( ContainedObject ) == false )
                {
                    component.ContainedObjects.Add( ContainedObject );
                }
            }
            else
            {
                component.ContainedObjects.Remove( ContainedObject );
            }
        }
    }
}
