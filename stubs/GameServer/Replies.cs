// Stand-in for the game server: the PvP defence team, PvP information and records, and the
// real-name (adult) check, answered from what the account keeps.
using System.Collections.Generic;
using System.Linq;
using FENRATIA;
using Google.Protobuf;
using NORSANIX;

namespace GameServer
{
    public sealed partial class Account
    {
        /// <summary>The saved Clt_G_SetDefenceTeamForPvp's bytes (null until one is saved).</summary>
        public ByteString DefenceTeam;
        public uint PvpScore = 1000;
        public readonly List<MSG_PvpRecord> PvpRecords = new List<MSG_PvpRecord>();
    }

    sealed partial class Session
    {
        /// <summary>The actor's PvP part with its saved defence team, if it has one.</summary>
        void PushPvp()
        {
            if (_account.DefenceTeam != null) Send(MSGID.GCltActorPvp, new G_Clt_ActorPvp { Datas = _account.DefenceTeam });
        }

        /// <summary>The requests Request does not serve itself.</summary>
        OpResult Reply(MSGID id, byte[] body)
        {
            var a = _account;
            switch (id)
            {
                case MSGID.CltGSetDefenceTeamForPvp:
                {
                    if (Clt_G_SetDefenceTeamForPvp.Parser.ParseFrom(body).UnitIds.Count == 0) return OpResult.PvpTeamDataNotExist;
                    a.DefenceTeam = ByteString.CopyFrom(body);
                    PushPvp();
                    return OpResult.Ok;
                }
                case MSGID.CltGPvpInformation:
                {
                    // Ranked by score among the accounts, the earlier actor first on a tie.
                    var ranked = _server.PvpRanking();
                    var info = new G_Clt_PvpInformation { Score = a.PvpScore, Order = (uint)ranked.IndexOf(a) + 1 };
                    info.Rivals.Add(ranked.Where(r => r != a && r.DefenceTeam != null).Select(r => new MSG_PvpActor
                    {
                        ActorId = r.ActorId, Nickname = r.Strings.GetValueOrDefault((uint)ActorProp.Nickname), Socre = r.PvpScore,
                        Order = (uint)ranked.IndexOf(r) + 1, Level = r.Props.GetValueOrDefault((uint)ActorProp.Level),
                        HeadIcon = r.Props.GetValueOrDefault((uint)ActorProp.HeadIcon), Avatar = r.Props.GetValueOrDefault((uint)ActorProp.Avatar),
                        DefenceData = r.DefenceTeam,
                    }));
                    Send(MSGID.GCltPvpInformation, info);
                    return OpResult.Ok;
                }
                case MSGID.CltGPvpRecords:
                    Send(MSGID.GCltPvpRecords, new G_Clt_PvpRecords { Datas = { a.PvpRecords } });
                    return OpResult.Ok;
                case MSGID.CltGAdultAuth:
                    return OpResult.Ok;
                default:
                    return OpResult.PathNotExist; // a request this stand-in does not serve
            }
        }
    }

    public sealed partial class Server
    {
        internal List<Account> PvpRanking() => _accounts.Values.OrderByDescending(x => x.PvpScore).ThenBy(x => x.ActorId).ToList();
    }
}
