/*
 * Protocol Buffers contracts for two "Gameplay." messages from the login service to a region. One
 * is a handoff naming a cluster address, port and user; the other is a handshake reply with a
 * success flag and a reason.
 */
using ProtoBuf;

namespace ShardsMessages.LoginToRegion
{
    [ProtoContract]
    public class ClusterHandoffMessage
    {
        public const string MessageName = "Gameplay.ClusterHandoffMessage";
        [ProtoMember(1)] public string ClusterAddress;
        [ProtoMember(2)] public int ClusterPort;
        [ProtoMember(3)] public string UserId;
    }

    [ProtoContract]
    public class ServerLoginHandshakeResponseMessage
    {
        public const string MessageName = "Gameplay.ServerLoginHandshakeResponseMessage";
        [ProtoMember(1)] public bool Success;
        [ProtoMember(2)] public string Reason;
    }
}
