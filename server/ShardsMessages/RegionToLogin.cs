/*
 * Contracts for the handshake a region server sends to the login service. One form is for a server
 * in a cluster, identified by clusterId. The other is for a standalone server that also publishes
 * listing details: its name, mod, description, whitelist and visibility flags, and version.
 */
using ProtoBuf;

namespace ShardsMessages.RegionToLogin
{
    [ProtoContract]
    public class RegionLoginHandshakeMessage
    {
        public const string MessageName = "Login.RegionLoginHandshakeMessage";
        [ProtoMember(1)] public string serverAccessCode;
        [ProtoMember(2)] public string serverAddress;
        [ProtoMember(3)] public int port;
        [ProtoMember(4)] public string clusterId;
    }

    [ProtoContract]
    public class StandaloneRegionLoginHandshakeMessage
    {
        public const string MessageName = "Login.StandaloneRegionLoginHandshakeMessage";
        [ProtoMember(1)] public string serverAccessCode;
        [ProtoMember(2)] public string serverAddress;
        [ProtoMember(3)] public string serverName;
        [ProtoMember(4)] public string modName;
        [ProtoMember(5)] public string serverDescription;
        [ProtoMember(6)] public bool whitelistRequired;
        [ProtoMember(7)] public int port;
        [ProtoMember(8)] public bool serverListVisibility;
        [ProtoMember(9)] public string serverVersion;
    }
}
