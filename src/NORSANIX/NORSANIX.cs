/*
 * Defines two protobuf messages. MSG_RaffleCount is a flat record of six unsigned counters, and
 * G_Clt_ActorRaffle carries a Clear flag, a repeated list of MSG_RaffleCount entries and three
 * repeated uint lists. Each class serializes through the buffer-based path: WriteTo and
 * MergeFrom(CodedInputStream) hand the message to the stream, which calls back into
 * InternalWriteTo or InternalMergeFrom. CalculateSize has to match, byte for byte, what
 * InternalWriteTo emits, because nested messages are length-prefixed with that size. Scalars at
 * their zero default are never written, so a decoded message cannot tell an explicit zero from an
 * absent field.
 */
using System;

namespace NORSANIX
{
    #region Messages
    /// <summary>
    /// Holds six uint fields numbered 1 to 6, each encoded as a varint. It is used as a message on
    /// its own and as the element type of G_Clt_ActorRaffle.Counts, where each entry is written
    /// length-prefixed under tag 18.
    /// </summary>
    public sealed class MSG_RaffleCount : Google.Protobuf.IMessage<MSG_RaffleCount>, Google.Protobuf.IBufferMessage
    {
        /// <summary>
        /// Shared parser whose factory returns a fresh empty instance on every parse;
        /// InternalMergeFrom then fills that instance from the input.
        /// </summary>
        private static readonly Google.Protobuf.MessageParser<MSG_RaffleCount> _parser = new Google.Protobuf.MessageParser<MSG_RaffleCount>(() => new MSG_RaffleCount());
        /// <summary>
        /// Collects fields read with a tag this class does not match. It stays null until such a
        /// field arrives and is written back after the known fields, so that data survives a
        /// parse-and-write round trip.
        /// </summary>
        private Google.Protobuf.UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public static Google.Protobuf.MessageParser<MSG_RaffleCount> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public static Google.Protobuf.Reflection.MessageDescriptor Descriptor {
            // Resolves by position 39 in the ClientReflection descriptor's message list, so the
            // result depends on this class keeping that place there.
            get { return global::NORSANIX.ClientReflection.Descriptor.MessageTypes[39]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor {
            // The explicit interface form forwards to the static descriptor, so code reaching the
            // message through IMessage sees the same descriptor.
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public MSG_RaffleCount() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public MSG_RaffleCount(MSG_RaffleCount other) : this() {
            // The scalar fields are value types, so plain assignment gives the copy independent
            // values. Unknown fields are cloned separately so the two messages do not share that
            // set.
            gachaId_ = other.gachaId_;
            freeCount_ = other.freeCount_;
            limitTen_ = other.limitTen_;
            limitOne_ = other.limitOne_;
            total_ = other.total_;
            raffleCountLeft_ = other.raffleCountLeft_;
            _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public MSG_RaffleCount Clone() {
            // Clone goes entirely through the copy constructor, so any field added to the class
            // must also be copied there or clones will silently lose it.
            return new MSG_RaffleCount(this);
        }

        /// <summary>Field number for the "GachaId" field.</summary>
        public const int GachaIdFieldNumber = 1;
        private uint gachaId_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public uint GachaId {
            get { return gachaId_; }
            set {
                gachaId_ = value;
            }
        }

        /// <summary>Field number for the "FreeCount" field.</summary>
        public const int FreeCountFieldNumber = 2;
        private uint freeCount_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public uint FreeCount {
            get { return freeCount_; }
            set {
                freeCount_ = value;
            }
        }

        /// <summary>Field number for the "LimitTen" field.</summary>
        public const int LimitTenFieldNumber = 3;
        private uint limitTen_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public uint LimitTen {
            get { return limitTen_; }
            set {
                limitTen_ = value;
            }
        }

        /// <summary>Field number for the "LimitOne" field.</summary>
        public const int LimitOneFieldNumber = 4;
        private uint limitOne_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public uint LimitOne {
            get { return limitOne_; }
            set {
                limitOne_ = value;
            }
        }

        /// <summary>Field number for the "Total" field.</summary>
        public const int TotalFieldNumber = 5;
        private uint total_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public uint Total {
            get { return total_; }
            set {
                total_ = value;
            }
        }

        /// <summary>Field number for the "RaffleCountLeft" field.</summary>
        public const int RaffleCountLeftFieldNumber = 6;
        private uint raffleCountLeft_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public uint RaffleCountLeft {
            get { return raffleCountLeft_; }
            set {
                raffleCountLeft_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public override bool Equals(object other) {
            // The as cast turns any argument that is not a MSG_RaffleCount into null, which the
            // typed overload then reports as unequal.
            return Equals(other as MSG_RaffleCount);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public bool Equals(MSG_RaffleCount other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            // Fields are compared in field-number order, and the first mismatch returns false.
            // Unknown fields take part as well, and the static Equals treats two null sets as
            // equal.
            if (GachaId != other.GachaId) return false;
            if (FreeCount != other.FreeCount) return false;
            if (LimitTen != other.LimitTen) return false;
            if (LimitOne != other.LimitOne) return false;
            if (Total != other.Total) return false;
            if (RaffleCountLeft != other.RaffleCountLeft) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public override int GetHashCode() {
            // Starts at 1 and XORs in each non-zero field, so a zero field leaves the hash as if
            // the field were absent, consistent with serialization. For example, GachaId 5 with
            // every other field zero gives 1 ^ 5 = 4, since a uint hashes to its own value.
            int hash = 1;
            if (GachaId != 0) hash ^= GachaId.GetHashCode();
            if (FreeCount != 0) hash ^= FreeCount.GetHashCode();
            if (LimitTen != 0) hash ^= LimitTen.GetHashCode();
            if (LimitOne != 0) hash ^= LimitOne.GetHashCode();
            if (Total != 0) hash ^= Total.GetHashCode();
            if (RaffleCountLeft != 0) hash ^= RaffleCountLeft.GetHashCode();
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public override string ToString() {
            // Renders the message as JSON text through the library's diagnostic formatter, for
            // logging and debugging rather than for wire use.
            return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public void WriteTo(Google.Protobuf.CodedOutputStream output) {
            // Passes this message to the stream, which calls back into InternalWriteTo below with
            // a write context.
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        void Google.Protobuf.IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output) {
            // Each field is written only when non-zero: first a one-byte tag equal to (field
            // number << 3) | 0 for the varint wire type, so 8, 16, 24, 32, 40 and 48 stand for
            // fields 1 to 6, then the value as a varint.
            if (GachaId != 0) {
                output.WriteRawTag(8);
                output.WriteUInt32(GachaId);
            }
            if (FreeCount != 0) {
                output.WriteRawTag(16);
                output.WriteUInt32(FreeCount);
            }
            if (LimitTen != 0) {
                output.WriteRawTag(24);
                output.WriteUInt32(LimitTen);
            }
            if (LimitOne != 0) {
                output.WriteRawTag(32);
                output.WriteUInt32(LimitOne);
            }
            if (Total != 0) {
                output.WriteRawTag(40);
                output.WriteUInt32(Total);
            }
            if (RaffleCountLeft != 0) {
                output.WriteRawTag(48);
                output.WriteUInt32(RaffleCountLeft);
            }
            // Unknown fields are emitted last, after all recognised fields, in the form in which
            // they were read.
            if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public int CalculateSize() {
            // Mirrors InternalWriteTo step for step: each non-zero field costs one tag byte plus
            // its varint length. For example, GachaId = 300 needs two varint bytes because 300 is
            // at least 128, so it adds 1 + 2 = 3, and a message with only that field set is 3
            // bytes long.
            int size = 0;
            if (GachaId != 0) {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeUInt32Size(GachaId);
            }
            if (FreeCount != 0) {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeUInt32Size(FreeCount);
            }
            if (LimitTen != 0) {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeUInt32Size(LimitTen);
            }
            if (LimitOne != 0) {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeUInt32Size(LimitOne);
            }
            if (Total != 0) {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeUInt32Size(Total);
            }
            if (RaffleCountLeft != 0) {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeUInt32Size(RaffleCountLeft);
            }
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public void MergeFrom(MSG_RaffleCount other) {
            // A null source leaves this message unchanged.
            if (other == null) {
                return;
            }
            // Only non-zero source fields overwrite, so a merge can change a value but never reset
            // it to 0. Fields that are zero in the source keep whatever this message already held.
            if (other.GachaId != 0) {
                GachaId = other.GachaId;
            }
            if (other.FreeCount != 0) {
                FreeCount = other.FreeCount;
            }
            if (other.LimitTen != 0) {
                LimitTen = other.LimitTen;
            }
            if (other.LimitOne != 0) {
                LimitOne = other.LimitOne;
            }
            if (other.Total != 0) {
                Total = other.Total;
            }
            if (other.RaffleCountLeft != 0) {
                RaffleCountLeft = other.RaffleCountLeft;
            }
            // Unknown fields from both sides are combined instead of one set replacing the other.
            _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public void MergeFrom(Google.Protobuf.CodedInputStream input) {
            // Reads by delegating to InternalMergeFrom. Fields present in the input overwrite
            // current values, and fields absent from it are left as they were.
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref Google.Protobuf.ParseContext input) {
            uint tag;
            // ReadTag returns 0 at the end of the current message or input, which ends the loop.
            // If a tag appears twice, the later value wins because each case assigns rather than
            // accumulates.
            while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
                default:
                    // Any tag not matched below, including a known field number arriving with
                    // another wire type (tag 10 for field 1, for example), is kept in
                    // _unknownFields rather than dropped.
                    _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 8: {
                    GachaId = input.ReadUInt32();
                    break;
                }
                case 16: {
                    FreeCount = input.ReadUInt32();
                    break;
                }
                case 24: {
                    LimitTen = input.ReadUInt32();
                    break;
                }
                case 32: {
                    LimitOne = input.ReadUInt32();
                    break;
                }
                case 40: {
                    Total = input.ReadUInt32();
                    break;
                }
                case 48: {
                    RaffleCountLeft = input.ReadUInt32();
                    break;
                }
            }
            }
        }

    }

    /// <summary>
    /// Holds a bool at field 1, a repeated MSG_RaffleCount list at field 2 and three repeated uint
    /// lists at fields 3 to 5. Only the bool is a scalar, so most of its merge and parse behaviour
    /// is list appending.
    /// </summary>
    public sealed class G_Clt_ActorRaffle : Google.Protobuf.IMessage<G_Clt_ActorRaffle>, Google.Protobuf.IBufferMessage
    {
        private static readonly Google.Protobuf.MessageParser<G_Clt_ActorRaffle> _parser = new Google.Protobuf.MessageParser<G_Clt_ActorRaffle>(() => new G_Clt_ActorRaffle());
        private Google.Protobuf.UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public static Google.Protobuf.MessageParser<G_Clt_ActorRaffle> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public static Google.Protobuf.Reflection.MessageDescriptor Descriptor {
            // Resolves by position 40 in the same ClientReflection message list, right after
            // MSG_RaffleCount's position 39.
            get { return global::NORSANIX.ClientReflection.Descriptor.MessageTypes[40]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public G_Clt_ActorRaffle() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public G_Clt_ActorRaffle(G_Clt_ActorRaffle other) : this() {
            clear_ = other.clear_;
            // Each of the four lists gets a new instance via Clone, so adding to or removing from
            // the copy's lists leaves the source's lists untouched.
            counts_ = other.counts_.Clone();
            gachaList_ = other.gachaList_.Clone();
            gachaTime_ = other.gachaTime_.Clone();
            gacheEndTime_ = other.gacheEndTime_.Clone();
            _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public G_Clt_ActorRaffle Clone() {
            return new G_Clt_ActorRaffle(this);
        }

        /// <summary>Field number for the "Clear" field.</summary>
        public const int ClearFieldNumber = 1;
        private bool clear_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public bool Clear {
            get { return clear_; }
            set {
                clear_ = value;
            }
        }

        /// <summary>Field number for the "Counts" field.</summary>
        public const int CountsFieldNumber = 2;
        /// <summary>
        /// Codec for field 2. Tag 18 is (2 &lt;&lt; 3) | 2, the length-delimited wire type, so each
        /// element is written as its own tag, then a length taken from
        /// MSG_RaffleCount.CalculateSize, then its bytes; elements are read back with
        /// MSG_RaffleCount.Parser.
        /// </summary>
        private static readonly Google.Protobuf.FieldCodec<global::NORSANIX.MSG_RaffleCount> _repeated_counts_codec
            = Google.Protobuf.FieldCodec.ForMessage(18, global::NORSANIX.MSG_RaffleCount.Parser);
        /// <summary>
        /// The list is readonly and exposed without a setter, so callers edit its contents in place
        /// instead of swapping in a different list.
        /// </summary>
        private readonly Google.Protobuf.Collections.RepeatedField<global::NORSANIX.MSG_RaffleCount> counts_ = new Google.Protobuf.Collections.RepeatedField<global::NORSANIX.MSG_RaffleCount>();
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public Google.Protobuf.Collections.RepeatedField<global::NORSANIX.MSG_RaffleCount> Counts {
            get { return counts_; }
        }

        /// <summary>Field number for the "GachaList" field.</summary>
        public const int GachaListFieldNumber = 3;
        /// <summary>
        /// Tag 26 is field 3 with the length-delimited wire type, so the list is written packed:
        /// one tag, one byte count, then every value as a varint back to back.
        /// </summary>
        private static readonly Google.Protobuf.FieldCodec<uint> _repeated_gachaList_codec
            = Google.Protobuf.FieldCodec.ForUInt32(26);
        private readonly Google.Protobuf.Collections.RepeatedField<uint> gachaList_ = new Google.Protobuf.Collections.RepeatedField<uint>();
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public Google.Protobuf.Collections.RepeatedField<uint> GachaList {
            get { return gachaList_; }
        }

        /// <summary>Field number for the "GachaTime" field.</summary>
        public const int GachaTimeFieldNumber = 4;
        /// <summary>
        /// Uses the same packed scheme as GachaList, with tag 34 for field 4.
        /// </summary>
        private static readonly Google.Protobuf.FieldCodec<uint> _repeated_gachaTime_codec
            = Google.Protobuf.FieldCodec.ForUInt32(34);
        private readonly Google.Protobuf.Collections.RepeatedField<uint> gachaTime_ = new Google.Protobuf.Collections.RepeatedField<uint>();
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public Google.Protobuf.Collections.RepeatedField<uint> GachaTime {
            get { return gachaTime_; }
        }

        /// <summary>Field number for the "GacheEndTime" field.</summary>
        public const int GacheEndTimeFieldNumber = 5;
        /// <summary>
        /// Tag 42 is field 5, packed in the same way as the other uint lists.
        /// </summary>
        private static readonly Google.Protobuf.FieldCodec<uint> _repeated_gacheEndTime_codec
            = Google.Protobuf.FieldCodec.ForUInt32(42);
        private readonly Google.Protobuf.Collections.RepeatedField<uint> gacheEndTime_ = new Google.Protobuf.Collections.RepeatedField<uint>();
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public Google.Protobuf.Collections.RepeatedField<uint> GacheEndTime {
            get { return gacheEndTime_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public override bool Equals(object other) {
            return Equals(other as G_Clt_ActorRaffle);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public bool Equals(G_Clt_ActorRaffle other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            // Lists compare element by element in order, so the same values in a different order
            // make the messages unequal.
            if (Clear != other.Clear) return false;
            if(!counts_.Equals(other.counts_)) return false;
            if(!gachaList_.Equals(other.gachaList_)) return false;
            if(!gachaTime_.Equals(other.gachaTime_)) return false;
            if(!gacheEndTime_.Equals(other.gacheEndTime_)) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public override int GetHashCode() {
            int hash = 1;
            // The bool contributes only when true, while the four lists are XORed in every time,
            // whether empty or not.
            if (Clear != false) hash ^= Clear.GetHashCode();
            hash ^= counts_.GetHashCode();
            hash ^= gachaList_.GetHashCode();
            hash ^= gachaTime_.GetHashCode();
            hash ^= gacheEndTime_.GetHashCode();
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public override string ToString() {
            return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public void WriteTo(Google.Protobuf.CodedOutputStream output) {
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        void Google.Protobuf.IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output) {
            // Clear is written as tag 8 and a single bool byte only when true. The lists then
            // follow in field-number order, each through its own codec.
            if (Clear != false) {
                output.WriteRawTag(8);
                output.WriteBool(Clear);
            }
            counts_.WriteTo(ref output, _repeated_counts_codec);
            gachaList_.WriteTo(ref output, _repeated_gachaList_codec);
            gachaTime_.WriteTo(ref output, _repeated_gachaTime_codec);
            gacheEndTime_.WriteTo(ref output, _repeated_gacheEndTime_codec);
            if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public int CalculateSize() {
            int size = 0;
            if (Clear != false) {
                // A true bool costs one tag byte plus one value byte, 2 bytes in total.
                size += 1 + 1;
            }
            // Each list reports its encoded size through the same codec used for writing. For a
            // packed uint list this covers the tag, the length prefix and the values: GachaList
            // {1, 300} gives 1 + 1 + (1 + 2) = 5 bytes.
            size += counts_.CalculateSize(_repeated_counts_codec);
            size += gachaList_.CalculateSize(_repeated_gachaList_codec);
            size += gachaTime_.CalculateSize(_repeated_gachaTime_codec);
            size += gacheEndTime_.CalculateSize(_repeated_gacheEndTime_codec);
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public void MergeFrom(G_Clt_ActorRaffle other) {
            if (other == null) {
                return;
            }
            // A merge can turn Clear on but never back off, because a false source value is
            // skipped.
            if (other.Clear != false) {
                Clear = other.Clear;
            }
            // Lists are appended, not replaced: merging a source list {1, 2} into a list holding
            // {1} leaves {1, 1, 2}, and duplicates are kept.
            counts_.Add(other.counts_);
            gachaList_.Add(other.gachaList_);
            gachaTime_.Add(other.gachaTime_);
            gacheEndTime_.Add(other.gacheEndTime_);
            _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public void MergeFrom(Google.Protobuf.CodedInputStream input) {
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref Google.Protobuf.ParseContext input) {
            uint tag;
            while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
                default:
                    _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 8: {
                    // Reads field 1 as a varint-encoded bool.
                    Clear = input.ReadBool();
                    break;
                }
                case 18: {
                    // Each occurrence of tag 18 adds one parsed MSG_RaffleCount, so entries
                    // accumulate across repeated tags instead of overwriting.
                    counts_.AddEntriesFrom(ref input, _repeated_counts_codec);
                    break;
                }
                // Both wire forms are accepted for field 3: tag 26 carries a packed run of values
                // and tag 24 a single unpacked varint, and either one appends to GachaList.
                case 26:
                case 24: {
                    gachaList_.AddEntriesFrom(ref input, _repeated_gachaList_codec);
                    break;
                }
                // Field 4 accepts packed tag 34 or unpacked tag 32, and both append to GachaTime.
                case 34:
                case 32: {
                    gachaTime_.AddEntriesFrom(ref input, _repeated_gachaTime_codec);
                    break;
                }
                // Field 5 accepts packed tag 42 or unpacked tag 40, and both append to
                // GacheEndTime.
                case 42:
                case 40: {
                    gacheEndTime_.AddEntriesFrom(ref input, _repeated_gacheEndTime_codec);
                    break;
                }
            }
            }
        }

    }

    #endregion

}
