/*
 * Behavior tree action that walks the owner to the help cell set by BT_CallHelp and never finishes
 * on its own. lastPos remembers the cell a move was last ordered to, so one move command is issued
 * per new help cell. On arrival, both lastPos and the help cell reset to -1.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.Unit;
using Gameplay.AI;
using UnityEngine;

public class BT_MoveToHelp : Action
{
    public SharedBattleInfo BattleInfo;
    private GameUnit owner;
    /// <summary>
    /// -1 means no move has been ordered yet.
    /// </summary>
    private int lastPos = -1;
    public override void OnStart()
    {
        owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
    }

    public override TaskStatus OnUpdate()
    {
        if(owner.unitLevelData.CellHelpTargetPosition != -1 && !AIUtils.IsNeedStop(owner))
        {
            Vector3 targetPos = AIUtils.GetCellPosFromIndex(owner.unitLevelData.CellHelpTargetPosition);
            // A new move order waits until the owner has stopped moving, and is issued only when
            // the help cell differs from the last order.
            if(!owner.statusData.isMoving && lastPos != owner.unitLevelData.CellHelpTargetPosition)
            {
                lastPos = owner.unitLevelData.CellHelpTargetPosition;
                owner.statusData.isInFight = true;
                AIUtils.MoveToOtherCell(owner,owner.unitLevelData.CellHelpTargetPosition, MoveCommandParam.MoveType.WorkingAI);
            }
            //单位离targetPos的距离小于20cm认为已经到达了
            if(Vector3.Distance(owner.transData.pos,targetPos) < 0.20f)
            {
                // Clearing the help cell ends the walk until another call for help sets a new
                // cell.
                owner.unitLevelData.CellHelpTargetPosition = lastPos = -1;
            }
        }
        
        return TaskStatus.Running;
    }
}
