/*
 * Behavior-tree action that asks the shared battle data to move toward its preset target cell.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;

public class A_MoveToPresetTargetCell : Action
{
    public SharedBattleData BattleData;

    public override TaskStatus OnUpdate()
    {
        BattleData.Value.MoveToPresetTargetCell();
        return TaskStatus.Success;
    }
}
