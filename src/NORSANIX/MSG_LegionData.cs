/*
 * Holds one legion record as a protocol buffers message with seven unsigned integers, a name
 * string and a repeated list of tag ids, and converts it to and from the wire format. Reading goes
 * through Parser or MergeFrom(CodedInputStream), which hand off to InternalMergeFrom. Writing goes
 * through WriteTo, which hands off to InternalWriteTo, and CalculateSize gives the byte count
 * beforehand. Fields left at zero or empty are not written, so a reader sees them as their
 * defaults. Tags the code does not recognise are kept in _unknownFields and written back out, so
 * such data survives a read and write unchanged.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace NORSANIX {

  #region Messages
  public sealed class MSG_LegionData : pb::IMessage<MSG_LegionData>, pb::IBufferMessage {
    /// <summary>
    /// Shared by all callers; its factory builds a fresh empty message for each parse, which
    /// InternalMergeFrom then fills.
    /// </summary>
    private static readonly pb::MessageParser<MSG_LegionData> _parser = new pb::MessageParser<MSG_LegionData>(() => new MSG_LegionData());
    /// <summary>
    /// Stays null until an unrecognised tag is read or merged in; Equals, GetHashCode,
    /// CalculateSize and InternalWriteTo each handle the null case.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<MSG_LegionData> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // The descriptor is taken by position from ClientReflection's list of message types, so that
      // position must stay in step with the reflection data.
      get { return ClientReflection.Descriptor.MessageTypes[111]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MSG_LegionData() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MSG_LegionData(MSG_LegionData other) : this() {
      // Scalars and the string are copied by plain assignment because they are values or
      // immutable.
      id_ = other.id_;
      iconId_ = other.iconId_;
      level_ = other.level_;
      name_ = other.name_;
      // Cloned rather than assigned because the list is mutable; sharing it would let edits on one
      // message show up in the other.
      tagIds_ = other.tagIds_.Clone();
      memberCount_ = other.memberCount_;
      minActorLevel_ = other.minActorLevel_;
      examineType_ = other.examineType_;
      manifestoId_ = other.manifestoId_;
      // Unknown fields are copied too, so a clone writes the same bytes as its source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MSG_LegionData Clone() {
      return new MSG_LegionData(this);
    }

    /// <summary>Field number for the "id" field.</summary>
    public const int IdFieldNumber = 1;
    private uint id_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint Id {
      get { return id_; }
      set {
        id_ = value;
      }
    }

    /// <summary>Field number for the "icon_id" field.</summary>
    public const int IconIdFieldNumber = 2;
    private uint iconId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint IconId {
      get { return iconId_; }
      set {
        iconId_ = value;
      }
    }

    /// <summary>Field number for the "level" field.</summary>
    public const int LevelFieldNumber = 3;
    private uint level_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint Level {
      get { return level_; }
      set {
        level_ = value;
      }
    }

    /// <summary>Field number for the "name" field.</summary>
    public const int NameFieldNumber = 4;
    private string name_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Name {
      get { return name_; }
      set {
        // Null is rejected with an exception rather than stored, which is what lets Equals,
        // GetHashCode and the writers read Name.Length without a null check.
        name_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "tag_ids" field.</summary>
    public const int TagIdsFieldNumber = 5;
    /// <summary>
    /// Built for tag 42, which is field 5 with the length-delimited wire type, so the list is
    /// written packed: one tag, one length, then every value as a varint.
    /// </summary>
    private static readonly pb::FieldCodec<uint> _repeated_tagIds_codec
        = pb::FieldCodec.ForUInt32(42);
    /// <summary>
    /// Readonly and exposed without a setter; callers change its contents in place, and an empty
    /// list writes nothing.
    /// </summary>
    private readonly pbc::RepeatedField<uint> tagIds_ = new pbc::RepeatedField<uint>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<uint> TagIds {
      get { return tagIds_; }
    }

    /// <summary>Field number for the "member_count" field.</summary>
    public const int MemberCountFieldNumber = 6;
    private uint memberCount_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint MemberCount {
      get { return memberCount_; }
      set {
        memberCount_ = value;
      }
    }

    /// <summary>Field number for the "min_actor_level" field.</summary>
    public const int MinActorLevelFieldNumber = 7;
    private uint minActorLevel_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint MinActorLevel {
      get { return minActorLevel_; }
      set {
        minActorLevel_ = value;
      }
    }

    /// <summary>Field number for the "examine_type" field.</summary>
    public const int ExamineTypeFieldNumber = 8;
    private uint examineType_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint ExamineType {
      get { return examineType_; }
      set {
        examineType_ = value;
      }
    }

    /// <summary>Field number for the "manifesto_id" field.</summary>
    public const int ManifestoIdFieldNumber = 9;
    private uint manifestoId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint ManifestoId {
      get { return manifestoId_; }
      set {
        manifestoId_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as MSG_LegionData);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(MSG_LegionData other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Fields compare in field order and stop at the first difference; Name uses string equality,
      // which is ordinal and case-sensitive.
      if (Id != other.Id) return false;
      if (IconId != other.IconId) return false;
      if (Level != other.Level) return false;
      if (Name != other.Name) return false;
      // Repeated field equality checks count and each element in order, so the same tags in a
      // different order make the messages unequal.
      if(!tagIds_.Equals(other.tagIds_)) return false;
      if (MemberCount != other.MemberCount) return false;
      if (MinActorLevel != other.MinActorLevel) return false;
      if (ExamineType != other.ExamineType) return false;
      if (ManifestoId != other.ManifestoId) return false;
      // Static object.Equals treats two null sets as equal, so messages with no unknown fields
      // still match.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in each non-default field; because XOR ignores order, two messages
      // with IconId and Level swapped can hash alike, which is allowed since Equals still tells
      // them apart.
      int hash = 1;
      if (Id != 0) hash ^= Id.GetHashCode();
      if (IconId != 0) hash ^= IconId.GetHashCode();
      if (Level != 0) hash ^= Level.GetHashCode();
      if (Name.Length != 0) hash ^= Name.GetHashCode();
      hash ^= tagIds_.GetHashCode();
      if (MemberCount != 0) hash ^= MemberCount.GetHashCode();
      if (MinActorLevel != 0) hash ^= MinActorLevel.GetHashCode();
      if (ExamineType != 0) hash ^= ExamineType.GetHashCode();
      if (ManifestoId != 0) hash ^= ManifestoId.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage wraps the stream in a WriteContext and calls InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each tag is the field number shifted left by three plus the wire type: Id gives 1<<3|0 =
      // 8, Name gives 4<<3|2 = 34. Fields go out in ascending field order and zero values are
      // skipped.
      if (Id != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(Id);
      }
      if (IconId != 0) {
        output.WriteRawTag(16);
        output.WriteUInt32(IconId);
      }
      if (Level != 0) {
        output.WriteRawTag(24);
        output.WriteUInt32(Level);
      }
      if (Name.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(Name);
      }
      // The codec writes the list's own tag and length prefix, and writes nothing when the list is
      // empty.
      tagIds_.WriteTo(ref output, _repeated_tagIds_codec);
      if (MemberCount != 0) {
        output.WriteRawTag(48);
        output.WriteUInt32(MemberCount);
      }
      if (MinActorLevel != 0) {
        output.WriteRawTag(56);
        output.WriteUInt32(MinActorLevel);
      }
      if (ExamineType != 0) {
        output.WriteRawTag(64);
        output.WriteUInt32(ExamineType);
      }
      if (ManifestoId != 0) {
        output.WriteRawTag(72);
        output.WriteUInt32(ManifestoId);
      }
      // Unknown fields go last, after all known ones.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Each field costs one tag byte plus its payload, since every field number here is at most
      // 15 and fits a single-byte tag; for example Id = 300 needs a two-byte varint, adding 3.
      int size = 0;
      if (Id != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Id);
      }
      if (IconId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(IconId);
      }
      if (Level != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Level);
      }
      if (Name.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
      }
      // For the packed list this counts tag, length prefix and each varint; tags 1 and 200 give 1
      // + 1 + 1 + 2 = 5 bytes, and an empty list gives 0.
      size += tagIds_.CalculateSize(_repeated_tagIds_codec);
      if (MemberCount != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(MemberCount);
      }
      if (MinActorLevel != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(MinActorLevel);
      }
      if (ExamineType != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ExamineType);
      }
      if (ManifestoId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ManifestoId);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(MSG_LegionData other) {
      // A null source leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Only non-zero or non-empty values overwrite, so a source field at its default cannot clear
      // a value already held here.
      if (other.Id != 0) {
        Id = other.Id;
      }
      if (other.IconId != 0) {
        IconId = other.IconId;
      }
      if (other.Level != 0) {
        Level = other.Level;
      }
      if (other.Name.Length != 0) {
        Name = other.Name;
      }
      // Tag ids are appended, not replaced; merging a list {3} into a list {3} gives {3, 3}.
      tagIds_.Add(other.tagIds_);
      if (other.MemberCount != 0) {
        MemberCount = other.MemberCount;
      }
      if (other.MinActorLevel != 0) {
        MinActorLevel = other.MinActorLevel;
      }
      if (other.ExamineType != 0) {
        ExamineType = other.ExamineType;
      }
      if (other.ManifestoId != 0) {
        ManifestoId = other.ManifestoId;
      }
      // Unknown fields from the source are added to any already held here.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage builds a ParseContext over the stream and calls InternalMergeFrom below;
      // existing values are kept unless the input sets them.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop; a scalar tag seen twice simply
      // overwrites, so the last value in the input wins.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any unrecognised tag, including a known field number with an unexpected wire type,
            // is stored here rather than dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            Id = input.ReadUInt32();
            break;
          }
          case 16: {
            IconId = input.ReadUInt32();
            break;
          }
          case 24: {
            Level = input.ReadUInt32();
            break;
          }
          case 34: {
            Name = input.ReadString();
            break;
          }
          // Both the packed form (42) and the one-value-per-tag form (40, field 5 as a varint) are
          // accepted, and either appends to the existing list.
          case 42:
          case 40: {
            tagIds_.AddEntriesFrom(ref input, _repeated_tagIds_codec);
            break;
          }
          case 48: {
            MemberCount = input.ReadUInt32();
            break;
          }
          case 56: {
            MinActorLevel = input.ReadUInt32();
            break;
          }
          case 64: {
            ExamineType = input.ReadUInt32();
            break;
          }
          case 72: {
            ManifestoId = input.ReadUInt32();
            break;
          }
        }
      }
    }
  }

  #endregion

}
