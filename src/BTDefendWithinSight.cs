/*
 * Behavior-tree condition that picks a target for a defensive unit and writes its ID into the
 * shared battle info. After AIUtils.ActiveAIAttack updates the owner, it tries in order an active
 * attack that already has an enemy, then a pending damageSender, then the nearest target from
 * AIUtils, but only when the owner has no enemy and no unit to follow. The first and last cases
 * also mark the owner in fight. When no nearest target is found, targetID is cleared and the task
 * fails.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.Unit;
using UnityEngine;

using Gameplay.AI;

[TaskCategory("Custom")]
[TaskDescription("防御型AI的自卫反击")]
public class BTDefendWithinSight : Conditional
{
    [RequiredField]
    public SharedBattleInfo SharedBattleInfo;
    private GameUnit _owner;
    private GameUnit _target;
    public override void OnStart()
    {
        _owner = GameUnitManager.instance.infightUnits.Search(SharedBattleInfo.Value.ownerID);
    }
    
    public override TaskStatus OnUpdate()
    {
        if (_owner == null)
        {
            // A missing owner keeps the task Running instead of failing.
            return TaskStatus.Running;
        }
        //先根据射程范围设置是否索敌
        AIUtils.ActiveAIAttack(_owner);
        
        //检查
        if (_owner.statusData.isAttackActive && _owner.controlData.targetEnemy != null)
        {
            // An active attack that already has an enemy takes priority, and any damageSender
            // stays stored for a later update.
            _owner.statusData.isInFight = true;
            _target = _owner.controlData.targetEnemy;
            SharedBattleInfo.Value.targetID = _owner.controlData.targetEnemy.GetID();
            return TaskStatus.Success;
        }

        var senderID = SharedBattleInfo.Value.damageSender;
        if (senderID != 0)
        {
            // If nothing is targeted yet, the attacker becomes the target directly.
            if (SharedBattleInfo.Value.targetID == 0)
            {
                SharedBattleInfo.Value.targetID = senderID;
            }
            else if (SharedBattleInfo.Value.targetID != senderID)
            {
                var targetA = GameUnitManager.instance.infightUnits.Search(senderID);
                var targetB = GameUnitManager.instance.infightUnits.Search(SharedBattleInfo.Value.targetID);
                // With sender 12 and current target 7, the unit that GetNearestAttackGameUnit
                // returns for those two supplies the new targetID.
                SharedBattleInfo.Value.targetID = AIUtils.GetNearestAttackGameUnit(_owner,targetA,targetB).GetID();
            }
            // Clearing the sender means one hit is handled once, and this branch succeeds without
            // setting isInFight.
            SharedBattleInfo.Value.damageSender = 0;
            return TaskStatus.Success;
        }

       
        // The task only searches for a new target when the owner is neither chasing an enemy nor
        // following a unit.
        if (_owner.controlData.targetEnemy == null && _owner.controlData.followUnit == null)
        {
            var findTarget = (AIUtils.FindNearestTarget(_owner));
            if (findTarget != null)
            {
                _owner.statusData.isInFight = true;
                _target = findTarget;
                SharedBattleInfo.Value.targetID = findTarget.GetID();
                return TaskStatus.Success;
            }

            // Leaving the old ID would keep move tasks such as BTDefendMoveTo running, because
            // they fail only when targetID is 0.
            SharedBattleInfo.Value.targetID = 0;
            return TaskStatus.Failure;
        }
        

        // Reached when the owner has an enemy but its attack is not active, or has a unit to
        // follow, so the task waits.
        return TaskStatus.Running;
    }
}
