using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using Framework.EventManager;
using Gameplay.BT.Variables;
using Gameplay.Character;
using Gameplay.Level;
using Gameplay.Unit;
using PhxhSDK;

namespace Gameplay.AI
{
    public class MoveCommandParam
    {
        /// <summary>Who gives a move: the player, the AI at work, or a commander skill.</summary>
        public enum MoveType { Normal, WorkingAI, PlayerSkill }
    }

    /// <summary>
    /// The battle's AI: each unit a level puts on the map gets its level setup (job, region,
    /// facing, tracking range) and a behaviour tree from Resources/AI: an NPC the tree of its AI
    /// type (none for NONE) bound to its SharedBattleInfo, a unit the player orders the state-data
    /// tree bound to its SharedBattleData. The trees run while the fight is on (paused with the
    /// level), stop when their unit dies; hits reach the tree as damageSender. Runs the commander
    /// skills each frame.
    /// </summary>
    public class AIManager : Singlenton<AIManager>, IInitable, IUpdatable
    {
        public const string TreeFolder = "AI/";
        public const string StateDataTree = "StateData";
        readonly Dictionary<GameUnit, BehaviorTree> _trees = new Dictionary<GameUnit, BehaviorTree>();
        readonly (Enum name, Action<object> handler)[] _handlers;

        static EventManager<EventName> Bus => Singlenton<EventManager<EventName>>.Instance;

        AIManager()
        {
            _handlers = new (Enum, Action<object>)[]
            {
                (EventName.UnitBorn, unit => OnUnitBorn((GameUnit)unit)),
                (EventName.GameUnit_Dead, unit => OnUnitDead((GameUnit)unit)),
                (EventName.LevelFightStart, _ => ForEachTree(t => t.EnableBehavior())),
                (EventName.LevelFightEnd, _ => ForEachTree(t => t.DisableBehavior())),
                // The commander skills still running end with the level, so none carries into the next fight.
                (EventName.LevelExit, _ => AICommanderSkillManager.Instance.StopAll()),
                (EventName.LevelChangeSpeed, _ => OnSpeedChange()),
                // A unit's call to its groups goes out to every group member (each keeps the calls of its groups).
                (global::EventManager.EventName.EVENT_CHAIN_ACTIVE, call => Bus.Send(global::EventManager.EventName.OnReceiveGroupCalled, call)),
            };
        }

        public void Init()
        {
            foreach (var (name, handler) in _handlers) Bus.Register(name, handler);
        }

        public void Release()
        {
            foreach (var (name, handler) in _handlers) Bus.Unregister(name, handler);
            ForEachTree(t => t.DisableBehavior());
            _trees.Clear();
        }

        public void Update(float deltaTime)
        {
            // A unit no longer in the fight (its level left) stops its tree before the tree runs again.
            foreach (var pair in new List<KeyValuePair<GameUnit, BehaviorTree>>(_trees))
                if (!GameUnitManager.instance.infightUnits.unitList.Contains(pair.Key))
                {
                    if (pair.Value != null) pair.Value.DisableBehavior();
                    _trees.Remove(pair.Key);
                    _shown.Remove(pair.Key);
                }
                else
                {
                    GetBattleData(pair.Key)?.UpdateFightState();
                    BoardMarkedVehicle(pair.Key);
                    LogChanges(pair.Key);
                }
            AICommanderSkillManager.Instance.Update(deltaTime);
        }

        public BehaviorTree GetTree(GameUnit unit) => unit != null && _trees.TryGetValue(unit, out var tree) ? tree : null;
        public BattleInfoData GetBattleInfo(GameUnit unit) => (GetTree(unit)?.GetVariable("BattleInfo") as SharedBattleInfo)?.Value;
        public BattleData GetBattleData(GameUnit unit) => (GetTree(unit)?.GetVariable("BattleData") as SharedBattleData)?.Value;

        readonly Dictionary<GameUnit, string> _shown = new Dictionary<GameUnit, string>();

        /// <summary>The battle's log shows what an NPC's tree decided: its target, locked threat, search, fear, help cell, road line and hold.</summary>
        void LogChanges(GameUnit unit)
        {
            var info = GetBattleInfo(unit);
            if (info == null) return;
            var level = unit.unitLevelData;
            string state = $"AI target {info.targetID}, threat {info.specialTargetID}, search {!info.stopGetTarget}, fear {unit.statusData.isFear}, help cell {level.CellHelpTargetPosition}, road line {level.needShowRoadLine}, hold {level.StopMove}";
            if (_shown.TryGetValue(unit, out var was) && was == state) return;
            _shown[unit] = state;
            unit.Log(state);
        }

