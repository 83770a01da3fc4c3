/*
 * Defines two protobuf message types that carry team formation data, each with its own
 * field-by-field serialization, parsing, equality, hashing, cloning and merging built on
 * Google.Protobuf's buffer APIs. G_Clt_ActorTeam holds a boolean flag plus two lists of
 * MSG_TeamInfo entries, while Clt_G_CreateTeam holds one team's index, name, icon, commander, unit
 * and skill id lists and a page number. In both classes, WriteTo and MergeFrom(CodedInputStream)
 * only hand the message to the stream, which calls back into the explicit IBufferMessage methods
 * that do the real work. Scalars at their default (false, 0, empty string) are skipped when
 * writing, sizing, hashing and merging, so on the wire a default value and an absent one look the
 * same. Tags the class does not handle are kept in _unknownFields and written back out, so they
 * survive a parse-and-write round trip.
 */
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace NORSANIX
{
    /// <summary>
    /// G_Clt_ActorTeam
    /// 服务器推送编队数据
    /// </summary>
    public sealed class G_Clt_ActorTeam : IMessage<G_Clt_ActorTeam>, IMessage, System.IEquatable<G_Clt_ActorTeam>, IDeepCloneable<G_Clt_ActorTeam>, IBufferMessage
    {
        /// <summary>
        /// Shared parser whose factory makes an empty message; parsing then fills it through
        /// InternalMergeFrom.
        /// </summary>
        private static readonly MessageParser<G_Clt_ActorTeam> _parser = new MessageParser<G_Clt_ActorTeam>(() => new G_Clt_ActorTeam());
        /// <summary>
        /// Stays null until an unhandled tag is read, which is why every use either checks for null
        /// or goes through UnknownFieldSet helpers.
        /// </summary>
        private UnknownFieldSet _unknownFields;

        public static MessageParser<G_Clt_ActorTeam> Parser { get { return _parser; } }

        public static MessageDescriptor Descriptor
        {
            get { return ClientReflection.Descriptor.MessageTypes[47]; }
        }

        /// <summary>
        /// Explicit interface version, so code holding only an IMessage gets the same descriptor as
        /// the static property.
        /// </summary>
        MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        public G_Clt_ActorTeam()
        {
        }

        /// <summary>
        /// Makes a deep copy: the flag is copied by value and both lists are cloned rather than
        /// shared, so adding to the copy leaves the source unchanged.
        /// </summary>
        public G_Clt_ActorTeam(G_Clt_ActorTeam other) : this()
        {
            isAll_ = other.isAll_;
            infos_ = other.infos_.Clone();
            lbTeams_ = other.lbTeams_.Clone();
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        public G_Clt_ActorTeam Clone()
        {
            return new G_Clt_ActorTeam(this);
        }

        /// <summary>是否为全量推送</summary>
        public const int IsAllFieldNumber = 1;
        private bool isAll_;
        public bool IsAll
        {
            get { return isAll_; }
            set { isAll_ = value; }
        }

        /// <summary>本地用户编队</summary>
        public const int InfosFieldNumber = 2;
        /// <summary>
        /// Tag 18 is field 2 with the length-delimited wire type (2 &lt;&lt; 3 | 2), and each team
        /// is written as its own embedded message under this tag.
        /// </summary>
        private static readonly FieldCodec<MSG_TeamInfo> _repeated_infos_codec = FieldCodec.ForMessage(18, MSG_TeamInfo.Parser);
        /// <summary>
        /// The list reference is readonly, so callers can change its contents through Infos but
        /// cannot replace it, and the codec and merge code can count on it never being null.
        /// </summary>
        private readonly RepeatedField<MSG_TeamInfo> infos_ = new RepeatedField<MSG_TeamInfo>();
        public RepeatedField<MSG_TeamInfo> Infos
        {
            get { return infos_; }
        }

        /// <summary>编队库</summary>
        public const int LbTeamsFieldNumber = 3;
        /// <summary>
        /// Tag 26 is field 3, also length-delimited (3 &lt;&lt; 3 | 2), and it uses the same
        /// MSG_TeamInfo parser as Infos.
        /// </summary>
        private static readonly FieldCodec<MSG_TeamInfo> _repeated_lbTeams_codec = FieldCodec.ForMessage(26, MSG_TeamInfo.Parser);
        private readonly RepeatedField<MSG_TeamInfo> lbTeams_ = new RepeatedField<MSG_TeamInfo>();
        public RepeatedField<MSG_TeamInfo> LbTeams
        {
            get { return lbTeams_; }
        }

        public override bool Equals(object other)
        {
            return Equals(other as G_Clt_ActorTeam);
        }

        public bool Equals(G_Clt_ActorTeam other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            // The lists compare element by element in order, so the same teams in a different
            // order make the messages unequal.
            if (IsAll != other.IsAll) return false;
            if (!infos_.Equals(other.infos_)) return false;
            if (!lbTeams_.Equals(other.lbTeams_)) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        public override int GetHashCode()
        {
            int hash = 1;
            // A false flag leaves the hash untouched, which matches how default values are treated
            // everywhere else in the class.
            if (IsAll != false) hash ^= IsAll.GetHashCode();
            hash ^= infos_.GetHashCode();
            hash ^= lbTeams_.GetHashCode();
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        public override string ToString()
        {
            // Produces diagnostic JSON text of the fields for logging and debugging.
            return JsonFormatter.ToDiagnosticString(this);
        }

        public void WriteTo(CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            // Tag 8 is field 1 as a varint. A true bool encodes in one byte, so the field costs
            // two bytes, which is the 1 + 1 counted in CalculateSize.
            if (IsAll != false)
            {
                output.WriteRawTag(8);
                output.WriteBool(IsAll);
            }
            // An empty list writes nothing, and otherwise every element is written with its own
            // tag.
            infos_.WriteTo(ref output, _repeated_infos_codec);
            lbTeams_.WriteTo(ref output, _repeated_lbTeams_codec);
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        public int CalculateSize()
        {
            int size = 0;
            if (IsAll != false)
            {
                // Counts one byte for tag 8 and one byte for the encoded true value.
                size += 1 + 1;
            }
            size += infos_.CalculateSize(_repeated_infos_codec);
            size += lbTeams_.CalculateSize(_repeated_lbTeams_codec);
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        public void MergeFrom(G_Clt_ActorTeam other)
        {
            if (other == null)
            {
                return;
            }
            // Because only non-default scalars are copied, a false flag in other can never clear a
            // true flag here.
            if (other.IsAll != false)
            {
                IsAll = other.IsAll;
            }
            // Lists are appended rather than replaced, so merging a message holding two teams into
            // one holding three leaves five.
            infos_.Add(other.infos_);
            lbTeams_.Add(other.lbTeams_);
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        public void MergeFrom(CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            // ReadTag returns 0 at the end of the current input, which ends the loop.
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        // Unhandled tags are kept instead of being dropped, and this includes a
                        // known field number arriving with an unexpected wire type.
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 8:
                        // If field 1 appears more than once, the last value read wins.
                        IsAll = input.ReadBool();
                        break;
                    case 18:
                        // Each occurrence of tag 18 appends one entry, so the list is built in
                        // wire order.
                        infos_.AddEntriesFrom(ref input, _repeated_infos_codec);
                        break;
                    case 26:
                        lbTeams_.AddEntriesFrom(ref input, _repeated_lbTeams_codec);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Clt_G_CreateTeam
    /// 客户端创建/更新编队
    /// </summary>
    public sealed class Clt_G_CreateTeam : IMessage<Clt_G_CreateTeam>, IMessage, System.IEquatable<Clt_G_CreateTeam>, IDeepCloneable<Clt_G_CreateTeam>, IBufferMessage
    {
        private static readonly MessageParser<Clt_G_CreateTeam> _parser = new MessageParser<Clt_G_CreateTeam>(() => new Clt_G_CreateTeam());
        private UnknownFieldSet _unknownFields;

        public static MessageParser<Clt_G_CreateTeam> Parser { get { return _parser; } }

        public static MessageDescriptor Descriptor
        {
            get { return ClientReflection.Descriptor.MessageTypes[48]; }
        }

        MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        public Clt_G_CreateTeam()
        {
        }

        /// <summary>
        /// Scalars and the string reference are copied directly, while the two id lists are cloned
        /// so the copy's lists are independent.
        /// </summary>
        public Clt_G_CreateTeam(Clt_G_CreateTeam other) : this()
        {
            index_ = other.index_;
            name_ = other.name_;
            icon_ = other.icon_;
            commander_ = other.commander_;
            unitIds_ = other.unitIds_.Clone();
            playerSkills_ = other.playerSkills_.Clone();
            page_ = other.page_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        public Clt_G_CreateTeam Clone()
        {
            return new Clt_G_CreateTeam(this);
        }

        /// <summary>编队索引</summary>
        public const int IndexFieldNumber = 1;
        private uint index_;
        public uint Index
        {
            get { return index_; }
            set { index_ = value; }
        }

        /// <summary>编队名称</summary>
        public const int NameFieldNumber = 2;
        /// <summary>
        /// Starts as an empty string, not null, so the Name.Length checks elsewhere never meet
        /// null.
        /// </summary>
        private string name_ = "";
        public string Name
        {
            get { return name_; }
            // Null is rejected here, which enforces the non-null rule for every assignment,
            // including the ones made during MergeFrom and parsing.
            set { name_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        /// <summary>编队图标ID</summary>
        public const int IconFieldNumber = 3;
        private uint icon_;
        public uint Icon
        {
            get { return icon_; }
            set { icon_ = value; }
        }

        /// <summary>指挥官ID</summary>
        public const int CommanderFieldNumber = 4;
        private uint commander_;
        public uint Commander
        {
            get { return commander_; }
            set { commander_ = value; }
        }

        /// <summary>佣兵ID列表</summary>
        public const int UnitIdsFieldNumber = 5;
        /// <summary>
        /// Tag 42 is field 5 with the length-delimited wire type, so the ids are written packed:
        /// one tag, a byte length, then each id as a varint.
        /// </summary>
        private static readonly FieldCodec<uint> _repeated_unitIds_codec = FieldCodec.ForUInt32(42);
        private readonly RepeatedField<uint> unitIds_ = new RepeatedField<uint>();
        public RepeatedField<uint> UnitIds
        {
            get { return unitIds_; }
        }

        /// <summary>指挥官技能ID列表</summary>
        public const int PlayerSkillsFieldNumber = 6;
        /// <summary>
        /// Tag 50 is field 6, packed the same way as the unit ids.
        /// </summary>
        private static readonly FieldCodec<uint> _repeated_playerSkills_codec = FieldCodec.ForUInt32(50);
        private readonly RepeatedField<uint> playerSkills_ = new RepeatedField<uint>();
        public RepeatedField<uint> PlayerSkills
        {
            get { return playerSkills_; }
        }

        /// <summary>页码</summary>
        public const int PageFieldNumber = 7;
        private uint page_;
        public uint Page
        {
            get { return page_; }
            set { page_ = value; }
        }

        public override bool Equals(object other)
        {
            return Equals(other as Clt_G_CreateTeam);
        }

        public bool Equals(Clt_G_CreateTeam other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (Index != other.Index) return false;
            // String inequality in C# compares the characters ordinally, not the references.
            if (Name != other.Name) return false;
            if (Icon != other.Icon) return false;
            if (Commander != other.Commander) return false;
            if (!unitIds_.Equals(other.unitIds_)) return false;
            if (!playerSkills_.Equals(other.playerSkills_)) return false;
            if (Page != other.Page) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        public override int GetHashCode()
        {
            int hash = 1;
            if (Index != 0) hash ^= Index.GetHashCode();
            // An empty name is skipped in the hash, just like the zero-valued scalars.
            if (Name.Length != 0) hash ^= Name.GetHashCode();
            if (Icon != 0) hash ^= Icon.GetHashCode();
            if (Commander != 0) hash ^= Commander.GetHashCode();
            hash ^= unitIds_.GetHashCode();
            hash ^= playerSkills_.GetHashCode();
            if (Page != 0) hash ^= Page.GetHashCode();
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        public void WriteTo(CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            // Fields are written in field-number order with zeros and an empty name left out, so a
            // message that has only its lists set writes only those lists.
            if (Index != 0)
            {
                output.WriteRawTag(8);
                output.WriteUInt32(Index);
            }
            if (Name.Length != 0)
            {
                // Tag 18 is field 2, length-delimited: the UTF-8 byte length followed by the
                // bytes.
                output.WriteRawTag(18);
                output.WriteString(Name);
            }
            if (Icon != 0)
            {
                output.WriteRawTag(24);
                output.WriteUInt32(Icon);
            }
            if (Commander != 0)
            {
                output.WriteRawTag(32);
                output.WriteUInt32(Commander);
            }
            // An empty id list writes nothing, not even a tag.
            unitIds_.WriteTo(ref output, _repeated_unitIds_codec);
            playerSkills_.WriteTo(ref output, _repeated_playerSkills_codec);
            if (Page != 0)
            {
                output.WriteRawTag(56);
                output.WriteUInt32(Page);
            }
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        public int CalculateSize()
        {
            int size = 0;
            if (Index != 0)
            {
                // Each scalar costs one tag byte plus its varint size. For example, Index 300
                // needs two varint bytes, giving 3 in total.
                size += 1 + CodedOutputStream.ComputeUInt32Size(Index);
            }
            if (Name.Length != 0)
            {
                // ComputeStringSize includes the length prefix, so a five-character ASCII name
                // counts 1 + 1 + 5 = 7 bytes.
                size += 1 + CodedOutputStream.ComputeStringSize(Name);
            }
            if (Icon != 0)
            {
                size += 1 + CodedOutputStream.ComputeUInt32Size(Icon);
            }
            if (Commander != 0)
            {
                size += 1 + CodedOutputStream.ComputeUInt32Size(Commander);
            }
            // A packed list is sized as its tag, its length prefix and all of its varints
            // together, and an empty list adds 0.
            size += unitIds_.CalculateSize(_repeated_unitIds_codec);
            size += playerSkills_.CalculateSize(_repeated_playerSkills_codec);
            if (Page != 0)
            {
                size += 1 + CodedOutputStream.ComputeUInt32Size(Page);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        public void MergeFrom(Clt_G_CreateTeam other)
        {
            if (other == null)
            {
                return;
            }
            // Non-zero scalars in other overwrite this message, while zeros count as unset and
            // leave the current values alone.
            if (other.Index != 0)
            {
                Index = other.Index;
            }
            if (other.Name.Length != 0)
            {
                Name = other.Name;
            }
            if (other.Icon != 0)
            {
                Icon = other.Icon;
            }
            if (other.Commander != 0)
            {
                Commander = other.Commander;
            }
            // Id lists are appended in order, so merging can repeat an id that is already present.
            unitIds_.Add(other.unitIds_);
            playerSkills_.Add(other.playerSkills_);
            if (other.Page != 0)
            {
                Page = other.Page;
            }
            // Unknown fields from both messages are combined, and the result stays null only if
            // both sides were null.
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        public void MergeFrom(CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 8:
                        Index = input.ReadUInt32();
                        break;
                    case 18:
                        Name = input.ReadString();
                        break;
                    case 24:
                        Icon = input.ReadUInt32();
                        break;
                    case 32:
                        Commander = input.ReadUInt32();
                        break;
                    // Tags 40 and 42 both mean field 5: 40 is a single unpacked varint and 42 is a
                    // packed block. AddEntriesFrom accepts either, so senders using either
                    // encoding are read correctly.
                    case 40:
                    case 42:
                        unitIds_.AddEntriesFrom(ref input, _repeated_unitIds_codec);
                        break;
                    // Field 6 accepts the same two encodings, with 48 for unpacked and 50 for
                    // packed.
                    case 48:
                    case 50:
                        playerSkills_.AddEntriesFrom(ref input, _repeated_playerSkills_codec);
                        break;
                    case 56:
                        // Field 7 arrives as a varint under tag 56 (7 << 3), and a repeated
                        // occurrence overwrites the earlier page value.
                        Page = input.ReadUInt32();
                        break;
                }
            }
        }
    }
}
