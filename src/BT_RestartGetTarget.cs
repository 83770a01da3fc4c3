/*
 * Behavior-tree action that resets the shared stopGetTarget flag to false and succeeds, undoing
 * BT_StopGetTarget.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;

public class BT_RestartGetTarget : Action
{
    public SharedBattleInfo BattleInfo;

    public override TaskStatus OnUpdate()
    {
        BattleInfo.Value.stopGetTarget = false;
        return TaskStatus.Success;
    }
}
