/*
 * This keeps the old legion battle state as the battle server pushes it. Init* methods replace a
 * whole collection. Update* methods change known entries in place and skip ids or indexes they do
 * not hold, so InitActorData and InitBuildingData must come before the updates and combats that
 * refer to them. FightStart and FightOver set each listed actor's Command, to combat at the start
 * and to dead, escape or idle at the end, and FightOver adds the finished combat at the front of
 * Records.
 */
using System.Collections.Generic;
using System.Linq;
using Gameplay.Bullet;
using Google.Protobuf.Collections;
using NORSANIX;
using PhxhSDK;

namespace Gameplay.LegionBattle
{
    /// <summary>One member's entry on the legion battle roster.</summary>
    public sealed class BattleMemberInfo
    {
        public readonly MSG_LB_Member Member;
        public readonly bool IsMercenary;
        /// <summary>
        /// The status is cast from Member.TeamStatus on every read rather than stored, so a change
        /// to the message shows up here.
        /// </summary>
        public LegionBattleTeamStatus TeamStatus => (LegionBattleTeamStatus)Member.TeamStatus;

        public BattleMemberInfo(MSG_LB_Member member, bool isMercenary)
        {
            Member = member;
            IsMercenary = isMercenary;
        }
    }

    /// <summary>
    /// The state of the old legion battle as the battle server pushes it (the B_Clt_* handlers in
    /// NmMessage.cs): the roster, the battlefield, its actors and buildings, the notices and the end.
    /// Only what those handlers store; the battle's screens are not in this tree.
    /// </summary>
    public sealed class OldLegionBattleManager : Singlenton<OldLegionBattleManager>
    {
        /// <summary>
        /// These roster lists are not filled in this class; it only orders three of them by
        /// Member.Position through the Sort* methods.
        /// </summary>
        public readonly List<BattleMemberInfo> BattleMemberInfos = new List<BattleMemberInfo>();
        public readonly List<BattleMemberInfo> FightMemberInfos = new List<BattleMemberInfo>();
        public readonly List<BattleMemberInfo> WaitMemberInfos = new List<BattleMemberInfo>();
        public readonly List<BattleMemberInfo> LockList = new List<BattleMemberInfo>();
        public int MapID;
        public BattlefieldActorCamp MyCamp;
        public uint StartTime;
        public int TimeLength;
        public MSG_LB_Legion LegionA, LegionB;
        public readonly Dictionary<uint, MSG_LB_Actor> Actors = new Dictionary<uint, MSG_LB_Actor>();
        public readonly Dictionary<uint, MSG_LB_Building> Buildings = new Dictionary<uint, MSG_LB_Building>();
        /// <summary>
        /// New notices are only appended, with no duplicate check, and only InitLegionData empties
        /// the list.
        /// </summary>
        public readonly List<(BattlefieldActorCamp camp, int z, int x, E_LegionBattleNotice notice)> Notices = new List<(BattlefieldActorCamp, int, int, E_LegionBattleNotice)>();
        /// <summary>
        /// This is null until LegionBattleOver runs, and InitLegionData sets it back to null, so
        /// null means no result yet for the current battle.
        /// </summary>
        public BattlefieldActorCamp? WinCamp;
        public uint PrizeType;
        public LegionBattleSignStatus CurBattleLegionBattleSignStatus;
        public int ScoreA, ScoreB;
        /// <summary>Each building's holder, defence and occupation counts, actors and score, by index.</summary>
        public readonly Dictionary<int, BuildingState> BuildingStates = new Dictionary<int, BuildingState>();
        /// <summary>The camp of each coloured hex, by (z, x).</summary>
        public readonly Dictionary<(int z, int x), BattlefieldActorCamp> Hexes = new Dictionary<(int, int), BattlefieldActorCamp>();
        /// <summary>The combats going on, by id.</summary>
        public readonly Dictionary<uint, Combat> Combats = new Dictionary<uint, Combat>();
        /// <summary>The ended combats, newest first.</summary>
        public readonly List<MSG_CombatRecord> Records = new List<MSG_CombatRecord>();

