/*
 * Behavior-tree conditional that inverts CanMoveToPresetTargetCell: it succeeds when the shared
 * battle data reports that flag as false.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;

public class C_IsNotReachPresetTraget : Conditional
{
    public SharedBattleData BattleData;
    public override TaskStatus OnUpdate()
    {
        if (BattleData.Value.CanMoveToPresetTargetCell)
        {
            return TaskStatus.Failure;
        }
        else
        {
            return TaskStatus.Success;
        }
    }
}
