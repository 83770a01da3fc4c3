/*
 * Defines three client request messages in the protobuf binary format: a relogin request with an
 * actor id and a login key, a request carrying a list of mail ids, and a request carrying a single
 * mail id. Each type routes serialization through the buffer path. WriteTo hands the message to
 * WriteRawMessage, which calls InternalWriteTo, and MergeFrom(CodedInputStream) hands it to
 * ReadRawMessage, which drives InternalMergeFrom. Scalar fields holding their default value (0 or
 * an empty string) are left out of the output, the size and the hash. Fields with unrecognized
 * tags are kept in _unknownFields and written back out, so a parse-then-write round trip preserves
 * them.
 */
#pragma warning disable CS0162
#pragma warning disable CS0219
#pragma warning disable CS8073
#pragma warning disable CA1305
#pragma warning disable CA1861

using System;
using Luban;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;



namespace NORSANIX
{
/// <summary>
/// Holds an actor id and a login key string. Both are optional on the wire, so a message with
/// ActorId 0 and an empty LoginKey serializes to zero bytes.
/// </summary>
public sealed class Clt_G_Relogin : pb::IMessage<Clt_G_Relogin>
    , pb::IBufferMessage
{
  /// <summary>
  /// One parser is shared per type, and its factory gives each parse a fresh empty instance to
  /// fill.
  /// </summary>
  private static readonly pb::MessageParser<Clt_G_Relogin> _parser = new pb::MessageParser<Clt_G_Relogin>(() => new Clt_G_Relogin());
  /// <summary>
  /// Stays null until an unrecognized field is read or merged in, which is why every use below
  /// checks for null first.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public Clt_G_Relogin() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public Clt_G_Relogin(Clt_G_Relogin other) : this() {
    // Both fields are copied by value or reference, which is safe for a uint and an immutable
    // string, while the unknown-field set is cloned so the copy does not share it.
    actorId_ = other.actorId_;
    loginKey_ = other.loginKey_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public Clt_G_Relogin Clone() {
    return new Clt_G_Relogin(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public static pb::MessageParser<Clt_G_Relogin> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Looks the descriptor up by position in the shared ClientReflection message list, so this
    // index must match the order of message types there.
    get { return global::NORSANIX.ClientReflection.Descriptor.MessageTypes[63]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  /// <summary>Field number for the "actor_id" field.</summary>
  public const int ActorIdFieldNumber = 1;
  private uint actorId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public uint ActorId {
    get { return actorId_; }
    set {
      actorId_ = value;
    }
  }

  /// <summary>Field number for the "login_key" field.</summary>
  public const int LoginKeyFieldNumber = 2;
  private string loginKey_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public string LoginKey {
    get { return loginKey_; }
    set {
      // Null is rejected with an exception, so LoginKey is never null and the Length checks
      // elsewhere can read it without a null test.
      loginKey_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as Clt_G_Relogin);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public bool Equals(Clt_G_Relogin other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (ActorId != other.ActorId) return false;
    if (LoginKey != other.LoginKey) return false;
    // The static object.Equals treats two null unknown-field sets as equal and one null set as
    // unequal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override int GetHashCode() {
    int hash = 1;
    // Default values add nothing to the hash, matching the write path, and equal messages still
    // produce equal hashes.
    if (ActorId != 0) hash ^= ActorId.GetHashCode();
    if (LoginKey.Length != 0) hash ^= LoginKey.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    if (ActorId != 0) {
      // 8 is the key (field 1 << 3) | wire type 0, a varint.
      output.WriteRawTag(8);
      output.WriteUInt32(ActorId);
    }
    if (LoginKey.Length != 0) {
      // 18 is the key (2 << 3) | wire type 2, length-delimited, as strings are encoded.
      output.WriteRawTag(18);
      output.WriteString(LoginKey);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    if (ActorId != 0) {
      // One byte for the tag plus the varint length, so an ActorId of 300 (two varint bytes) adds
      // 3 bytes.
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ActorId);
    }
    if (LoginKey.Length != 0) {
      // The string size includes its length prefix plus the UTF-8 bytes, so "abc" costs 1 + 3,
      // plus 1 for the tag, giving 5.
      size += 1 + pb::CodedOutputStream.ComputeStringSize(LoginKey);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void MergeFrom(Clt_G_Relogin other) {
    // Merging a null message changes nothing.
    if (other == null) {
      return;
    }
    // Only non-default values overwrite this instance, so a merge can never reset ActorId or
    // LoginKey back to their defaults.
    if (other.ActorId != 0) {
      ActorId = other.ActorId;
    }
    if (other.LoginKey.Length != 0) {
      LoginKey = other.LoginKey;
    }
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
    // ReadTag returns 0 at the end of the input, which ends the loop.
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          // Any tag not matched below, including field 1 or 2 sent with an unexpected wire type,
          // is kept as an unknown field instead of being dropped.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 8: {
          ActorId = input.ReadUInt32();
          break;
        }
        case 18: {
          LoginKey = input.ReadString();
          break;
        }
      }
    }
  }
}

/// <summary>
/// Carries a list of 64-bit mail ids as the repeated field 1.
/// </summary>
public sealed class Clt_Ml_ClaimMailItems : pb::IMessage<Clt_Ml_ClaimMailItems>
    , pb::IBufferMessage
{
  private static readonly pb::MessageParser<Clt_Ml_ClaimMailItems> _parser = new pb::MessageParser<Clt_Ml_ClaimMailItems>(() => new Clt_Ml_ClaimMailItems());
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public Clt_Ml_ClaimMailItems() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public Clt_Ml_ClaimMailItems(Clt_Ml_ClaimMailItems other) : this() {
    // The list is cloned, so adding to the copy does not change the original.
    mailId_ = other.mailId_.Clone();
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public Clt_Ml_ClaimMailItems Clone() {
    return new Clt_Ml_ClaimMailItems(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public static pb::MessageParser<Clt_Ml_ClaimMailItems> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Index 64 in the same shared list, which must line up with this type's position there.
    get { return global::NORSANIX.ClientReflection.Descriptor.MessageTypes[64]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  /// <summary>Field number for the "mailId" field.</summary>
  public const int MailIdFieldNumber = 1;
  /// <summary>
  /// Tag 10 is field 1 with wire type 2, so the list is written packed: one tag, one length, then
  /// every id as a varint.
  /// </summary>
  private static readonly pb::FieldCodec<ulong> _repeated_mailId_codec
      = pb::FieldCodec.ForUInt64(10);
  /// <summary>
  /// The list is readonly and has no setter, so it is never null, and callers change it through the
  /// RepeatedField methods.
  /// </summary>
  private readonly pbc::RepeatedField<ulong> mailId_ = new pbc::RepeatedField<ulong>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public pbc::RepeatedField<ulong> MailId {
    get { return mailId_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as Clt_Ml_ClaimMailItems);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public bool Equals(Clt_Ml_ClaimMailItems other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if(!mailId_.Equals(other.mailId_)) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override int GetHashCode() {
    int hash = 1;
    // The list's hash always takes part, even when the list is empty, because a repeated field has
    // no single default value to skip.
    hash ^= mailId_.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // An empty list writes nothing, not even the tag.
    mailId_.WriteTo(ref output, _repeated_mailId_codec);
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    // For ids [1, 300] the payload is 1 + 2 = 3 bytes, plus 1 byte of length prefix and 1 byte of
    // tag, giving 5.
    size += mailId_.CalculateSize(_repeated_mailId_codec);
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void MergeFrom(Clt_Ml_ClaimMailItems other) {
    if (other == null) {
      return;
    }
    // Ids are appended, not replaced, so merging concatenates the lists and keeps duplicates and
    // their order.
    mailId_.Add(other.mailId_);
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
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        // The field is accepted in packed form (10) and as separate varints (8), and
        // AddEntriesFrom picks the decoding from the tag.
        case 10:
        case 8: {
          mailId_.AddEntriesFrom(ref input, _repeated_mailId_codec);
          break;
        }
      }
    }
  }
}

/// <summary>
/// Carries a single 64-bit mail id as field 1.
/// </summary>
public sealed class Clt_Ml_DeleteMail : pb::IMessage<Clt_Ml_DeleteMail>
    , pb::IBufferMessage
{
  private static readonly pb::MessageParser<Clt_Ml_DeleteMail> _parser = new pb::MessageParser<Clt_Ml_DeleteMail>(() => new Clt_Ml_DeleteMail());
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public Clt_Ml_DeleteMail() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public Clt_Ml_DeleteMail(Clt_Ml_DeleteMail other) : this() {
    // A ulong copy is all that is needed for the field, and the unknown fields are cloned
    // separately.
    mailId_ = other.mailId_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public Clt_Ml_DeleteMail Clone() {
    return new Clt_Ml_DeleteMail(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public static pb::MessageParser<Clt_Ml_DeleteMail> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Index 65 in the shared list of message types.
    get { return global::NORSANIX.ClientReflection.Descriptor.MessageTypes[65]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  /// <summary>Field number for the "mailId" field.</summary>
  public const int MailIdFieldNumber = 1;
  private ulong mailId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public ulong MailId {
    get { return mailId_; }
    set {
      mailId_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as Clt_Ml_DeleteMail);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public bool Equals(Clt_Ml_DeleteMail other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (MailId != other.MailId) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override int GetHashCode() {
    int hash = 1;
    // 0UL is the default and is skipped here, as on the write path.
    if (MailId != 0UL) hash ^= MailId.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    if (MailId != 0UL) {
      // Same tag 8 as a varint field 1, here holding a 64-bit value that can take up to 10 varint
      // bytes.
      output.WriteRawTag(8);
      output.WriteUInt64(MailId);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    if (MailId != 0UL) {
      // A MailId from 1 to 127 needs one varint byte, so the message is 2 bytes long.
      size += 1 + pb::CodedOutputStream.ComputeUInt64Size(MailId);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void MergeFrom(Clt_Ml_DeleteMail other) {
    if (other == null) {
      return;
    }
    // A zero MailId in the source leaves this instance's value unchanged.
    if (other.MailId != 0UL) {
      MailId = other.MailId;
    }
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
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        // Only the varint form of field 1 is read into MailId, and any other wire type for it
        // falls through to the default branch and is kept as unknown.
        case 8: {
          MailId = input.ReadUInt64();
          break;
        }
      }
    }
  }
}

}
