/*
 * Holds the unsigned SignUpCost, SignUpStatus, HireLegionId, HireLegionLevel and HireLegionIcon
 * values and a HireLegionName string as a protobuf message, and converts them to and from the wire
 * format. WriteTo reaches InternalWriteTo through WriteRawMessage, and MergeFrom(CodedInputStream)
 * reaches InternalMergeFrom through ReadRawMessage. Zero numbers and an empty name count as
 * absent: they are not written, sized, hashed or merged. CalculateSize, InternalWriteTo and
 * InternalMergeFrom must therefore stay in step on the six tags. Unrecognised fields are kept in
 * _unknownFields and written back out after the known ones.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NORSANIX {

  public sealed class Lg_Clt_LegionMercenaryActor : pb::IMessage<Lg_Clt_LegionMercenaryActor>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser whose factory builds an empty instance. ReadRawMessage then fills it through
    /// InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<Lg_Clt_LegionMercenaryActor> _parser = new pb::MessageParser<Lg_Clt_LegionMercenaryActor>(() => new Lg_Clt_LegionMercenaryActor());
    /// <summary>
    /// Null until an unrecognised tag is read or merged. The null checks below treat null as
    /// contributing no bytes, size or hash.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<Lg_Clt_LegionMercenaryActor> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Finds this message by position in ClientReflection's descriptor list, so the index must
      // match its place there.
      get { return ClientReflection.Descriptor.MessageTypes[178]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public Lg_Clt_LegionMercenaryActor() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public Lg_Clt_LegionMercenaryActor(Lg_Clt_LegionMercenaryActor other) : this() {
      // Copies each value. Sharing the name string is enough because strings are immutable.
      // Unknown fields are cloned so the copy and the source do not share a mutable set.
      signUpCost_ = other.signUpCost_;
      signUpStatus_ = other.signUpStatus_;
      hireLegionId_ = other.hireLegionId_;
      hireLegionLevel_ = other.hireLegionLevel_;
      hireLegionIcon_ = other.hireLegionIcon_;
      hireLegionName_ = other.hireLegionName_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public Lg_Clt_LegionMercenaryActor Clone() {
      return new Lg_Clt_LegionMercenaryActor(this);
    }

    /// <summary>Field number for the "signUpCost" field.</summary>
    public const int SignUpCostFieldNumber = 1;
    private uint signUpCost_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public uint SignUpCost {
      get { return signUpCost_; }
      set {
        signUpCost_ = value;
      }
    }

    /// <summary>Field number for the "signUpStatus" field.</summary>
    public const int SignUpStatusFieldNumber = 2;
    private uint signUpStatus_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public uint SignUpStatus {
      get { return signUpStatus_; }
      set {
        signUpStatus_ = value;
      }
    }

    /// <summary>Field number for the "hireLegionId" field.</summary>
    public const int HireLegionIdFieldNumber = 3;
    private uint hireLegionId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public uint HireLegionId {
      get { return hireLegionId_; }
      set {
        hireLegionId_ = value;
      }
    }

    /// <summary>Field number for the "hireLegionLevel" field.</summary>
    public const int HireLegionLevelFieldNumber = 4;
    private uint hireLegionLevel_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public uint HireLegionLevel {
      get { return hireLegionLevel_; }
      set {
        hireLegionLevel_ = value;
      }
    }

    /// <summary>Field number for the "hireLegionIcon" field.</summary>
    public const int HireLegionIconFieldNumber = 5;
    private uint hireLegionIcon_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public uint HireLegionIcon {
      get { return hireLegionIcon_; }
      set {
        hireLegionIcon_ = value;
      }
    }

    /// <summary>Field number for the "hireLegionName" field.</summary>
    public const int HireLegionNameFieldNumber = 6;
    /// <summary>
    /// Starts as "" rather than null, and the setter rejects null. The Length checks below
    /// therefore never meet a null value.
    /// </summary>
    private string hireLegionName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public string HireLegionName {
      get { return hireLegionName_; }
      set {
        // CheckNotNull throws ArgumentNullException for null, so clearing the name means assigning
        // "".
        hireLegionName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as Lg_Clt_LegionMercenaryActor);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(Lg_Clt_LegionMercenaryActor other) {
      // A null argument is never equal. The same reference is equal without comparing fields.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (SignUpCost != other.SignUpCost) return false;
      if (SignUpStatus != other.SignUpStatus) return false;
      if (HireLegionId != other.HireLegionId) return false;
      if (HireLegionLevel != other.HireLegionLevel) return false;
      if (HireLegionIcon != other.HireLegionIcon) return false;
      // String != compares contents ordinally, not references, so two separately read but
      // identical names are equal.
      if (HireLegionName != other.HireLegionName) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in each non-default field. An empty name is skipped just like a zero
      // number, so SignUpCost 3 alone hashes to 1 ^ 3 = 2, and an all-default message with no
      // unknown fields hashes to 1.
      int hash = 1;
      if (SignUpCost != 0) hash ^= SignUpCost.GetHashCode();
      if (SignUpStatus != 0) hash ^= SignUpStatus.GetHashCode();
      if (HireLegionId != 0) hash ^= HireLegionId.GetHashCode();
      if (HireLegionLevel != 0) hash ^= HireLegionLevel.GetHashCode();
      if (HireLegionIcon != 0) hash ^= HireLegionIcon.GetHashCode();
      if (HireLegionName.Length != 0) hash ^= HireLegionName.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      // Renders the fields as JSON text for logging and debugging.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // The library calls InternalWriteTo below to produce the bytes.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // The numeric fields use tags 8 to 40: the field number shifted left three bits with wire
      // type 0 (varint). They are written in field order and only when non-zero.
      if (SignUpCost != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(SignUpCost);
      }
      if (SignUpStatus != 0) {
        output.WriteRawTag(16);
        output.WriteUInt32(SignUpStatus);
      }
      if (HireLegionId != 0) {
        output.WriteRawTag(24);
        output.WriteUInt32(HireLegionId);
      }
      if (HireLegionLevel != 0) {
        output.WriteRawTag(32);
        output.WriteUInt32(HireLegionLevel);
      }
      if (HireLegionIcon != 0) {
        output.WriteRawTag(40);
        output.WriteUInt32(HireLegionIcon);
      }
      // The name uses tag 50: field 6 shifted left three bits is 48, plus wire type 2 for
      // length-delimited data. WriteString emits the UTF-8 byte count as a varint, followed by the
      // bytes.
      if (HireLegionName.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(HireLegionName);
      }
      // Unknown fields are appended last, so data this class has no property for survives a read
      // and re-write.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      // Must match InternalWriteTo byte for byte. Each present field costs one tag byte plus its
      // encoded length. A name of "abc" costs 1 tag + 1 length byte + 3 data bytes = 5. Characters
      // outside ASCII take more than one UTF-8 byte each, so the cost depends on bytes, not
      // characters.
      int size = 0;
      if (SignUpCost != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(SignUpCost);
      }
      if (SignUpStatus != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(SignUpStatus);
      }
      if (HireLegionId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(HireLegionId);
      }
      if (HireLegionLevel != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(HireLegionLevel);
      }
      if (HireLegionIcon != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(HireLegionIcon);
      }
      if (HireLegionName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(HireLegionName);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(Lg_Clt_LegionMercenaryActor other) {
      // A null source leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Only non-default values overwrite. A zero number or an empty name in the source never
      // clears the value already held here.
      if (other.SignUpCost != 0) {
        SignUpCost = other.SignUpCost;
      }
      if (other.SignUpStatus != 0) {
        SignUpStatus = other.SignUpStatus;
      }
      if (other.HireLegionId != 0) {
        HireLegionId = other.HireLegionId;
      }
      if (other.HireLegionLevel != 0) {
        HireLegionLevel = other.HireLegionLevel;
      }
      if (other.HireLegionIcon != 0) {
        HireLegionIcon = other.HireLegionIcon;
      }
      if (other.HireLegionName.Length != 0) {
        HireLegionName = other.HireLegionName;
      }
      // Unknown fields from both messages are combined into this message's set.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 when the input ends, which stops the loop. A tag seen twice keeps its
      // later value.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Tags not matched below go into _unknownFields. For example, a name sent under tag 48
            // (varint wire type) lands here and leaves HireLegionName untouched.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            SignUpCost = input.ReadUInt32();
            break;
          }
          case 16: {
            SignUpStatus = input.ReadUInt32();
            break;
          }
          case 24: {
            HireLegionId = input.ReadUInt32();
            break;
          }
          case 32: {
            HireLegionLevel = input.ReadUInt32();
            break;
          }
          case 40: {
            HireLegionIcon = input.ReadUInt32();
            break;
          }
          case 50: {
            // ReadString reads a varint length and then decodes that many bytes as UTF-8. The
            // setter's null check then always receives a non-null string.
            HireLegionName = input.ReadString();
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
