/*
 * Behavior tree action that keeps moving the owner toward the unit in the shared targetID. It
 * fails when there is no target, or when the target has died, in which case it also clears
 * targetID. Otherwise it stays Running.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.Unit;
using HotfixServices.Sound;
using Gameplay.AI;
using UnityEngine;
using Gameplay.Character;

public class BT_FollowTarget : Action
{
    public SharedBattleInfo BattleInfo;
    
    private GameUnit owner;

    public override void OnStart()
    {
        owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
    }

    public override TaskStatus OnUpdate()
    {
        if(BattleInfo.Value.targetID == 0)
        {
            return TaskStatus.Failure;
        }
        //目标不是空 ，并且已经死亡
        if (BattleInfo.Value.targetID != 0 && GameUnitManager.instance.deadUnits.Contains(BattleInfo.Value.targetID))
        {
            BattleInfo.Value.targetID = 0;
            return TaskStatus.Failure;
        }
        // While the owner must stop, or the target is not found among in-fight units, no move is
        // issued but the task keeps Running.
        if (!AIUtils.IsNeedStop(owner))
        {
            GameUnit target = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.targetID);
            if(target != null)
            {
                // A fresh move toward the target is issued on every update in which the owner is
                // free.
                AIMoveHelper.MoveToTarget(owner, target, true);
                return TaskStatus.Running;
            }
        }
        return TaskStatus.Running;
    }
}
