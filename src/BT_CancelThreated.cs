/*
 * Behavior tree action that clears the special target id and its lock time, then always succeeds.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;

public class BT_CancelThreated : Action
{
    public SharedBattleInfo BattleInfo;
    
    public override TaskStatus OnUpdate()
    {
        BattleInfo.Value.specialTargetID = 0;
        BattleInfo.Value.lockSpecialTargetTime = 0;
        return TaskStatus.Success;
    }
}
