/*
 * Behavior-tree condition that succeeds while targetID names a unit AIUtils can find and that unit
 * is not inside a building.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.AI;
using Gameplay.Unit;


[TaskCategory("Custom")]
[TaskDescription("行为树-玩家AI，是否存在移动目标")]
public class BT_IsHasTarget : Conditional
{
    [RequiredField]
    public SharedBattleInfo BattleInfo;
    public override TaskStatus OnUpdate()
    {
        if (BattleInfo.Value.targetID == 0)
        {
            return TaskStatus.Failure;
        }
        GameUnit enemy = AIUtils.FindUnit(BattleInfo.Value.targetID);
        // A missing or garrisoned target clears targetID, so later checks also see no target.
        if (enemy == null || enemy.statusData.isInBuild)
        {
            BattleInfo.Value.targetID = 0;
            return TaskStatus.Failure;
        }
        return TaskStatus.Success;
    }

    
}
