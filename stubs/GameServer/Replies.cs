// Stand-in for the game server: the PvP defence team, PvP information and records, the tasks
// (rows of Config/Task.json, the same table the client reads) and the real-name (adult) check,
// answered from what the account keeps.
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
        /// <summary>The task counters (a task row's CountID) and the tasks claimed.</summary>
        public readonly SortedDictionary<uint, uint> TaskCounts = new SortedDictionary<uint, uint>();
        public readonly HashSet<uint> ClaimedTasks = new HashSet<uint>();

        /// <summary>Claimed, else finished (its counter reached the row's first check parameter), else not.</summary>
        public TaskState TaskStatus(cfg.DataTask row) => ClaimedTasks.Contains((uint)row.ID) ? TaskState.Claimed
            : TaskCounts.GetValueOrDefault((uint)row.CountID) >= row.CheckParam1 ? TaskState.Available : TaskState.Uncompleted;
    }

    sealed partial class Session
    {
        static List<cfg.DataTask> TaskRows => TableManager.Instance.Tables.Task.DataList;

        /// <summary>At login: every task with its status and the counters, the PvP part, then a member's legion (Lg_Clt_JoinedLegion, on which the client asks for it).</summary>
        void PushLoginParts()
        {
            PushTasks(true, TaskRows);
            PushPvp();
            if (_account.LegionId != 0) Joined();
        }

        void PushTasks(bool all, IEnumerable<cfg.DataTask> rows)
        {
            var push = new G_Clt_ActorTask { IsAll = all };
            push.Infos.Add(rows.Select(r => new MSG_TaskInfo { Id = (uint)r.ID, Status = (uint)_account.TaskStatus(r) }));
            push.Counts.Add(_account.TaskCounts.Select(c => new MSG_TaskCount { Id = c.Key, Count = c.Value }));
            Send(MSGID.GCltActorTask, push);
        }

        /// <summary>Claims the finished tasks: their rewards reach the bag, their new status is pushed.</summary>
        OpResult Claim(List<cfg.DataTask> rows)
        {
            if (rows.Count == 0) return OpResult.TaskNotDone; // nothing finished to claim
            foreach (var r in rows) _account.ClaimedTasks.Add((uint)r.ID);
            var given = rows.SelectMany(r => r.Rewards).GroupBy(i => (uint)i.Id, i => (uint)i.Count).Select(g => (g.Key, (uint)g.Sum(c => c))).ToArray();
            foreach (var (item, count) in given) _account.Items[item] = _account.Items.GetValueOrDefault(item) + count;
            PushItems(ItemSource.Task, rows.Count == 1 ? (uint)rows[0].ID : 0, given);
            PushTasks(false, rows);
            return OpResult.Ok;
        }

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
                case MSGID.CltGTaskClaim:
                {
                    var row = TableManager.Instance.Tables.Task.GetOrDefault((int)Clt_G_TaskClaim.Parser.ParseFrom(body).TaskId);
                    if (row == null) return OpResult.TaskSchemaNotExist;
                    var status = a.TaskStatus(row);
                    if (status != TaskState.Available) return status == TaskState.Claimed ? OpResult.TaskAlreadyClaimed : OpResult.TaskNotDone;
                    return Claim(new List<cfg.DataTask> { row });
                }
                case MSGID.CltGTaskClaimAll:
                {
                    var types = Clt_G_TaskClaimAll.Parser.ParseFrom(body).TaskTypes;
                    return Claim(TaskRows.Where(r => types.Contains((uint)r.Type) && a.TaskStatus(r) == TaskState.Available).ToList());
                }
                case MSGID.CltGAdultAuth:
                    return OpResult.IdentityAuthFailed; // no identity service to ask here
                default:
                    return Serve(id, body);
            }
        }
    }

    public sealed partial class Server
    {
        internal List<Account> PvpRanking() => _accounts.Values.OrderByDescending(x => x.PvpScore).ThenBy(x => x.ActorId).ToList();
    }
}
