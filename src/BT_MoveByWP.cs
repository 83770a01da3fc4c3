/*
 * Behavior-tree action that walks the owner along the road cells from its level data, with the
 * last road cell as the destination. Reaching that cell hides the road line and sets
 * reachedPrescribedRoad in the shared battle info. Seeing a target enemy marks the owner as in
 * fight.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using FrameWork;
using Gameplay;
using Gameplay.AI;
using Gameplay.BT.Variables;
using Gameplay.Unit;

public class BT_MoveByWP : Action
{
    public SharedBattleInfo BattleInfo;
    private GameUnit owner;
    private int targetCellIndex = -1;
    private List<int> cells;

    public override void OnStart()
    {
        owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
        cells = owner.unitLevelData.RoadCellIndex;
        
        if (cells.Count > 0)
        {
            // The index-from-end picks the final road cell as the destination; the index stays -1
            // when the road is empty.
            targetCellIndex = cells[^1];
        }
    }

    public override TaskStatus OnUpdate()
    {
        if (cells.Count <= 0) return TaskStatus.Failure;
        
        if (owner.controlData.targetEnemy != null)
        {
            owner.statusData.isInFight = true;
        }
        
        if (owner.transData.cellIndex == targetCellIndex)
        {
            owner.unitLevelData.needShowRoadLine = false;
            BattleInfo.Value.reachedPrescribedRoad = true;
        }
        
        if (!owner.statusData.isMoving && !AIUtils.IsNeedStop(owner))
        {
            AIMoveHelper.MoveToCellWithPath(owner, cells, true);
        }        
        return TaskStatus.Success;
    }
}
