// Stand-in for the game server: the teams (G_Clt_ActorTeam), a new account's first team and
// energy, levels entered and left (Level.json's costs and rewards) and the task counters that
// logins and fights raise.
using System;
using System.Collections.Generic;
using System.Linq;
using FENRATIA;
using Gameplay.Level;
using Newtonsoft.Json;
using NORSANIX;
using UnityEngine;

namespace GameServer
{
    public sealed partial class Account
    {
        public readonly SortedDictionary<uint, MSG_TeamInfo> Teams = new SortedDictionary<uint, MSG_TeamInfo>();
        /// <summary>The level entered and paid for, until it is left (0: none).</summary>
        public uint InLevel;
        public readonly HashSet<uint> ClearedLevels = new HashSet<uint>();
        public readonly HashSet<(uint level, uint star)> Stars = new HashSet<(uint, uint)>();
        /// <summary>The sign-in day (from 05:00) of the last login.</summary>
        public DateTime LoginDay;
    }

    public sealed partial class Server
    {
        /// <summary>A new account: full energy, and the units the first-time flow's first fight puts under the player's control as its first team.</summary>
        static void GiveStarter(Account a)
        {
            var tables = TableManager.Instance.Tables;
            int energy = Gameplay.Common.GLConfig.Inst.data.EnergyPointID;
            a.Items[(uint)energy] = (uint)tables.Item.Get(energy).MaxCount;
            var level = tables.Level.Get(tables.GlobalConfig.FirstTimeFlowFight2Id);
            var team = new MSG_TeamInfo { Index = 1, Name = "Team 1" };
            foreach (var u in JsonConvert.DeserializeObject<LevelData>(Resources.Load<TextAsset>("Level/" + level.Data).text).units.Where(u => u.troop == 0 && u.control))
            {
                uint id = (uint)u.id;
                if (u.vehicle ? tables.Vehicle.GetOrDefault(u.id) == null : tables.CharacterAttri.GetOrDefault(u.id) == null) continue;
                if (u.vehicle) a.Vehicles[id] = new MSG_VehicleInfo { Id = id };
                else a.Characters[id] = new MSG_CharacterInfo { Id = id, Level = 1, SkinId = 1 };
                team.UnitIds.Add(id);
            }
            a.Teams[team.Index] = team;
        }
    }

    sealed partial class Session
    {
        /// <summary>At login: on the first login of a sign-in day the daily tasks start again and the login counters rise; the teams are pushed.</summary>
        void OnLogin()
        {
            var day = DateTimeOffset.FromUnixTimeSeconds(_server.NowSeconds).LocalDateTime.AddHours(-5).Date;
            if (_account.LoginDay != day)
            {
                _account.LoginDay = day;
                foreach (var r in TaskRows.Where(r => r.Type == Gameplay.FunctionType.DayTask))
                {
                    _account.ClaimedTasks.Remove((uint)r.ID);
                    _account.TaskCounts.Remove((uint)r.CountID);
                }
                RaiseTasks("Login", false);
            }
            Send(MSGID.GCltActorTeam, new G_Clt_ActorTeam { IsAll = true, Infos = { _account.Teams.Values } });
        }

        /// <summary>Raises by one the counters of the tasks whose description ends with the event's name, and pushes them if asked.</summary>
        void RaiseTasks(string name, bool push)
        {
            var rows = TaskRows.Where(r => r.Describe.EndsWith("_" + name)).ToList();
            foreach (uint id in rows.Select(r => (uint)r.CountID).Distinct())
                _account.TaskCounts[id] = _account.TaskCounts.GetValueOrDefault(id) + 1;
            if (push && rows.Count > 0) PushTasks(false, rows);
        }

        OpResult LevelRequest(MSGID id, byte[] body)
        {
            var a = _account;
            switch (id)
            {
                case MSGID.CltGCreateTeam:
                {
                    var r = Clt_G_CreateTeam.Parser.ParseFrom(body);
                    if (r.UnitIds.Any(u => u != 0 && !a.Characters.ContainsKey(u) && !a.Vehicles.ContainsKey(u))) return OpResult.TeamCharacterNotExist;
                    a.Teams[r.Index] = new MSG_TeamInfo { Index = r.Index, Name = r.Name, Icon = r.Icon, Commander = r.Commander, UnitIds = { r.UnitIds } };
                    Send(MSGID.GCltActorTeam, new G_Clt_ActorTeam { Infos = { a.Teams[r.Index] } });
                    return OpResult.Ok;
                }
                case MSGID.CltGEnterLevel:
                {
                    var r = Clt_G_EnterLevel.Parser.ParseFrom(body);
                    var row = TableManager.Instance.Tables.Level.GetOrDefault((int)r.LevelId);
                    if (row == null) return OpResult.LevelSchemaNotExist;
                    if (Trade(ItemSource.LevelPassNormal, r.LevelId, row.CostItems.Select(c => ((uint)c.Id, (uint)c.Count)).ToArray()) != OpResult.Ok)
                        return OpResult.LevelItemNotEnough;
                    a.InLevel = r.LevelId;
                    return OpResult.Ok;
                }
                case MSGID.CltGExitLevel:
                {
                    var r = Clt_G_ExitLevel.Parser.ParseFrom(body);
                    uint level = a.InLevel;
                    if (level == 0) return OpResult.LevelExitInvalid;
                    if (r.StarIndex.Any(s => s > 2)) return OpResult.LevelStarIsTooLarge;
                    a.InLevel = 0;
                    RaiseTasks("Battle", true);
                    if (!r.IsSuccess) return OpResult.Ok;
                    var row = TableManager.Instance.Tables.Level.Get((int)level);
                    var given = new List<(ItemSource, List<cfg.item.ItemCounts>)>();
                    if (a.ClearedLevels.Add(level)) given.Add((ItemSource.LevelPassFirst, row.FirstRewards));
                    given.Add((ItemSource.LevelPassNormal, row.NormalRewards));
                    foreach (uint star in r.StarIndex.Distinct().Where(s => a.Stars.Add((level, s))))
                        given.Add((ItemSource.LevelPassStar1 + (int)star, row.StarRewards));
                    PushLevelRewards(level, given);
                    RaiseTasks("Win", true);
                    return OpResult.Ok;
                }
                default:
                    return OpResult.PathNotExist;
            }
        }

        /// <summary>The rewards reach the bag; the new counts are pushed, then one item list per source (the first starts the batch).</summary>
        void PushLevelRewards(uint level, List<(ItemSource source, List<cfg.item.ItemCounts> items)> given)
        {
            foreach (var i in given.SelectMany(g => g.items)) _account.Items[(uint)i.Id] = _account.Items.GetValueOrDefault((uint)i.Id) + (uint)i.Count;
            var counts = new G_Clt_ActorItem();
            counts.Infos.Add(given.SelectMany(g => g.items).Select(i => (uint)i.Id).Distinct().Select(i => new MSG_ItemInfo { Id = i, Count = _account.Items[i] }));
            Send(MSGID.GCltActorItem, counts);
            for (int n = 0; n < given.Count; n++)
                Send(MSGID.GCltItemList, new G_Clt_ItemList { Index = (uint)n, ItemSource = (uint)given[n].source, SourceId = level,
                    ItemId = { given[n].items.Select(i => (uint)i.Id) }, ItemCount = { given[n].items.Select(i => (uint)i.Count) } });
        }
    }
}
