/*
 * Wraps one script value for the client as a tagged subtype, so protobuf-net can carry differently
 * typed values in a single field. The base class lists each generic subclass with its own include
 * tag. CreateDynamic picks the subclass from a plain value's runtime type.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace ShardsMessages.RegionToClient
{
    /// <summary>A script value sent to the client: one of the typed subclasses.</summary>
    [ProtoContract]
    [ProtoInclude(10, typeof(ClientMessageData<string>))]
    [ProtoInclude(11, typeof(ClientMessageData<double>))]
    [ProtoInclude(12, typeof(ClientMessageData<bool>))]
    [ProtoInclude(13, typeof(ClientMessageData<long>))]
    [ProtoInclude(14, typeof(ClientMessageData<ulong>))]
    [ProtoInclude(15, typeof(ClientMessageData<CoreUtil.ShardEngineMath.Vec3>))]
    [ProtoInclude(16, typeof(ClientMessageData<ClientMessageData[]>))]
    [ProtoInclude(17, typeof(ClientMessageData<Dictionary<ClientMessageData, ClientMessageData>>))]
    public class ClientMessageData
    {
        /// <summary>Wraps a plain value; integers become long, other numbers double.</summary>
        public static ClientMessageData CreateDynamic(object _value)
        {
            // The type patterns are tried in order, and none of them matches null. A null argument
            // falls through to the throw, where _value.GetType() raises NullReferenceException
            // rather than ArgumentException.
            switch (_value)
            {
                case string s: return new ClientMessageData<string> { Value = s };
                case bool b: return new ClientMessageData<bool> { Value = b };
                case double d: return new ClientMessageData<double> { Value = d };
                // A float is widened to double. For example, 1.5f becomes
                // ClientMessageData<double> with Value 1.5.
                case float f: return new ClientMessageData<double> { Value = f };
                case long l: return new ClientMessageData<long> { Value = l };
                // An int widens to long, so CreateDynamic(7) and CreateDynamic(7L) give the same
                // subtype. A ulong keeps its own subtype (tag 14), so values above long.MaxValue
                // are not squeezed into a long.
                case int i: return new ClientMessageData<long> { Value = i };
                case ulong u: return new ClientMessageData<ulong> { Value = u };
                case CoreUtil.ShardEngineMath.Vec3 v: return new ClientMessageData<CoreUtil.ShardEngineMath.Vec3> { Value = v };
            }
            // Every other type throws here, including short, uint, decimal, arrays and
            // dictionaries. The array and dictionary subclasses (tags 16 and 17) must be
            // constructed directly.
            throw new ArgumentException("[ClientMessageData::CreateDynamic] Type unsupported " + _value.GetType());
        }
    }

    [ProtoContract]
    public class ClientMessageData<T> : ClientMessageData
    {
        /// <summary>
        /// Value is tag 1 inside each subtype's own nested message, so it does not clash with the
        /// include tags 10 to 17 on the base.
        /// </summary>
        [ProtoMember(1)] public T Value;
    }
}
