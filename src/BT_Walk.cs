/*
 * Behavior-tree patrol action that cycles the owner through the shared patrol points. It picks the
 * nearest point when patrolPointIndex is -1 and issues one move for each new point index. It
 * advances the index on its own only for points whose wait time is zero or less, once the owner is
 * within one unit of that point. Other points keep their index until other code changes it.
 */
using FrameWork;
using Gameplay;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using Gameplay.AI;
using Gameplay.BT.Variables;
using Gameplay.Unit;
using Unity.Mathematics;

public class BT_Walk : Action
{
    public SharedBattleInfo BattleInfo;
    private GameUnit owner;
    private int lastTargetPointIndex = 0;
    private int targetCellIndex;
    private Vector3 targetPos;
    private bool needFindNextTarget = false;
    public override void OnStart()
    {
        owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
    }

    public override TaskStatus OnUpdate()
    {
        if (BattleInfo.Value.patrolInfos.Count <= 0) return TaskStatus.Failure;
        
        if (BattleInfo.Value.patrolPointIndex == -1)
        {
            // Resetting lastTargetPointIndex ensures a move is issued even when the nearest point
            // is the same as the previous one.
            lastTargetPointIndex = -1;
            BattleInfo.Value.patrolPointIndex = AIUtils.FindNearestPatrolInfoIndex(owner, BattleInfo.Value.patrolInfos);
        }
        
        if (BattleInfo.Value.targetID == 0)
        {
            // With no target, the owner leaves fight while patrolling.
            owner.statusData.isInFight = false;
        }

        if (!AIUtils.IsNeedStop(owner) && lastTargetPointIndex != BattleInfo.Value.patrolPointIndex)
        {
            lastTargetPointIndex = BattleInfo.Value.patrolPointIndex;
            targetCellIndex = AIUtils.GetPatrolPointIndex(BattleInfo.Value.patrolPointIndex, BattleInfo.Value.patrolInfos);
            targetPos = AIUtils.GetCellPosFromIndex(targetCellIndex);
            AIMoveHelper.SampleMoveToCell(owner, targetCellIndex, false);
            var waitTime = AIUtils.GetPatrolPointWaitTime(BattleInfo.Value.patrolPointIndex, BattleInfo.Value.patrolInfos);
            if(waitTime <= 0) needFindNextTarget = true;            
            return TaskStatus.Success;
        }
        
        // A sqrMagnitude below 1 means the owner is within one world unit of the target position.
        if (needFindNextTarget && (owner.transData.pos - targetPos).sqrMagnitude < 1)
        {
            needFindNextTarget = false;
            CalculatePatrolIndex();
            return TaskStatus.Success;
        }
        
        return TaskStatus.Success;
    }

    private void CalculatePatrolIndex()
    {
        // The index wraps to the first point after the last one; for example, with three points,
        // index 2 becomes 0.
        if (BattleInfo.Value.patrolPointIndex == BattleInfo.Value.patrolInfos.Count - 1)
        {
            BattleInfo.Value.patrolPointIndex = 0;
        }
        else
        {
            BattleInfo.Value.patrolPointIndex += 1;
        }
    }
}
