/*
 * Value structs describing a server: name, label, two HTTP key strings and an array of ip and uint
 * port pairs.
 */
namespace Gameplay.Net
{
    public struct AddrInfo
    {
        public string ip;
        public uint port;
    }

    public struct ServerInfo
    {
        public string name;
        public string label;
        public string httpAccessKey;
        public string httpKey;
        public AddrInfo[] addrs;
    }
}
