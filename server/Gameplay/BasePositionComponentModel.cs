/*
 * Abstract, protobuf-serialized base for position components that carries rotation, the id of the
 * enclosing container and an equipped flag; the two included subtypes are serialized through it
 * under tags 10 and 11.
 */
using CoreUtil;
using ShardEngineMath = CoreUtil.ShardEngineMath;
using ProtoBuf;
using ShardsMessages;

namespace Gameplay
{
    [ProtoContract]
    [ProtoInclude(10, typeof(WorldPositionComponentModel))]
    [ProtoInclude(11, typeof(MobilePositionComponentModel))]
    public abstract class BasePositionComponentModel : ObjectComponentModel
    {
        override public ObjectComponentModel.Category ModelCategory { get { return ObjectComponentModel.Category.Position; } }

        [ProtoMember(12)]
        protected ShardEngineMath.Vec3 rotation = ShardEngineMath.Vec3.Zero;
        public ShardEngineMath.Vec3 Rotation { get { return this.rotation; } set { this.rotation = value; } }

        /// <summary>
        /// A ContainerId of 0 means the object is in no container, and the container cache code
        /// treats 0 that way.
        /// </summary>
        [ProtoMember(14)]
        protected ulong containerId = 0;
        public ulong ContainerId { get { return this.containerId; } set { this.containerId = value; } }

        [ProtoMember(15)]
        protected bool isEquipped = false;
        public bool IsEquipped { get { return this.isEquipped; } set { this.isEquipped = value; } }
    }
}