        void ForEachTree(Action<BehaviorTree> action)
        {
            foreach (var tree in _trees.Values) if (tree != null) action(tree);
        }

        void OnUnitBorn(GameUnit unit)
        {
            var level = LevelManager.Instance.CurrentLevel;
            var data = level?.GetLevelData().units.Find(d => d.id == unit.localId && d.name == unit.commonData.name);
            if (data == null || _trees.ContainsKey(unit)) return;
            unit.commonData.job = data.job;
            unit.unitLevelData.RegionCellIndex.AddRange(data.region);
            unit.unitLevelData.NpcToward = data.toward;
            unit.fightData.trackRange = data.track;
            string treeName = unit.commonData.canControl ? StateDataTree : data.tree ?? (data.aiType == LevelData.AIType.NONE ? null : data.aiType.ToString());
            if (treeName == null) return;
            var tree = unit.Node.GameObject.AddComponent<BehaviorTree>();
            tree.LoadTree(TreeFolder + treeName);
            if (unit.commonData.canControl)
                tree.SetVariable("BattleData", new SharedBattleData { Value = new BattleData { Owner = unit } });
            else
            {
                // The tasks name the battle info either way: both names are the one variable.
                var info = new SharedBattleInfo { Value = NewBattleInfo(unit, data, level.GetLevelData()) };
                tree.SetVariable("BattleInfo", info);
                tree.SetVariable("SharedBattleInfo", info);
            }
            _trees[unit] = tree;
            unit.Log("runs AI " + treeName);
            if (level.IsInBattle() && !level.IsPause()) tree.EnableBehavior();
        }

        static BattleInfoData NewBattleInfo(GameUnit unit, LevelUnitData data, LevelData levelData)
        {
            var info = new BattleInfoData { ownerID = unit.GetID(), AIName = data.aiType, AttachAIName = data.attachAIType, AutoFight = true };
            info.groupInfo.AddRange(data.groups);
            var patrol = levelData.patrolRoadData.Find(p => p.id == data.patrolId);
            if (data.patrolId != 0 && patrol != null) info.patrolInfos.AddRange(patrol.patrolInfos);
            return info;
        }

        void OnUnitDead(GameUnit unit)
        {
            if (!_trees.TryGetValue(unit, out var tree)) return;
            tree.DisableBehavior();
            _trees.Remove(unit);
        }

        void OnSpeedChange()
        {
            var level = LevelManager.Instance.CurrentLevel;
            if (level == null || !level.IsInBattle()) return;
            ForEachTree(t => { if (level.IsPause()) t.DisableBehavior(true); else t.EnableBehavior(); });
        }

        /// <summary>An AI unit that marked a vehicle to board is ordered onto it.</summary>
        static void BoardMarkedVehicle(GameUnit unit)
        {
            var vehicle = unit.controlData.markVehicle;
            if (vehicle == null || !(unit is UnitCharacter character)) return;
            unit.controlData.markVehicle = null;
            if (character.commonData.belongVehicle == null) character.UpVehicle(vehicle);
        }

        /// <summary>The damage pipeline's report of a hit: the unit's tree learns who hit it.</summary>
        public void OnUnitDamaged(GameUnit unit, GameUnit sender)
        {
            var info = GetBattleInfo(unit);
            if (info != null && sender != null) info.damageSender = sender.GetID();
        }

        /// <summary>The unit leaves any commander order: its state data back to idle, its order dropped (stopMove: it stops where it is), its enemy dropped (clearTarget).</summary>
        public void SwitchStateToDefault(GameUnit unit, bool stopMove = true, bool clearTarget = true)
        {
            AICommanderSkillManager.Instance.RemoveExecuteSkill(unit);
            GetBattleData(unit)?.SwitchDefaultState();
            if (clearTarget) unit.controlData.targetEnemy = null;
            if (stopMove && !unit.statusData.isDead && unit.transData.cellIndex >= 0) unit.MoveTo(unit.transData.cellIndex, true);
        }
    }
}
