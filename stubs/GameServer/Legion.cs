// Stand-in for the game server: legions (a game master creates one on the console for an actor,
// who leads it), each actor's legion, the legion's base data and members (Clt_Lg_GetMyLegionInfo)
// and the leader's settings (Clt_Lg_UpdateLegion), checked as GLConfig's legion section says.
using System.Collections.Generic;
using System.Linq;
using FENRATIA;
using NORSANIX;

namespace GameServer
{
    public sealed partial class Account
    {
        /// <summary>The legion the actor is in (0: none).</summary>
        public uint LegionId;
    }

    public sealed partial class Server
    {
        readonly Dictionary<uint, Lg_Clt_LegionBase> _legions = new Dictionary<uint, Lg_Clt_LegionBase>();

        /// <summary>A game master's new legion led by the actor, who is told it joined (Lg_Clt_JoinedLegion).</summary>
        public OpResult CreateLegion(uint actorId, string name)
        {
            lock (Lock)
            {
                var a = _accounts.Values.FirstOrDefault(x => x.ActorId == actorId);
                if (a == null) return OpResult.ActorDataNotExist;
                if (a.LegionId != 0) return OpResult.LegionAlreadyJoined;
                var config = Gameplay.Common.GLConfig.Inst.legion;
                var legion = new Lg_Clt_LegionBase
                {
                    Id = (uint)_legions.Count + 1, Name = name ?? "", Level = 1, CreateTime = NowSeconds, IconId = (uint)config.LegionHeadList[0],
                    TagIds = { (uint)config.LegionLabelList[0] }, MinActorLevel = (uint)config.LegionJoinLevelLimit, ManifestoId = 1, RegimentalCommanderId = actorId,
                };
                var result = CheckLegion(legion.Id, legion.Name, legion.TagIds.Count, legion.MinActorLevel);
                if (result != OpResult.Ok) return result;
                _legions[legion.Id] = legion;
                a.LegionId = legion.Id;
                a.Session?.Joined();
                return OpResult.Ok;
            }
        }

        /// <summary>A legion's settings as GLConfig allows them and the settings window asks: a name of 3 to 7 plain characters no other legion has, the tags, the join level.</summary>
        internal OpResult CheckLegion(uint id, string name, int tags, uint minLevel)
        {
            var config = Gameplay.Common.GLConfig.Inst.legion;
            if (name.Length < 3 || name.Length > 7) return OpResult.LegionNameLenError;
            if (!Session.ValidText(name, 7)) return OpResult.LegionNameTxtHasInvalidChar;
            if (_legions.Values.Any(l => l.Id != id && l.Name == name)) return OpResult.LegionNameExist;
            if (tags < 1 || tags > config.LegionLabelMax) return OpResult.LegionTagCountLimit;
            return minLevel < config.LegionJoinLevelLimit ? OpResult.LegionJoinLevelLimitError : OpResult.Ok;
        }

        internal Lg_Clt_LegionBase Legion(uint id) => _legions.GetValueOrDefault(id);

        internal List<Account> LegionMembers(uint id) => _accounts.Values.Where(a => a.LegionId == id).ToList();
    }

    sealed partial class Session
    {
        internal void Joined() => Send(MSGID.LgCltJoinedLegion, new Lg_Clt_JoinedLegion());

        OpResult ServeLegion(MSGID id, byte[] body)
        {
            var legion = _server.Legion(_account.LegionId);
            switch (id)
            {
                case MSGID.CltLgGetMyLegionInfo:
                {
                    if (legion == null) return OpResult.LegionNoJoined;
                    // Members first: the base data counts them.
                    var members = new Lg_Clt_LegionMember { IsAll = true };
                    members.Members.Add(_server.LegionMembers(legion.Id).Select(m => new MSG_LegionActorData
                    {
                        ActorId = m.ActorId, Nickname = m.Strings.GetValueOrDefault((uint)ActorProp.Nickname) ?? "", Level = m.Props.GetValueOrDefault((uint)ActorProp.Level),
                        IsOnline = m.Session != null ? 1u : 0, LastLoginTime = m.Props.GetValueOrDefault((uint)ActorProp.LastLogin),
                    }));
                    Send(MSGID.LgCltLegionMember, members);
                    Send(MSGID.LgCltLegionApply, new Lg_Clt_LegionApply { IsAll = true });
                    Send(MSGID.LgCltLegionBase, legion);
                    return OpResult.Ok;
                }
                case MSGID.CltLgUpdateLegion:
                {
                    var info = Clt_Lg_UpdateLegion.Parser.ParseFrom(body).Info ?? new MSG_LegionData();
                    if (legion == null) return OpResult.LegionNoJoined;
                    if (info.Id != legion.Id) return OpResult.LegionNotExist;
                    if (legion.RegimentalCommanderId != _account.ActorId) return OpResult.LegionPositionMismatch;
                    var result = _server.CheckLegion(legion.Id, info.Name, info.TagIds.Count, info.MinActorLevel);
                    if (result != OpResult.Ok) return result;
                    (legion.Name, legion.IconId, legion.MinActorLevel, legion.ExamineType, legion.ManifestoId) = (info.Name, info.IconId, info.MinActorLevel, info.ExamineType, info.ManifestoId);
                    legion.TagIds.Clear();
                    legion.TagIds.Add(info.TagIds);
                    foreach (var m in _server.LegionMembers(legion.Id)) m.Session?.Send(MSGID.LgCltLegionBase, legion);
                    return OpResult.Ok;
                }
                default:
                    return OpResult.PathNotExist; // a request this stand-in does not serve
            }
        }
    }
}
