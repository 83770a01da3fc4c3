/*
 * Behavior-tree action that sends the owner back to the cell where it was born, issuing a move
 * each tick while it is elsewhere and not required to stop.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay;
using Gameplay.AI;
using Gameplay.BT.Variables;
using Gameplay.Unit;
using UnityEngine;

public class BT_MoveToBornPostion : Action
{
    public SharedBattleInfo BattleInfo;
    private GameUnit owner;
    private int bornCellIndex;

    public override void OnStart()
    {
        owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
        // Read once here, so later changes apply only after the task restarts.
        bornCellIndex = owner.transData.bornCellIndex;
    }

    public override TaskStatus OnUpdate()
    {
        if (owner.transData.cellIndex != bornCellIndex && !AIUtils.IsNeedStop(owner))
        {
            AIMoveHelper.MoveToCell(owner, bornCellIndex, true);
        }
        
        return TaskStatus.Success;
    }
}
