/*
 * Behavior-tree conditional that inverts CanMoveToTargetCell: it succeeds when the shared battle
 * data reports that flag as false.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;

public class C_IsNotReachTarget : Conditional
{
    public SharedBattleData BattleData;
    public override TaskStatus OnUpdate()
    {
        if (BattleData.Value.CanMoveToTargetCell)
        {
            return TaskStatus.Failure;
        }
        else
        {
            return TaskStatus.Success;
        }
    }

}
