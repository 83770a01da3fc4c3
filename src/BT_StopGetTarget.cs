/*
 * Behavior-tree action that sets the shared stopGetTarget flag and clears the current target in
 * one step, then succeeds.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.AI;
using Gameplay.BT.Variables;

public class BT_StopGetTarget : Action
{
    public SharedBattleInfo BattleInfo;

    public override TaskStatus OnUpdate()
    {
        BattleInfo.Value.stopGetTarget = true;
        BattleInfo.Value.targetID = 0;
        return TaskStatus.Success;
    }
}
