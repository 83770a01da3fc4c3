/*
 * Behavior-tree action that tries to move its owner clear of other units.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.AI;
using Gameplay.BT.Variables;

public class A_AvoidOtherUnit : Action
{
    public SharedBattleData BattleData;

    public override TaskStatus OnUpdate()
    {
        // A moving unit skips avoidance, and the task still reports success.
        if (BattleData.Value.Owner.statusData.isMoving) return TaskStatus.Success;
        AIUtils.TryAvoidOtherUnit(BattleData.Value.Owner);
        return TaskStatus.Success;
    }
}