        public sealed class BuildingState
        {
            public MSG_LB_Building Building;
            public BattlefieldActorCamp Camp, ScoreCamp;
            public int DefenceCount, TotalCount;
            public uint Score;
            public readonly List<uint> ActorIds = new List<uint>();
        }

        public sealed class Combat
        {
            public uint Id, TimePass;
            public int Z, X;
            public readonly List<uint> Attack = new List<uint>(), Defence = new List<uint>();
        }

        public static void Debug(string message) => DebugUtil.LogG(message, nameof(OldLegionBattleManager));

        // The roster lists go by the members' positions.
        static int ByPosition(BattleMemberInfo a, BattleMemberInfo b) => a.Member.Position.CompareTo(b.Member.Position);
        /// <summary>
        /// The sort is ascending by Position. List.Sort is not stable, so members with equal
        /// positions may change places.
        /// </summary>
        public void SortFightMembers() => FightMemberInfos.Sort(ByPosition);
        public void SortWaitMembers() => WaitMemberInfos.Sort(ByPosition);
        public void SortBattleMemberInfo() => BattleMemberInfos.Sort(ByPosition);

        public void UpdateNotice(BattlefieldActorCamp camp, int z, int x, E_LegionBattleNotice notice) => Notices.Add((camp, z, x, notice));

        /// <summary>
        /// Only the winner and the prize type are stored. The two end lists are used only for their
        /// counts in the log line.
        /// </summary>
        public void LegionBattleOver(BattlefieldActorCamp winCamp, RepeatedField<LegionBattleEndActor> legionA, RepeatedField<LegionBattleEndActor> legionB, uint prizeType)
        {
            WinCamp = winCamp;
            PrizeType = prizeType;
            Debug($"legion battle over: {winCamp} wins, {legionA.Count} vs {legionB.Count} actors, prize {prizeType}");
        }

        /// <summary>
        /// This resets the battle header, notices, hexes, combats and scores. It does not reset
        /// Actors, Buildings, BuildingStates or Records, which are refilled by their own Init*
        /// methods.
        /// </summary>
        public void InitLegionData(int mapId, uint startTime, int timeLength, MSG_LB_Legion legionA, MSG_LB_Legion legionB)
        {
            (MapID, StartTime, TimeLength, LegionA, LegionB) = (mapId, startTime, timeLength, legionA, legionB);
            WinCamp = null;
            Notices.Clear();
            Hexes.Clear();
            Combats.Clear();
            (ScoreA, ScoreB) = (0, 0);
        }

        public void InitActorData(RepeatedField<MSG_LB_Actor> actors)
        {
            Actors.Clear();
            // If an id appears twice, the later actor replaces the earlier one.
            foreach (var actor in actors) Actors[actor.Id] = actor;
        }

        public void UpdateActorData(MSG_LB_ActorUpdate update)
        {
            // An unknown id is ignored. A known actor's message object is changed in place.
            if (!Actors.TryGetValue(update.Id, out var actor)) return;
            actor.Attack = update.Attack;
            actor.HpCurrent = update.Hp;
            actor.HpMax = update.HpMax;
            actor.Hunger = update.Hunger;
            actor.Defence = update.Defence;
        }

        public void InitBuildingData(RepeatedField<MSG_LB_Building> buildings)
        {
            Buildings.Clear();
            BuildingStates.Clear();
            foreach (var building in buildings)
            {
                Buildings[building.Index] = building;
                // Buildings is keyed by the uint Index and BuildingStates by the same index cast
                // to int, which is the key that UpdateBuildingDataByIndex looks up.
                var state = BuildingStates[(int)building.Index] = new BuildingState { Building = building };
                // The actor ids are copied into the state, so later updates replace this list and
                // leave building.Actors as it was.
                state.ActorIds.AddRange(building.Actors);
            }
        }

        public void UpdateBuildingDataByIndex(int index, BattlefieldActorCamp camp, int defenceCount, int totalCount, RepeatedField<uint> actorIds)
        {
            // An index that InitBuildingData did not add is ignored. A known index gets its whole
            // actor list replaced.
            if (!BuildingStates.TryGetValue(index, out var state)) return;
            (state.Camp, state.DefenceCount, state.TotalCount) = (camp, defenceCount, totalCount);
            state.ActorIds.Clear();
            state.ActorIds.AddRange(actorIds);
        }

