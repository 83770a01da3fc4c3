/*
 * Behavior-tree action that moves the owner to the nearest reachable cell of its level-data
 * region, pruning cells that the shared cannotReach set marks as failed.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using FrameWork;
using Gameplay;
using Gameplay.AI;
using Gameplay.BT.Variables;
using Gameplay.Unit;

public class BT_MoveToRegion : Action
{
    public SharedBattleInfo BattleInfo;
    private List<int> cells;
    private GameUnit owner;

    public override void OnStart()
    {
        owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
        // Copied so that removing unreachable cells does not alter the unit's level data.
        cells = new List<int>(owner.unitLevelData.RegionCellIndex);
    }

    public override TaskStatus OnUpdate()
    {
        if (cells.Count <= 0) return TaskStatus.Failure;
        
        if (!AIUtils.IsNeedStop(owner) && !owner.statusData.isMoving)
        {
            // Pruned cells stay removed for the rest of the task's run, even after a later success
            // clears cannotReach.
            foreach (int cellIndex in BattleInfo.Value.cannotReach)
                cells.Remove(cellIndex);
            
            int nearestCellIndex = AIUtils.FindNearestCellIndex(owner, cells);
            if (nearestCellIndex == -1) return TaskStatus.Failure;
            
            // The helper's result is a position in the cells list, so it is mapped through the
            // list to get the actual cell index.
            int targetCellIndex = cells[nearestCellIndex];
            if (!AIMoveHelper.MoveToCell(owner, targetCellIndex, true))
            {
                BattleInfo.Value.cannotReach.Add(targetCellIndex);
            }
            else
            {
                BattleInfo.Value.cannotReach.Clear();
            }
        }
        
        return TaskStatus.Success;
    }
}
