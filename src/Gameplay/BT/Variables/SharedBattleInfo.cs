using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using cfg.AICfg;
using Gameplay.Character;
using Gameplay.Level;
using Gameplay.Unit;

namespace Gameplay.BT.Variables
{
    /// <summary>An NPC's blackboard: who it is, whom it fights, what hit it, its personality, groups and patrol.</summary>
    public class BattleInfoData
    {
        public uint ownerID;
        /// <summary>The unit the AI chases (0 for none).</summary>
        public uint targetID;
        /// <summary>The last unit that hit the owner, written by the damage pipeline; the AI clears it once answered.</summary>
        public uint damageSender;
        public uint specialTargetID;
        public float lockSpecialTargetTime;
        public LevelData.AIType AIName;
        public LevelData.AttachAIType AttachAIName;
        public bool AutoFight;
        public bool stopGetTarget;
        public bool reachedPrescribedRoad;
        public List<int> groupInfo = new List<int>();
        public List<int> cannotReach = new List<int>();
        public List<LevelData.PatrolInfo> patrolInfos = new List<LevelData.PatrolInfo>();
        /// <summary>The patrol point walked to; -1 until the patrol starts from the nearest point.</summary>
        public int patrolPointIndex = -1;
    }

    public class SharedBattleInfo : SharedVariable<BattleInfoData> { }

    /// <summary>
    /// The state-data AI's blackboard: the owner, its state (idle, move, fight data), the preset
    /// cell it is sent to (a road's end or a commander order) and the enemy it is set on.
    /// </summary>
    public class BattleData
    {
        public GameUnit Owner;
        public readonly AIStateData State = new AIStateData();
        public readonly TargetData PresetTarget = new TargetData();
        public readonly TargetData Target = new TargetData();

        public AIIdleData IdleData => State.IdleData;
        public AIFightData FightData => State.FightData;
        /// <summary>A preset cell is set and not reached yet (the walk there may be under way).</summary>
        public bool CanMoveToPresetTargetCell => PresetTarget.TargetCell >= 0 && (PresetTarget.CanMoveToTarget(Owner) || PresetTarget.IsMoving);
        public bool CanMoveToTargetCell => Target.TargetCell >= 0 && Target.CanMoveToTarget(Owner);

        /// <summary>Walks to the preset cell; a walk that was dropped on the way (the cell taken) is ordered again.</summary>
        public void MoveToPresetTargetCell()
        {
            if (PresetTarget.IsMoving && !Owner.statusData.isMoving && Owner.controlData.targetCellIndex < 0) PresetTarget.IsMoving = false;
            PresetTarget.MoveToTargetCell(Owner);
        }

        /// <summary>Back to idle: no action, no preset cell, no target; the fight state follows the owner (surviving while in retreat).</summary>
        public void SwitchDefaultState()
        {
            State.CurState = EAIState.OwnerIdle;
            State.CurAction = EAIAction.None;
            PresetTarget.ClearTarget();
            Target.ClearTarget();
            UpdateFightState();
        }

        public void UpdateFightState() =>
            FightData.FightState = Owner.statusData.isInRetreat ? EAIFightState.Survive
                : Owner.controlData.targetEnemy != null ? EAIFightState.Attack : EAIFightState.None;
    }

    public class SharedBattleData : SharedVariable<BattleData> { }
}
