/*
 * Behavior tree action that puts the owner into fear and orders it to a random cell within Range.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.Unit;
using Gameplay.AI;

public class BT_StartFearRun : Action
{
    public SharedBattleInfo BattleInfo;
    public int Range;
    
    private GameUnit owner;
    public override void OnStart()
    {
        owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
    }

    public override TaskStatus OnUpdate()
    {
        if (owner == null)
        {
            return TaskStatus.Failure;
        }
        // The fear flag is set before the cell search, so it stays on when no cell is found and
        // the task fails; BT_StopFearRun clears it.
        owner.statusData.isFear = true;
        
        int targetCellIndex = AIUtils.FindRandomCell(owner,Range);
        if (targetCellIndex == -1)
        {
            return TaskStatus.Failure;
        }
        AIMoveHelper.MoveToCell(owner, targetCellIndex, true);

        return TaskStatus.Success;
    }
}
