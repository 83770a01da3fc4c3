using System.Collections.Generic;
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
        public readonly List<(BattlefieldActorCamp camp, int z, int x, E_LegionBattleNotice notice)> Notices = new List<(BattlefieldActorCamp, int, int, E_LegionBattleNotice)>();
        public BattlefieldActorCamp? WinCamp;
        public uint PrizeType;

        public static void Debug(string message) => DebugUtil.LogG(message, nameof(OldLegionBattleManager));

        // The roster lists go by the members' positions.
        static int ByPosition(BattleMemberInfo a, BattleMemberInfo b) => a.Member.Position.CompareTo(b.Member.Position);
        public void SortFightMembers() => FightMemberInfos.Sort(ByPosition);
        public void SortWaitMembers() => WaitMemberInfos.Sort(ByPosition);
        public void SortBattleMemberInfo() => BattleMemberInfos.Sort(ByPosition);

        public void UpdateNotice(BattlefieldActorCamp camp, int z, int x, E_LegionBattleNotice notice) => Notices.Add((camp, z, x, notice));

        public void LegionBattleOver(BattlefieldActorCamp winCamp, RepeatedField<LegionBattleEndActor> legionA, RepeatedField<LegionBattleEndActor> legionB, uint prizeType)
        {
            WinCamp = winCamp;
            PrizeType = prizeType;
            Debug($"legion battle over: {winCamp} wins, {legionA.Count} vs {legionB.Count} actors, prize {prizeType}");
        }

        public void InitLegionData(int mapId, uint startTime, int timeLength, MSG_LB_Legion legionA, MSG_LB_Legion legionB)
        {
            (MapID, StartTime, TimeLength, LegionA, LegionB) = (mapId, startTime, timeLength, legionA, legionB);
            WinCamp = null;
            Notices.Clear();
        }

        public void InitActorData(RepeatedField<MSG_LB_Actor> actors)
        {
            Actors.Clear();
            foreach (var actor in actors) Actors[actor.Id] = actor;
        }

        public void UpdateActorData(MSG_LB_ActorUpdate update)
        {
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
            foreach (var building in buildings) Buildings[building.Index] = building;
        }
    }
}
