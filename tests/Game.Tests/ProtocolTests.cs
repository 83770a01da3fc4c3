// The protocol schema: the three embedded descriptors, their message classes and round trips.
using System.Linq;
using FENRATIA;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using NORSANIX;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test reads the descriptors generated from the embedded schema files, so any schema
    /// change surfaces here first.
    /// </summary>
    public class ProtocolTests
    {
        [Fact]
        public void DescriptorsLoadWithEveryType()
        {
            // These counts pin the schema's size, so adding or removing a message or enum fails
            // this test until the numbers are updated.
            Assert.Equal(240, ClientReflection.Descriptor.MessageTypes.Count);
            Assert.Equal(38, CommonReflection.Descriptor.EnumTypes.Count);
            Assert.Equal("MSGID", MessageIdReflection.Descriptor.EnumTypes.Single().Name);
            // A non-null Parser on every message descriptor means each one resolved to its
            // generated class.
            Assert.All(ClientReflection.Descriptor.MessageTypes, m => Assert.NotNull(m.Parser));
        }

        [Fact]
        public void MessageRoundTripsThroughItsParser()
        {
            // MsgId and Result are uint fields, so the enum values are cast.
            var sent = new G_Clt_OpResult { MsgId = (uint)MSGID.CltGtHeartbeat, Result = (uint)OpResult.PvpTooFast };
            var received = G_Clt_OpResult.Parser.ParseFrom(sent.ToByteArray());
            // The generated Equals compares field by field, so any field lost while serializing
            // fails here.
            Assert.Equal(sent, received);
            Assert.Equal((uint)OpResult.PvpTooFast, received.Result);
        }

        [Fact]
        public void EveryMessageIdHasItsMessageClass()
        {
            // Skips the zero value and any name ending in "Max", since neither names a message.
            var ids = MessageIdReflection.Descriptor.EnumTypes.Single().Values.Where(v => v.Number != 0 && !v.Name.EndsWith("Max"));
            // Each remaining id name must match a class of exactly that name in NORSANIX. The
            // names are collected so that one failure reports all missing classes.
            var missing = ids.Where(v => typeof(ClientReflection).Assembly.GetType("NORSANIX." + v.Name) == null).Select(v => v.Name).ToList();
            Assert.Empty(missing);
        }
    }
}