        /// <summary>The building at (z, x) scored for a camp.</summary>
        public void UpdateBuildingScore(uint camp, uint z, uint x, uint score)
        {
            // This is a linear scan. Every building at (z, x) takes the score, and if no building
            // is there, nothing changes.
            foreach (var state in BuildingStates.Values)
                if (state.Building.Nz == z && state.Building.Nx == x)
                    (state.ScoreCamp, state.Score) = ((BattlefieldActorCamp)camp, score);
        }

        public void UpdateHexes(RepeatedField<int> z, RepeatedField<int> x, RepeatedField<int> camp)
        {
            // Entries are paired by position and the loop stops at the shortest list. For example,
            // with 3 z values, 3 x values and 2 camps, only the first two hexes are set. A
            // repeated (z, x) keeps its last camp.
            for (int i = 0; i < z.Count && i < x.Count && i < camp.Count; i++) Hexes[(z[i], x[i])] = (BattlefieldActorCamp)camp[i];
        }

        public void UpdateScore(int scoreA, int scoreB) => (ScoreA, ScoreB) = (scoreA, scoreB);

        /// <summary>
        /// The records are replaced by the pushed list, and FightOver later inserts new records
        /// ahead of these.
        /// </summary>
        public void InitReportData(RepeatedField<MSG_CombatRecord> records)
        {
            Records.Clear();
            Records.AddRange(records);
        }

        /// <summary>A combat begins at a building: its actors fight until the combat's end.</summary>
        public void FightStart(uint id, uint timePass, RepeatedField<uint> attack, RepeatedField<uint> defence, uint z, uint x)
        {
            // The indexer replaces any combat that already has this id.
            var combat = Combats[id] = new Combat { Id = id, TimePass = timePass, Z = (int)z, X = (int)x };
            combat.Attack.AddRange(attack);
            combat.Defence.AddRange(defence);
            // Actors of either side that InitActorData did not add are skipped.
            foreach (var actorId in combat.Attack.Concat(combat.Defence))
                if (Actors.TryGetValue(actorId, out var actor)) actor.Command = (uint)BattlefieldActorCommand.BacCombat;
        }

        /// <summary>
        /// A combat ends: it leaves the running combats; unless it was cancelled it goes on top of the
        /// records, and its sides' actors are dead, escaping or idle again.
        /// </summary>
        public void FightOver(B_Clt_LegionBattlefieldCombatEnd end)
        {
            // Removing an unknown id does nothing. The actors' commands are set before the cancel
            // check, so a cancelled combat still frees its actors.
            Combats.Remove(end.Id);
            SetCommand(end.AttackId, end.IsAttackLiving, end.IsAttackEscape);
            SetCommand(end.DefenceId, end.IsDefenceLiving, end.IsDefenceEscape);
            if (end.IsCancel) return;
            var record = new MSG_CombatRecord
            {
                Attack = end.Attack, Defence = end.Defence, Result = end.Result, X = end.X, Z = end.Z, Time = end.Time,
                AttackCamp = end.AttackCamp, DefenceCamp = end.DefenceCamp, IsAttackLiving = end.IsAttackLiving,
                IsDefenceLiving = end.IsDefenceLiving, IsAttackEscape = end.IsAttackEscape, IsDefenceEscape = end.IsDefenceEscape,
            };
            record.AttackId.AddRange(end.AttackId);
            record.DefenceId.AddRange(end.DefenceId);
            // Inserting at 0 keeps the newest record first. The list has no size limit.
            Records.Insert(0, record);
        }

        void SetCommand(RepeatedField<uint> actorIds, bool living, bool escape)
        {
            // Death is checked first: living false with escape true gives Dead, and living true
            // with escape true gives Escape.
            var command = !living ? BattlefieldActorCommand.Dead : escape ? BattlefieldActorCommand.Escape : BattlefieldActorCommand.Idle;
            foreach (var id in actorIds)
                if (Actors.TryGetValue(id, out var actor)) actor.Command = (uint)command;
        }
    }
}
