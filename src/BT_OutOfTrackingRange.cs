/*
 * Behavior-tree condition that succeeds when the unit named by targetID is farther from the owner
 * than the owner's trackRange, measured with AIUtils.GetDistance between cells.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.AI;
using Gameplay.Unit;

[TaskCategory("Custom")]
[TaskDescription("是否超出追踪距离")]
public class BT_OutOfTrackingRange:Conditional
{
    [RequiredField]
    public SharedBattleInfo BattleInfo;
    private GameUnit owner;

    public override void OnStart()
    {
        owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
    }

    public override TaskStatus OnUpdate()
    {
        if (BattleInfo.Value.targetID == 0)
        {
            return TaskStatus.Failure;
        }
        GameUnit enemy = AIUtils.FindUnit(BattleInfo.Value.targetID);
        // A vanished target clears targetID and the task fails.
        if (enemy == null)
        {
            BattleInfo.Value.targetID = 0;
            return TaskStatus.Failure;
        }
            
        var distance = AIUtils.GetDistance(owner.transData.cellIndex,enemy.transData.cellIndex);
        
        // Equal distance counts as in range, so with trackRange 5 a distance of 5 fails and a
        // distance of 6 succeeds.
        return distance <= owner.fightData.trackRange ? TaskStatus.Failure : TaskStatus.Success;
        
    }
}
