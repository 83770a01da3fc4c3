/*
 * Defines four protobuf message classes, each bound to its schema by a fixed index (130 to 133)
 * into ClientReflection.Descriptor.MessageTypes. Two of them declare no fields and only carry
 * unknown fields. MSG_Lg_Clt_ApplyData holds three uint32 values, and G_Clt_ActorLegion holds a
 * bool flag plus a repeated list of MSG_Lg_Clt_ApplyData entries encoded through a shared field
 * codec. Writing goes from WriteTo to CodedOutputStream.WriteRawMessage and then to the explicit
 * InternalWriteTo. Reading goes from MergeFrom(CodedInputStream) or the static Parser to
 * ReadRawMessage and then to InternalMergeFrom. Declared fields holding their default value are
 * never written.
 */
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using System.Diagnostics;
namespace NORSANIX
{
    /// <summary>
    /// A message with no declared fields, so every tag read during parsing lands in _unknownFields.
    /// Its encoded size is zero unless unknown data was merged in, and two instances are equal
    /// exactly when their unknown-field sets are equal.
    /// </summary>
    public sealed class Lg_Clt_LoseLegion : Google.Protobuf.IMessage<Lg_Clt_LoseLegion>, Google.Protobuf.IBufferMessage
    {
        /// <summary>
        /// Holds tags this type does not declare, so they survive a parse-and-reserialize round
        /// trip. It stays null until the first unknown field is merged, and every method here
        /// treats null as empty.
        /// </summary>
        private global::Google.Protobuf.UnknownFieldSet _unknownFields;

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static global::Google.Protobuf.MessageParser<Lg_Clt_LoseLegion> Parser { get { return _parser; } }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor
        {
            // Index 130 is this message's position in ClientReflection's message list, and the
            // four classes here use consecutive indices. The number must agree with that list's
            // order or the wrong descriptor is returned.
            get { return ClientReflection.Descriptor.MessageTypes[130]; }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        global::Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor
        {
            // Explicit interface implementation, so IMessage.Descriptor and the static Descriptor
            // property return the same object.
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Lg_Clt_LoseLegion()
        {
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Lg_Clt_LoseLegion(Lg_Clt_LoseLegion other) : this()
        {
            // Copies only the unknown-field set, since that is the whole state of this type.
            _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Lg_Clt_LoseLegion Clone()
        {
            return new Lg_Clt_LoseLegion(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            // The as cast turns any argument that is not a Lg_Clt_LoseLegion, including null, into
            // null, and the typed overload answers null with false.
            return Equals(other as Lg_Clt_LoseLegion);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(Lg_Clt_LoseLegion other)
        {
            // Null check first, then the same-reference shortcut, then value comparison. With no
            // declared fields only the unknown sets are compared, and the static object.Equals
            // treats two null sets as equal.
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            // Starts at 1 and XORs in each contribution, so an instance with no unknown fields
            // always hashes to 1, consistent with Equals treating all such instances as equal.
            int hash = 1;
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString()
        {
            // Renders the message as JSON text for logs and debugging.
            return global::Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(global::Google.Protobuf.CodedOutputStream output)
        {
            // Hands the message to the stream, which calls back into InternalWriteTo below through
            // the IBufferMessage interface.
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void Google.Protobuf.IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output)
        {
            // Writes the preserved unknown fields as they were read; with none, nothing is emitted
            // and the encoded message is zero bytes long.
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            // Must agree byte for byte with what InternalWriteTo emits, because buffer sizes and
            // length prefixes are taken from this value.
            int size = 0;
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(Lg_Clt_LoseLegion other)
        {
            // Merging from null is a no-op rather than an error.
            if (other == null)
            {
                return;
            }
            // Combines both unknown sets into this instance; other is not modified here.
            _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(global::Google.Protobuf.CodedInputStream input)
        {
            // Delegates to the stream, which calls InternalMergeFrom; input is merged into
            // existing state, not written over a cleared instance.
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref Google.Protobuf.ParseContext input)
        {
            uint tag;
            // ReadTag returns 0 at end of input, which ends the loop. Every tag is unknown to this
            // type, so MergeFieldFrom consumes each field together with its value.
            while ((tag = input.ReadTag()) != 0)
            {
                _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            }
        }

        /// <summary>
        /// The factory creates an empty instance for each parse, and the parser then merges the
        /// input into it.
        /// </summary>
        private static readonly global::Google.Protobuf.MessageParser<Lg_Clt_LoseLegion> _parser = new global::Google.Protobuf.MessageParser<Lg_Clt_LoseLegion>(() => new Lg_Clt_LoseLegion());
    }
    /// <summary>
    /// A field-less message with the same wire behaviour as Lg_Clt_LoseLegion but bound to
    /// descriptor index 131. Bytes valid for one parse into the other as unknown fields.
    /// </summary>
    public sealed class Lg_Clt_JoinedLegion : Google.Protobuf.IMessage<Lg_Clt_JoinedLegion>, Google.Protobuf.IBufferMessage
    {
        private global::Google.Protobuf.UnknownFieldSet _unknownFields;

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static global::Google.Protobuf.MessageParser<Lg_Clt_JoinedLegion> Parser { get { return _parser; } }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor
        {
            // Index 131, one past Lg_Clt_LoseLegion's entry in the same list.
            get { return ClientReflection.Descriptor.MessageTypes[131]; }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        global::Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Lg_Clt_JoinedLegion()
        {
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Lg_Clt_JoinedLegion(Lg_Clt_JoinedLegion other) : this()
        {
            // As with the other field-less type, copying the unknown set copies the entire state.
            _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Lg_Clt_JoinedLegion Clone()
        {
            return new Lg_Clt_JoinedLegion(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as Lg_Clt_JoinedLegion);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(Lg_Clt_JoinedLegion other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            // Two freshly constructed instances compare equal because both unknown sets are null.
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return global::Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(global::Google.Protobuf.CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void Google.Protobuf.IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output)
        {
            // Emits only preserved unknown fields, so a freshly constructed instance serializes to
            // an empty byte sequence.
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(Lg_Clt_JoinedLegion other)
        {
            if (other == null)
            {
                return;
            }
            _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(global::Google.Protobuf.CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref Google.Protobuf.ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                // Keeps each incoming field unchanged, so re-serializing reproduces the fields
                // that were read.
                _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            }
        }

        private static readonly global::Google.Protobuf.MessageParser<Lg_Clt_JoinedLegion> _parser = new global::Google.Protobuf.MessageParser<Lg_Clt_JoinedLegion>(() => new Lg_Clt_JoinedLegion());
    }
    /// <summary>
    /// Three uint32 scalar fields numbered 1 to 3, each encoded as a varint and omitted when zero.
    /// This is also the element type of G_Clt_ActorLegion.Apply.
    /// </summary>
    public sealed class MSG_Lg_Clt_ApplyData : Google.Protobuf.IMessage<MSG_Lg_Clt_ApplyData>, Google.Protobuf.IBufferMessage
    {
        private global::Google.Protobuf.UnknownFieldSet _unknownFields;

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static global::Google.Protobuf.MessageParser<MSG_Lg_Clt_ApplyData> Parser { get { return _parser; } }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor
        {
            get { return ClientReflection.Descriptor.MessageTypes[132]; }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        global::Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public MSG_Lg_Clt_ApplyData()
        {
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public MSG_Lg_Clt_ApplyData(MSG_Lg_Clt_ApplyData other) : this()
        {
            // Scalar fields are value copies; only the unknown set needs an actual clone.
            legionId_ = other.legionId_;
            status_ = other.status_;
            opTime_ = other.opTime_;
            _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public MSG_Lg_Clt_ApplyData Clone()
        {
            return new MSG_Lg_Clt_ApplyData(this);
        }

        /// <summary>Field number for the "LegionId" field.</summary>
        public const int LegionIdFieldNumber = 1;
        /// <summary>
        /// Backing field for field 1. Zero is both the default and the value that is left off the
        /// wire, because there is no separate presence flag.
        /// </summary>
        private uint legionId_;
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public uint LegionId
        {
            get { return legionId_; }
            set
            {
                // Accepts any value without a range check; setting 0 makes the field disappear
                // from the encoded form.
                legionId_ = value;
            }
        }

        /// <summary>Field number for the "Status" field.</summary>
        public const int StatusFieldNumber = 2;
        private uint status_;
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public uint Status
        {
            get { return status_; }
            set
            {
                status_ = value;
            }
        }

        /// <summary>Field number for the "OpTime" field.</summary>
        public const int OpTimeFieldNumber = 3;
        private uint opTime_;
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public uint OpTime
        {
            get { return opTime_; }
            set
            {
                opTime_ = value;
            }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as MSG_Lg_Clt_ApplyData);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(MSG_Lg_Clt_ApplyData other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            // Fields are compared in field-number order, returning at the first difference;
            // unknown fields must also match.
            if (LegionId != other.LegionId) return false;
            if (Status != other.Status) return false;
            if (OpTime != other.OpTime) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            // Zero fields are skipped, so they contribute nothing, matching their absence on the
            // wire. Contributions combine by XOR, so equal values in two fields cancel: LegionId =
            // 5 and Status = 5 give 1 ^ 5 ^ 5 = 1, the same hash as an all-zero message, while
            // Equals still tells the two apart.
            if (LegionId != 0) hash ^= LegionId.GetHashCode();
            if (Status != 0) hash ^= Status.GetHashCode();
            if (OpTime != 0) hash ^= OpTime.GetHashCode();
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return global::Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(global::Google.Protobuf.CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void Google.Protobuf.IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output)
        {
            // Each tag is (field number << 3) | wire type: field 1 as a varint gives 8, field 2
            // gives 16 and field 3 gives 24. Fields are written in ascending number order and
            // zeros are skipped.
            if (LegionId != 0)
            {
                output.WriteRawTag(8);
                output.WriteUInt32(LegionId);
            }
            if (Status != 0)
            {
                output.WriteRawTag(16);
                output.WriteUInt32(Status);
            }
            if (OpTime != 0)
            {
                output.WriteRawTag(24);
                output.WriteUInt32(OpTime);
            }
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            if (LegionId != 0)
            {
                // One tag byte, since field numbers below 16 fit in a single byte, plus the varint
                // length. LegionId = 300 needs 2 varint bytes, so 3 in total; the largest uint32
                // needs 5, so 6.
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeUInt32Size(LegionId);
            }
            if (Status != 0)
            {
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeUInt32Size(Status);
            }
            if (OpTime != 0)
            {
                size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeUInt32Size(OpTime);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(MSG_Lg_Clt_ApplyData other)
        {
            if (other == null)
            {
                return;
            }
            // Only non-zero source values overwrite, because a zero in other cannot be told apart
            // from an absent field. For example, this {LegionId 7, Status 2} merged with other
            // {LegionId 0, Status 9} becomes {LegionId 7, Status 9}.
            if (other.LegionId != 0)
            {
                LegionId = other.LegionId;
            }
            if (other.Status != 0)
            {
                Status = other.Status;
            }
            if (other.OpTime != 0)
            {
                OpTime = other.OpTime;
            }
            _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(global::Google.Protobuf.CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref Google.Protobuf.ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                // Known tags are decoded directly and continue the loop. A tag with a known field
                // number but another wire type, or any other number, falls through to the
                // unknown-field path. A field repeated in the input is overwritten, so the last
                // occurrence wins.
                switch (tag)
                {
                    case 8:
                        {
                            LegionId = input.ReadUInt32();
                            continue;
                        }
                    case 16:
                        {
                            Status = input.ReadUInt32();
                            continue;
                        }
                    case 24:
                        {
                            OpTime = input.ReadUInt32();
                            continue;
                        }
                }
                _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            }
        }

        /// <summary>
        /// Used for top-level parsing and, through G_Clt_ActorLegion's _repeated_apply_codec, for
        /// each element of its Apply list.
        /// </summary>
        private static readonly global::Google.Protobuf.MessageParser<MSG_Lg_Clt_ApplyData> _parser = new global::Google.Protobuf.MessageParser<MSG_Lg_Clt_ApplyData>(() => new MSG_Lg_Clt_ApplyData());
    }
    /// <summary>
    /// Carries a bool flag and an ordered list of MSG_Lg_Clt_ApplyData entries. The list is created
    /// once per instance and only the copy constructor assigns another, so callers change it
    /// through Apply rather than replacing it.
    /// </summary>
    public sealed class G_Clt_ActorLegion : Google.Protobuf.IMessage<G_Clt_ActorLegion>, Google.Protobuf.IBufferMessage
    {
        private global::Google.Protobuf.UnknownFieldSet _unknownFields;
        /// <summary>
        /// Codec for the repeated field. Tag 18 is field 2 with wire type 2 (length-delimited), (2
        /// &lt;&lt; 3) | 2, and each element is parsed with MSG_Lg_Clt_ApplyData.Parser.
        /// </summary>
        private static readonly global::Google.Protobuf.FieldCodec<global::NORSANIX.MSG_Lg_Clt_ApplyData> _repeated_apply_codec
            = global::Google.Protobuf.FieldCodec.ForMessage(18, global::NORSANIX.MSG_Lg_Clt_ApplyData.Parser);
        /// <summary>
        /// Initialised empty, so Apply is never null; an empty list encodes to nothing.
        /// </summary>
        private readonly global::Google.Protobuf.Collections.RepeatedField<global::NORSANIX.MSG_Lg_Clt_ApplyData> apply_ = new global::Google.Protobuf.Collections.RepeatedField<global::NORSANIX.MSG_Lg_Clt_ApplyData>();
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static global::Google.Protobuf.MessageParser<G_Clt_ActorLegion> Parser { get { return _parser; } }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor
        {
            get { return ClientReflection.Descriptor.MessageTypes[133]; }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        global::Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public G_Clt_ActorLegion()
        {
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public G_Clt_ActorLegion(G_Clt_ActorLegion other) : this()
        {
            isAll_ = other.isAll_;
            // RepeatedField.Clone also clones each element message, so editing an entry in the
            // copy leaves the source untouched.
            apply_ = other.apply_.Clone();
            _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public G_Clt_ActorLegion Clone()
        {
            return new G_Clt_ActorLegion(this);
        }

        /// <summary>Field number for the "IsAll" field.</summary>
        public const int IsAllFieldNumber = 1;
        private bool isAll_;
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool IsAll
        {
            get { return isAll_; }
            set
            {
                isAll_ = value;
            }
        }

        /// <summary>Field number for the "Apply" field.</summary>
        public const int ApplyFieldNumber = 2;
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Google.Protobuf.Collections.RepeatedField<global::NORSANIX.MSG_Lg_Clt_ApplyData> Apply
        {
            // Getter only, so entries are added, removed or cleared on the returned list itself.
            get { return apply_; }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as G_Clt_ActorLegion);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(G_Clt_ActorLegion other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            // List equality is element by element and order-sensitive, using each entry's Equals.
            if (IsAll != other.IsAll) return false;
            if(!apply_.Equals(other.apply_)) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            // A false flag contributes nothing, while the list hash is always mixed in, even when
            // the list is empty.
            if (IsAll != false) hash ^= IsAll.GetHashCode();
            hash ^= apply_.GetHashCode();
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return global::Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(global::Google.Protobuf.CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void Google.Protobuf.IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output)
        {
            // The flag is written first under tag 8 (field 1, varint), and only when true.
            if (IsAll != false)
            {
                output.WriteRawTag(8);
                output.WriteBool(IsAll);
            }
            // Writes each entry as tag 18, a length prefix, then the entry's own bytes. Message
            // entries are not packed, so n entries produce n tagged records.
            apply_.WriteTo(ref output, _repeated_apply_codec);
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            if (IsAll != false)
            {
                // A true flag costs exactly two bytes: one tag byte and one varint byte holding 1.
                size += 1 + 1;
            }
            // Includes each entry's tag and length-prefix bytes. An entry with only LegionId = 1
            // encodes to 2 bytes, so it costs 1 + 1 + 2 = 4.
            size += apply_.CalculateSize(_repeated_apply_codec);
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(G_Clt_ActorLegion other)
        {
            if (other == null)
            {
                return;
            }
            // A false flag in other never clears a true flag here.
            if (other.IsAll != false)
            {
                IsAll = other.IsAll;
            }
            // Appends other's entries after the existing ones rather than replacing them: 2
            // existing entries plus 3 incoming leaves 5.
            apply_.Add(other.apply_);
            _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(global::Google.Protobuf.CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref Google.Protobuf.ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            // A repeated tag 8 in the input overwrites the flag, so the last value
                            // read wins.
                            IsAll = input.ReadBool();
                            continue;
                        }
                    case 18:
                        {
                            // Each tag-18 occurrence carries one length-delimited entry.
                            // AddEntriesFrom parses it with the codec and appends it, so entries
                            // keep their wire order and build up across the stream.
                            apply_.AddEntriesFrom(ref input, _repeated_apply_codec);
                            continue;
                        }
                }
                _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            }
        }

        /// <summary>
        /// Factory for top-level parses of this type; each parse starts from an instance with IsAll
        /// false and an empty list.
        /// </summary>
        private static readonly global::Google.Protobuf.MessageParser<G_Clt_ActorLegion> _parser = new global::Google.Protobuf.MessageParser<G_Clt_ActorLegion>(() => new G_Clt_ActorLegion());
    }
}
