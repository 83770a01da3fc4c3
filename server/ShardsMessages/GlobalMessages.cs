/*
 * A "Global." named Protocol Buffers message carrying one reason string.
 */
using ProtoBuf;

namespace ShardsMessages.GlobalMessages
{
    [ProtoContract]
    public class PanicMessage
    {
        public const string MessageName = "Global.PanicMessage";
        [ProtoMember(1)] public string Reason;
    }
}
