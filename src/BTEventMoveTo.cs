/*
 * Behavior-tree action that, when targetID is set and IsNeedStop is false, calls CheckAndMove once
 * toward the stored unit's current cell.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.Unit;

using BehaviorDesigner.Runtime;
using Gameplay.AI;

[TaskCategory("Custom")]
[TaskDescription("吃了群控移动")]
public class BTEventMoveTo : Action
{
    [RequiredField]
    public SharedBattleInfo SharedBattleInfo;
    private GameUnit _owner;
    private GameUnit _target;

    public override void OnStart()
    {
        _owner = GameUnitManager.instance.infightUnits.Search(SharedBattleInfo.Value.ownerID);
    }

    public override TaskStatus OnUpdate()
    {
        if (_owner == null) return TaskStatus.Failure;
        //温柔时
        if (SharedBattleInfo.Value.targetID != 0 && !AIUtils.IsNeedStop(_owner))
        {
            // A target missing from infightUnits or returned as null is skipped without clearing
            // targetID.
            if (GameUnitManager.instance.infightUnits.Contains(SharedBattleInfo.Value.targetID))
            {
                var target = GameUnitManager.instance.infightUnits.Search(SharedBattleInfo.Value.targetID);
                if (target != null)
                    AIUtils.CheckAndMove(_owner, target.transData.cellIndex);
            }
        }

        // Failure is returned even after a move, so each tick issues at most one move call and
        // hands control back to the tree.
        return TaskStatus.Failure;
    }
}
