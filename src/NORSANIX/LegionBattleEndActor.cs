/*
 * Holds an Id, Score, Dead, Kill and ScoreTime value and an IsValid flag as a protobuf message,
 * and moves them between objects and the protobuf wire format. WriteTo passes the stream to
 * WriteRawMessage, which calls back into InternalWriteTo. MergeFrom(CodedInputStream) passes it to
 * ReadRawMessage, which calls InternalMergeFrom. A field at its default (zero or false) is skipped
 * in the bytes, the size, the hash and merges, so CalculateSize, InternalWriteTo and
 * InternalMergeFrom must agree on the same six tags. Fields this class does not recognise are kept
 * in _unknownFields and written back out.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace NORSANIX {

  public sealed class LegionBattleEndActor : pb::IMessage<LegionBattleEndActor>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser whose factory makes an empty instance. ReadRawMessage then fills that instance
    /// through InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<LegionBattleEndActor> _parser = new pb::MessageParser<LegionBattleEndActor>(() => new LegionBattleEndActor());
    /// <summary>
    /// Stays null until a field with an unrecognised tag is read or merged in. Every null check
    /// below treats null as having no extra bytes.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<LegionBattleEndActor> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Looks the message up by position in ClientReflection's descriptor list, so this index must
      // match the message's place there.
      get { return ClientReflection.Descriptor.MessageTypes[179]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public LegionBattleEndActor() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public LegionBattleEndActor(LegionBattleEndActor other) : this() {
      // Copies each field value. _unknownFields is cloned rather than shared, so changing the
      // copy's unknown fields leaves the source alone.
      id_ = other.id_;
      score_ = other.score_;
      dead_ = other.dead_;
      kill_ = other.kill_;
      scoreTime_ = other.scoreTime_;
      isValid_ = other.isValid_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public LegionBattleEndActor Clone() {
      return new LegionBattleEndActor(this);
    }

    /// <summary>Field number for the "id" field.</summary>
    public const int IdFieldNumber = 1;
    private uint id_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public uint Id {
      get { return id_; }
      set {
        id_ = value;
      }
    }

    /// <summary>Field number for the "score" field.</summary>
    public const int ScoreFieldNumber = 2;
    private uint score_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public uint Score {
      get { return score_; }
      set {
        score_ = value;
      }
    }

    /// <summary>Field number for the "dead" field.</summary>
    public const int DeadFieldNumber = 3;
    private uint dead_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public uint Dead {
      get { return dead_; }
      set {
        dead_ = value;
      }
    }

    /// <summary>Field number for the "kill" field.</summary>
    public const int KillFieldNumber = 4;
    private uint kill_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public uint Kill {
      get { return kill_; }
      set {
        kill_ = value;
      }
    }

    /// <summary>Field number for the "scoreTime" field.</summary>
    public const int ScoreTimeFieldNumber = 5;
    private uint scoreTime_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public uint ScoreTime {
      get { return scoreTime_; }
      set {
        scoreTime_ = value;
      }
    }

    /// <summary>Field number for the "isValid" field.</summary>
    public const int IsValidFieldNumber = 6;
    private bool isValid_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool IsValid {
      get { return isValid_; }
      set {
        isValid_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as LegionBattleEndActor);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(LegionBattleEndActor other) {
      // A null argument is never equal. The same reference is equal without comparing any fields.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Compares all six values and then the unknown fields. Two messages that differ only in
      // unrecognised bytes are therefore not equal.
      if (Id != other.Id) return false;
      if (Score != other.Score) return false;
      if (Dead != other.Dead) return false;
      if (Kill != other.Kill) return false;
      if (ScoreTime != other.ScoreTime) return false;
      if (IsValid != other.IsValid) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in each non-default field. uint.GetHashCode yields the value itself,
      // so Id 5 alone gives 1 ^ 5 = 4, and an all-default message with no unknown fields hashes to
      // 1. Skipping defaults matches Equals, where zero and absent are the same.
      int hash = 1;
      if (Id != 0) hash ^= Id.GetHashCode();
      if (Score != 0) hash ^= Score.GetHashCode();
      if (Dead != 0) hash ^= Dead.GetHashCode();
      if (Kill != 0) hash ^= Kill.GetHashCode();
      if (ScoreTime != 0) hash ^= ScoreTime.GetHashCode();
      if (IsValid != false) hash ^= IsValid.GetHashCode();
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
      // Each tag is the field number shifted left three bits plus wire type 0 (varint): field 1
      // gives 8 and field 6 gives 48. Fields are written in number order, and only when they are
      // non-default.
      if (Id != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(Id);
      }
      if (Score != 0) {
        output.WriteRawTag(16);
        output.WriteUInt32(Score);
      }
      if (Dead != 0) {
        output.WriteRawTag(24);
        output.WriteUInt32(Dead);
      }
      if (Kill != 0) {
        output.WriteRawTag(32);
        output.WriteUInt32(Kill);
      }
      if (ScoreTime != 0) {
        output.WriteRawTag(40);
        output.WriteUInt32(ScoreTime);
      }
      if (IsValid != false) {
        output.WriteRawTag(48);
        output.WriteBool(IsValid);
      }
      // Unknown fields are appended after the known ones. A message that is read and re-written
      // therefore keeps data this class has no property for.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      // Must mirror InternalWriteTo exactly. Each present field costs one tag byte plus its varint
      // length: Id 300 takes 1 + 2 = 3 bytes, and a true IsValid always takes 1 + 1 = 2.
      int size = 0;
      if (Id != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Id);
      }
      if (Score != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Score);
      }
      if (Dead != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Dead);
      }
      if (Kill != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Kill);
      }
      if (ScoreTime != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ScoreTime);
      }
      if (IsValid != false) {
        size += 1 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(LegionBattleEndActor other) {
      // A null source leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Only non-default values overwrite, so a merge can set a field but can never reset it to
      // zero or false.
      if (other.Id != 0) {
        Id = other.Id;
      }
      if (other.Score != 0) {
        Score = other.Score;
      }
      if (other.Dead != 0) {
        Dead = other.Dead;
      }
      if (other.Kill != 0) {
        Kill = other.Kill;
      }
      if (other.ScoreTime != 0) {
        ScoreTime = other.ScoreTime;
      }
      if (other.IsValid != false) {
        IsValid = other.IsValid;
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
      // ReadTag returns 0 at the end of the input, which ends the loop. A repeated tag overwrites
      // the earlier value, so the last occurrence wins.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag not matched below is stored in _unknownFields instead of being dropped. This
            // includes a known field number sent with a different wire type.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            Id = input.ReadUInt32();
            break;
          }
          case 16: {
            Score = input.ReadUInt32();
            break;
          }
          case 24: {
            Dead = input.ReadUInt32();
            break;
          }
          case 32: {
            Kill = input.ReadUInt32();
            break;
          }
          case 40: {
            ScoreTime = input.ReadUInt32();
            break;
          }
          case 48: {
            IsValid = input.ReadBool();
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
