/*
 * Payloads that one region forwards to others inside SendRegionToRegionMessage. The base class has
 * no fields. ProtoInclude tags 10 and 11 record the subtype, so deserializing as the base returns
 * the concrete GlobalObjectMessage or RemoteObjectMessage.
 */
using ProtoBuf;

namespace ShardsMessages.RegionToRegion
{
    [ProtoContract]
    [ProtoInclude(10, typeof(GlobalObjectMessage))]
    [ProtoInclude(11, typeof(RemoteObjectMessage))]
    public class RegionToRegionMessage
    {
    }

    [ProtoContract]
    public class GlobalObjectMessage : RegionToRegionMessage
    {
        public const string MessageName = "Gameplay.GlobalObjectMessage";
        [ProtoMember(1)] public string Message;
        [ProtoMember(2)] public ulong TargetObject;
        [ProtoMember(3)] public byte[] MessageArgs;
    }

    [ProtoContract]
    public class RemoteObjectMessage : RegionToRegionMessage
    {
        public const string MessageName = "Gameplay.RemoteObjectMessage";
        [ProtoMember(1)] public string Message;
        [ProtoMember(2)] public CoreUtil.ShardEngineMath.Vec3 Location;
        [ProtoMember(3)] public float Range;
        [ProtoMember(4)] public byte[] MessageArgs;
    }
}
