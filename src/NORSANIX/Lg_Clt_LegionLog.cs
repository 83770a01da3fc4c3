/*
 * Defines four protobuf message types that share one schema descriptor and are built on the
 * Google.Protobuf runtime. Lg_Clt_LegionLog holds a flag and a list of MSG_LegionLogData entries.
 * Clt_Lg_LegionPart holds one unsigned number. Clt_Lg_LegionList holds a page number and a search
 * string. Lg_Clt_LegionListData holds a list of MSG_LegionData entries and an unsigned total.
 * Every class serialises the same way: WriteTo hands off to the runtime, which calls
 * InternalWriteTo, and Parser or MergeFrom(CodedInputStream) ends in InternalMergeFrom. Fields at
 * their default value are left out of the output, and unrecognised input fields are kept and
 * written back out.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace NORSANIX {
  /// <summary>
  /// Message with a bool in field 1 and a repeated MSG_LegionLogData in field 2; the repeated field
  /// has no setter, so callers change its contents through List.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public sealed class Lg_Clt_LegionLog : pb::IMessage<Lg_Clt_LegionLog>
      , pb::IBufferMessage
  {
    /// <summary>
    /// The parser's factory makes a fresh empty instance for each parse, and the input is then
    /// merged into that instance.
    /// </summary>
    private static readonly pb::MessageParser<Lg_Clt_LegionLog> _parser = new pb::MessageParser<Lg_Clt_LegionLog>(() => new Lg_Clt_LegionLog());
    /// <summary>
    /// Stays null until parsing meets a tag this class does not handle; those fields are then kept
    /// here so WriteTo can emit them again unchanged.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<Lg_Clt_LegionLog> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Position of this message in the descriptor list of ClientReflection; the four classes here
      // use 118 to 121 in order, and a wrong index would give reflection and JSON formatting the
      // wrong schema.
      get { return global::NORSANIX.ClientReflection.Descriptor.MessageTypes[118]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // The interface view returns the same static descriptor, so reflection through IMessage sees
      // the same schema as the static property.
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public Lg_Clt_LegionLog() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public Lg_Clt_LegionLog(Lg_Clt_LegionLog other) : this() {
      // Copies the scalar and clones the list, so adding or removing entries on the copy leaves
      // the original's list as it was.
      isAll_ = other.isAll_;
      list_ = other.list_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public Lg_Clt_LegionLog Clone() {
      return new Lg_Clt_LegionLog(this);
    }

    /// <summary>Field number for the "isAll" field.</summary>
    public const int IsAllFieldNumber = 1;
    /// <summary>
    /// Defaults to false; a false value is never written, so a reader that finds no field 1 sees
    /// the same false.
    /// </summary>
    private bool isAll_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool IsAll {
      get { return isAll_; }
      set {
        isAll_ = value;
      }
    }

    /// <summary>Field number for the "list" field.</summary>
    public const int ListFieldNumber = 2;
    /// <summary>
    /// Tag 18 is field 2 shifted left three bits with wire type 2 (length-delimited); this one
    /// codec is used for writing, sizing and reading the list.
    /// </summary>
    private static readonly pb::FieldCodec<global::NORSANIX.MSG_LegionLogData> _repeated_list_codec
        = pb::FieldCodec.ForMessage(18, global::NORSANIX.MSG_LegionLogData.Parser);
    /// <summary>
    /// Readonly and created with the object, so List is never null; merging and parsing append to
    /// it rather than replacing it.
    /// </summary>
    private readonly pbc::RepeatedField<global::NORSANIX.MSG_LegionLogData> list_ = new pbc::RepeatedField<global::NORSANIX.MSG_LegionLogData>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public pbc::RepeatedField<global::NORSANIX.MSG_LegionLogData> List {
      get { return list_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      // The "as" cast yields null for any other type, and the typed overload returns false for
      // null.
      return Equals(other as Lg_Clt_LegionLog);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(Lg_Clt_LegionLog other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Fields are compared in declaration order, and unknown fields count too, so two messages
      // with equal known values but different unrecognised input are not equal.
      if (IsAll != other.IsAll) return false;
      if(!list_.Equals(other.list_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // A false flag adds nothing, so the default state hashes like an unset field, which keeps it
      // consistent with Equals.
      if (IsAll != false) hash ^= IsAll.GetHashCode();
      // The list is always mixed in; RepeatedField computes the hash from its elements, so equal
      // lists give equal hashes.
      hash ^= list_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      // Produces a JSON-like text of the fields for logging and debugging, not for exchange.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // The runtime calls InternalWriteTo below through IBufferMessage, so the field encoding
      // lives in one place.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Proto3 leaves out default values, so only true is written and false costs no bytes.
      if (IsAll != false) {
        // Tag 8 is field 1 with wire type 0 (varint), followed by one byte for the bool.
        output.WriteRawTag(8);
        output.WriteBool(IsAll);
      }
      // Each element goes out as tag 18, a length prefix and the element's bytes; an empty list
      // writes nothing.
      list_.WriteTo(ref output, _repeated_list_codec);
      // Unknown fields are written after the known ones, in the order they were read.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (IsAll != false) {
        // One tag byte plus one value byte. For example, IsAll true, an empty list and no unknown
        // fields give a size of 2.
        size += 1 + 1;
      }
      // Includes the tag and length prefix of every element, so the result matches what
      // InternalWriteTo writes.
      size += list_.CalculateSize(_repeated_list_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(Lg_Clt_LegionLog other) {
      if (other == null) {
        return;
      }
      // Only a true flag is copied, so merging a message whose flag is false never clears a true
      // flag here.
      if (other.IsAll != false) {
        IsAll = other.IsAll;
      }
      // Appends and does not replace: merging a message with 2 entries into one holding 3 leaves
      // 5.
      list_.Add(other.list_);
      // Combines both sets of unrecognised fields; the result stays null if both are null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the message's bytes, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag not matched below is stored rather than dropped, including field 1 or 2 sent
            // with an unexpected wire type.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // If field 1 appears more than once in the input, the last value read wins.
            IsAll = input.ReadBool();
            break;
          }
          case 18: {
            // Each occurrence of tag 18 adds one parsed entry, so entries keep their order in the
            // input.
            list_.AddEntriesFrom(ref input, _repeated_list_codec);
            break;
          }
        }
      }
    }
  }

  /// <summary>
  /// Message with a single unsigned number in field 1; it has no repeated or string fields.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public sealed class Clt_Lg_LegionPart : pb::IMessage<Clt_Lg_LegionPart>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<Clt_Lg_LegionPart> _parser = new pb::MessageParser<Clt_Lg_LegionPart>(() => new Clt_Lg_LegionPart());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<Clt_Lg_LegionPart> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Next index after Lg_Clt_LegionLog in the same descriptor list.
      get { return global::NORSANIX.ClientReflection.Descriptor.MessageTypes[119]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public Clt_Lg_LegionPart() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public Clt_Lg_LegionPart(Clt_Lg_LegionPart other) : this() {
      // Only a scalar and the unknown-field set need copying.
      partType_ = other.partType_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public Clt_Lg_LegionPart Clone() {
      return new Clt_Lg_LegionPart(this);
    }

    /// <summary>Field number for the "partType" field.</summary>
    public const int PartTypeFieldNumber = 1;
    /// <summary>
    /// Zero is the default and is never written to the output.
    /// </summary>
    private uint partType_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public uint PartType {
      get { return partType_; }
      set {
        partType_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as Clt_Lg_LegionPart);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(Clt_Lg_LegionPart other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Compares the number and then the unknown fields; two empty instances are equal.
      if (PartType != other.PartType) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Zero is skipped, so an unset field and an explicit zero hash the same.
      if (PartType != 0) hash ^= PartType.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Zero is left out; otherwise tag 8 (field 1, varint) is followed by the value as a varint.
      if (PartType != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(PartType);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (PartType != 0) {
        // The varint length depends on the value: PartType 5 gives 1 + 1 = 2 bytes, and 300 gives
        // 1 + 2 = 3 bytes.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(PartType);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(Clt_Lg_LegionPart other) {
      if (other == null) {
        return;
      }
      // A zero in the source is treated as unset, so a merge can never set PartType back to 0.
      if (other.PartType != 0) {
        PartType = other.PartType;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // A repeated field 1 in the input overwrites the earlier value.
            PartType = input.ReadUInt32();
            break;
          }
        }
      }
    }
  }

  /// <summary>
  /// Message with an unsigned page number in field 1 and a search string in field 2.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public sealed class Clt_Lg_LegionList : pb::IMessage<Clt_Lg_LegionList>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<Clt_Lg_LegionList> _parser = new pb::MessageParser<Clt_Lg_LegionList>(() => new Clt_Lg_LegionList());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<Clt_Lg_LegionList> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Follows Clt_Lg_LegionPart in the same descriptor list.
      get { return global::NORSANIX.ClientReflection.Descriptor.MessageTypes[120]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public Clt_Lg_LegionList() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public Clt_Lg_LegionList(Clt_Lg_LegionList other) : this() {
      page_ = other.page_;
      // .NET strings are immutable, so the copy can share the string reference with the original.
      searchKey_ = other.searchKey_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public Clt_Lg_LegionList Clone() {
      return new Clt_Lg_LegionList(this);
    }

    /// <summary>Field number for the "page" field.</summary>
    public const int PageFieldNumber = 1;
    private uint page_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public uint Page {
      get { return page_; }
      set {
        page_ = value;
      }
    }

    /// <summary>Field number for the "searchKey" field.</summary>
    public const int SearchKeyFieldNumber = 2;
    /// <summary>
    /// Starts as an empty string rather than null, which lets the Length checks below run without
    /// null tests.
    /// </summary>
    private string searchKey_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public string SearchKey {
      get { return searchKey_; }
      set {
        // CheckNotNull throws ArgumentNullException for null, so the field can never become null;
        // use "" to clear it.
        searchKey_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as Clt_Lg_LegionList);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(Clt_Lg_LegionList other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Page != other.Page) return false;
      // String == is an ordinal, case-sensitive comparison, so keys that differ only in case are
      // not equal.
      if (SearchKey != other.SearchKey) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (Page != 0) hash ^= Page.GetHashCode();
      // An empty key adds nothing, so it hashes the same as an unset field.
      if (SearchKey.Length != 0) hash ^= SearchKey.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (Page != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(Page);
      }
      // An empty string is omitted; tag 18 is field 2 with wire type 2 (length-delimited).
      if (SearchKey.Length != 0) {
        output.WriteRawTag(18);
        // Writes a varint length followed by the string's UTF-8 bytes.
        output.WriteString(SearchKey);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (Page != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Page);
      }
      if (SearchKey.Length != 0) {
        // ComputeStringSize covers the length prefix and the UTF-8 bytes. For example, "abc" gives
        // 1 + 1 + 3 = 5, and adding Page 2 (1 + 1) makes 7 in total.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(SearchKey);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(Clt_Lg_LegionList other) {
      if (other == null) {
        return;
      }
      // Zero in the source is treated as unset, so it never overwrites a page number already set
      // here.
      if (other.Page != 0) {
        Page = other.Page;
      }
      // Only a non-empty key is copied, so merging cannot clear an existing key.
      if (other.SearchKey.Length != 0) {
        SearchKey = other.SearchKey;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // Tag 8 reads field 1 as a varint; a later occurrence replaces an earlier one.
            Page = input.ReadUInt32();
            break;
          }
          case 18: {
            // ReadString decodes a length-prefixed UTF-8 string.
            SearchKey = input.ReadString();
            break;
          }
        }
      }
    }
  }

  /// <summary>
  /// Message with a repeated MSG_LegionData in field 1 and an unsigned total in field 2.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public sealed class Lg_Clt_LegionListData : pb::IMessage<Lg_Clt_LegionListData>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<Lg_Clt_LegionListData> _parser = new pb::MessageParser<Lg_Clt_LegionListData>(() => new Lg_Clt_LegionListData());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<Lg_Clt_LegionListData> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Last of the four consecutive indexes used in this file.
      get { return global::NORSANIX.ClientReflection.Descriptor.MessageTypes[121]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public Lg_Clt_LegionListData() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public Lg_Clt_LegionListData(Lg_Clt_LegionListData other) : this() {
      // The list is cloned so that changes to the copy's list do not reach the original.
      list_ = other.list_.Clone();
      total_ = other.total_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public Lg_Clt_LegionListData Clone() {
      return new Lg_Clt_LegionListData(this);
    }

    /// <summary>Field number for the "list" field.</summary>
    public const int ListFieldNumber = 1;
    /// <summary>
    /// Tag 10 is field 1 with wire type 2; the list here is field 1, unlike Lg_Clt_LegionLog, where
    /// it is field 2 with tag 18.
    /// </summary>
    private static readonly pb::FieldCodec<global::NORSANIX.MSG_LegionData> _repeated_list_codec
        = pb::FieldCodec.ForMessage(10, global::NORSANIX.MSG_LegionData.Parser);
    /// <summary>
    /// Readonly and never null; callers fill it through List.
    /// </summary>
    private readonly pbc::RepeatedField<global::NORSANIX.MSG_LegionData> list_ = new pbc::RepeatedField<global::NORSANIX.MSG_LegionData>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public pbc::RepeatedField<global::NORSANIX.MSG_LegionData> List {
      get { return list_; }
    }

    /// <summary>Field number for the "total" field.</summary>
    public const int TotalFieldNumber = 2;
    /// <summary>
    /// Independent of the list's length: nothing here ties Total to List.Count, so it is carried
    /// exactly as set or received.
    /// </summary>
    private uint total_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public uint Total {
      get { return total_; }
      set {
        total_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as Lg_Clt_LegionListData);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(Lg_Clt_LegionListData other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // List equality checks element by element and in order, so the same entries in a different
      // order are not equal.
      if(!list_.Equals(other.list_)) return false;
      if (Total != other.Total) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      hash ^= list_.GetHashCode();
      // A zero total adds nothing, matching how it is left out on the wire.
      if (Total != 0) hash ^= Total.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // The list is written first, following field-number order; the parser below accepts the two
      // fields in either order.
      list_.WriteTo(ref output, _repeated_list_codec);
      if (Total != 0) {
        // Tag 16 is field 2 with wire type 0 (varint).
        output.WriteRawTag(16);
        output.WriteUInt32(Total);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      size += list_.CalculateSize(_repeated_list_codec);
      if (Total != 0) {
        // For example, Total 150 needs a 2-byte varint, so this adds 1 + 2 = 3.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Total);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(Lg_Clt_LegionListData other) {
      if (other == null) {
        return;
      }
      // Entries from the other message are appended after the existing ones.
      list_.Add(other.list_);
      // A zero total in the source never overwrites a non-zero total here.
      if (other.Total != 0) {
        Total = other.Total;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // Each occurrence of tag 10 appends one parsed MSG_LegionData.
          case 10: {
            list_.AddEntriesFrom(ref input, _repeated_list_codec);
            break;
          }
          case 16: {
            // Tag 16 reads the total; if it appears more than once, the last value wins.
            Total = input.ReadUInt32();
            break;
          }
        }
      }
    }
  }
}
