/*
 * Behavior tree action that resets the shared battle data to its default state, then always
 * succeeds.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;

public class A_ChangeStateToNone : Action
{
    public SharedBattleData BattleData;
    public override TaskStatus OnUpdate()
    {
        BattleData.Value.SwitchDefaultState();

        return TaskStatus.Success;
    }
}
