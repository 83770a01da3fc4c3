/*
 * A single path node: a position and the server simulation time, in milliseconds, at which the
 * object reaches it.
 */
using CoreUtil;
using CoreUtil.ShardEngineMath;
using ShardsMessages;
using ShardsMessages.RegionToClient;

using Message = CoreUtil.CombinedMessageId;

namespace Gameplay
{
	[ProtoBuf.ProtoContract]
    public class PathElement
	{
		[ProtoBuf.ProtoMember(1)]
		public Vec3 NodePos;
		[ProtoBuf.ProtoMember(2)]
		public ulong ServerArrivalTimeMS;
	}
}
