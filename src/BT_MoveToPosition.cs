/*
 * Behavior-tree action that chases the shared target by moving to the cell it stands on, using the
 * shared cannotReach set to skip cells that failed.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay;
using Gameplay.AI;
using Gameplay.BT.Variables;
using Gameplay.Unit;
using UnityEngine;

public class BT_MoveToPosition : Action
{
    public SharedBattleInfo BattleInfo;
    private GameUnit owner;
    private Vector3 callHelpPos;
    public override void OnStart()
    {
        owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
    }

    public override TaskStatus OnUpdate()
    {
        if (BattleInfo.Value.targetID == 0) return TaskStatus.Success;
        // A dead target is cleared from the shared info, ending the chase.
        if (BattleInfo.Value.targetID != 0 && GameUnitManager.instance.deadUnits.Contains(BattleInfo.Value.targetID))
        {
            BattleInfo.Value.targetID = 0;
            return TaskStatus.Success;
        }
        // New paths are requested only while the owner is idle and not forced to stop, so an
        // ongoing move is not restarted every tick.
        if (!AIUtils.IsNeedStop(owner) && !owner.statusData.isMoving)
        {
            GameUnit target = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.targetID);
            if (target != null && !BattleInfo.Value.cannotReach.Contains(target.transData.cellIndex))
            {
                // A failed move marks the cell unreachable; any success clears the whole set, so
                // cells that were blocked earlier may be tried again.
                if (!AIMoveHelper.MoveToCell(owner, target.transData.cellIndex, true))
                {
                    BattleInfo.Value.cannotReach.Add(target.transData.cellIndex);
                }
                else
                {
                    BattleInfo.Value.cannotReach.Clear();
                }
            }
        }
        
        return TaskStatus.Success;
    }
}
