/*
 * Behavior tree action that sets the shared targetID to 0, leaving no target, then succeeds.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.AI;

public class BT_RemoveTarget : Action
{
    public SharedBattleInfo BattleInfo;
    
    public override TaskStatus OnUpdate()
    {
        this.BattleInfo.Value.targetID = 0;
        return TaskStatus.Success;
    }
}
