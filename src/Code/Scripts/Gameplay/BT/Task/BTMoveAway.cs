/*
 * Behavior-tree action that moves the owner away from its current target and clears the target
 * once a move was made; it fails only when the owner was not found and otherwise always succeeds.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.AI;
using Gameplay.BT.Variables;
using Gameplay.Unit;

namespace Code.Scripts.Gameplay.BT.Task
{
    /// <summary>
    /// 移动脱离
    /// </summary>
    public class BTMoveAway : BehaviorDesigner.Runtime.Tasks.Action
    {
        public SharedBattleInfo SharedBattleInfo;

        private GameUnit _owner;
        private bool lastMoveState;

        public override void OnStart()
        {
            _owner = GameUnitManager.instance.infightUnits.Search(SharedBattleInfo.Value.ownerID);
        }

        public override TaskStatus OnUpdate()
        {
            if (_owner == null)
                return TaskStatus.Failure;
            // Skipped with no target or while AIUtils.IsNeedStop(_owner) is true; the task still
            // succeeds.
            if (_owner != null && SharedBattleInfo.Value.targetID != 0 &&!AIUtils.IsNeedStop(_owner))
            {
                //脱离目标并设置可攻击
                if (GameUnitManager.instance.infightUnits.Contains(SharedBattleInfo.Value.targetID))
                {
                    var targetUnit =
                        GameUnitManager.instance.infightUnits.Search(SharedBattleInfo.Value.targetID);
                    if (targetUnit != null && !targetUnit.statusData.isDead)
                    {
                        // Any result other than -1 clears the target; with -1 the target is kept
                        // for a later run.
                        var index = AIUtils.MoveAway(_owner, targetUnit, true);
                        if (index != -1)
                            SharedBattleInfo.Value.targetID = 0;
                    }
                }
                else
                {
                    // A target ID no longer in the in-fight list is dropped.
                    SharedBattleInfo.Value.targetID = 0;
                }
            }
            return TaskStatus.Success;
        }
    }
}
