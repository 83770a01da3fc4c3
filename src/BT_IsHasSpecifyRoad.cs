/*
 * Behavior-tree condition that succeeds while the owner has a level-assigned road with at least
 * one cell and the battle info says that road has not been reached yet.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

using Gameplay.Unit;
using Gameplay.BT.Variables;

[TaskCategory("Custom")]
[TaskDescription("行为树-判断是否有指定的路线")]
public class BT_IsHasSpecifyRoad:Conditional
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
        if(owner == null)
            return TaskStatus.Failure;

        // Once reachedPrescribedRoad is true, this fails regardless of the road's length.
        if (!BattleInfo.Value.reachedPrescribedRoad && owner.unitLevelData.RoadCellIndex.Count>0)
            return TaskStatus.Success;
        else
            return TaskStatus.Failure;
    }
}
