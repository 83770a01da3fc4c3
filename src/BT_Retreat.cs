/*
 * Behavior-tree action that moves the owner away from its shared target while the target is alive
 * and in fight. Unlike the chase tasks, it fails when there is no target or the target is dead,
 * and succeeds otherwise.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.AI;
using Gameplay.BT.Variables;
using Gameplay.Unit;
using UnityEngine;

public class BT_Retreat : Action
{
    public SharedBattleInfo BattleInfo;
    private GameUnit owner;
    private GameUnit lastTarget;
    public override void OnStart()
    {
        owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
    }

    public override TaskStatus OnUpdate()
    {
        if (BattleInfo.Value.targetID == 0) return TaskStatus.Failure;
        if (BattleInfo.Value.targetID != 0 && GameUnitManager.instance.deadUnits.Contains(BattleInfo.Value.targetID))
        {
            BattleInfo.Value.targetID = 0;
            return TaskStatus.Failure;
        }
        // Because IsNeedStop is checked here, the target is left in place while the owner must
        // stop.
        if (BattleInfo.Value.targetID != 0 && !AIUtils.IsNeedStop(owner))
        {
            if (GameUnitManager.instance.infightUnits.Contains(BattleInfo.Value.targetID))
            {
                var target = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.targetID);
                if (target != null && !target.statusData.isDead)
                {
                    int cellIndex = AIUtils.MoveAway(owner, target, true);
                    // When MoveAway returns -1, the target's cell is recorded in cannotReach; any
                    // other cell clears the set.
                    if (cellIndex == - 1)
                    {
                        BattleInfo.Value.cannotReach.Add(target.transData.cellIndex);
                    }
                    else
                    {
                        BattleInfo.Value.cannotReach.Clear();
                    }
                }
            }
            else
            {
                // A target that is no longer among in-fight units is dropped, yet this tick still
                // succeeds.
                BattleInfo.Value.targetID = 0;
            }
        }
        
        return TaskStatus.Success;
    }
}
