/*
 * Stores an object's collision bounds as a list of Rect3 boxes, sends them to clients as a
 * CollisionEntity, and replaces them through UpdateCollisionBoundsRequest. The request empties and
 * refills the component's list, marks its cached size stale, commits, and is broadcast to users.
 * In PostUpdate it has GameplayCollision refresh the object's collision. CreateFromXML turns one
 * template element into a Rect3 and reports parse failures as TemplateParseException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreUtil;
using ShardEngineMath = CoreUtil.ShardEngineMath;
using ProtoBuf;
using ShardsMessages;
using ShardsMessages.RegionToClient;
using ShardsXML.TagDefinitions;

namespace Gameplay
{
    [ProtoContract]
    class CollisionComponentModel : ObjectComponentModel
    {
        override public ObjectComponentModel.Category ModelCategory { get { return ObjectComponentModel.Category.Collision; } }

        [ProtoMember(10)]
        protected List<ShardEngineMath.Rect3> bounds = new List<ShardEngineMath.Rect3>();
        public List<ShardEngineMath.Rect3> Bounds { get { return this.bounds; } set { this.bounds = value; } }

        /// <summary>
        /// This is the same size cache as the account-property component: it is valid only while
        /// the dirty flag is false, and it starts dirty.
        /// </summary>
        [NonSerialized]
        int m_DataSize = 0;
        [NonSerialized]
        bool m_DataSizeDirty = true;

        override public int DataSize() { return m_DataSize; }
        override public void SetDataSize(int value) { m_DataSize = value; m_DataSizeDirty = false; }
        override public bool IsDataSizeDirty() { return m_DataSizeDirty; }
        override public void SetDataSizeDirty() { m_DataSizeDirty = true; }

        override public ComponentEntity BuildComponentEntity( ThreadSafeObjectHandle _targetAttachedObj, bool _isLocalPlayer, bool _isCreate )
        {
            var collisionEntity = new CollisionEntity();
            // ToArray gives the entity its own array, so later edits to Bounds do not change an
            // entity that has already been built.
            collisionEntity.CollisionBounds = bounds.ToArray();
            return collisionEntity;
        }


        public static ShardEngineMath.Rect3 CreateFromXML( ObjectTagsObjectTagCollisionBounds xmlElement )
        {
            try
            {
                return new ShardEngineMath.Rect3( xmlElement.Value );
            }
            catch( Exception e )
            {
                // Any exception from the Rect3 string constructor is rethrown as
                // TemplateParseException with the inner message in its text; the original
                // exception object is not attached.
                throw new TemplateParseException( "Failed to parse local collision bounds element. " + e.Message );
            }
        }

        public static ShardEngineMath.Rect3 ConvertToRect( ShardEngineMath.Vec3 _center, ShardEngineMath.Vec3 _size, ShardEngineMath.Vec3 _rotation )
        {
            return new ShardEngineMath.Rect3( new ShardEngineMath.Vec3[ 8 ] );
        }
    }

    class UpdateCollisionBoundsRequest : ComponentModelUpdateRequest
    {
        public List<ShardEngineMath.Rect3> NewBounds;

        public override bool BroadcastToUsers { get { return true; } }
        public override Type ComponentType { get { return typeof( CollisionComponentModel ); } }

        protected override void ExecuteComponentUpdate( ThreadSafeObjectHandle _objectHandle, ObjectComponentModel _componentModel, ref ComponentUpdateResponse _response )
        {
            var component = _componentModel as CollisionComponentModel;
            // The list is emptied and refilled in place rather than replaced, so code holding the
            // Bounds list keeps seeing the current contents. A null NewBounds makes the loop throw
            // after the clear has already run.
            component.Bounds.Clear();
            foreach( var bounds in NewBounds )
            {
                component.Bounds.Add( bounds );
            }

            component.SetDataSizeDirty();
            CommitUpdate( _objectHandle, _componentModel );
        }

        public UpdateCollisionBoundsRequest( List<ShardEngineMath.Rect3> _bounds )
            : base()
        {
            this.NewBounds = _bounds;
        }

        protected override void PostUpdate( ThreadSafeObjectHandle _targetObject )
        {
            GameplayCollision.UpdateCollisionForObject( _targetObject );
        }
    }
}
