/*
 * Behavior-tree condition for the simple defensive AI that only fights back. After ActiveAIAttack
 * it takes the owner's enemy when the attack is active. Otherwise it takes the pending
 * damageSender, choosing through GetNearestAttackGameUnit when another unit is already targeted.
 * Unlike BTDefendWithinSight, it never searches for the nearest target and never sets isInFight.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.Unit;
using Gameplay.AI;

[TaskCategory("Custom")]
[TaskDescription("弱智防御视野内反击")]
public class BTStupidDefendWithinSight:Conditional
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
            _target = _owner.controlData.targetEnemy;
            SharedBattleInfo.Value.targetID = _owner.controlData.targetEnemy.GetID();
            return TaskStatus.Success;
        }

        var senderID = SharedBattleInfo.Value.damageSender;
        if (senderID != 0)
        {
            if (SharedBattleInfo.Value.targetID == 0)
            {
                SharedBattleInfo.Value.targetID = senderID;
            }
            else if (SharedBattleInfo.Value.targetID != senderID)
            {
                var targetA = GameUnitManager.instance.infightUnits.Search(senderID);
                var targetB = GameUnitManager.instance.infightUnits.Search(SharedBattleInfo.Value.targetID);
                // With sender 12 and target 7, the unit returned for those two supplies the new
                // targetID.
                SharedBattleInfo.Value.targetID = AIUtils.GetNearestAttackGameUnit(_owner,targetA,targetB).GetID();
            }
            // Clearing the sender means one hit triggers one response.
            SharedBattleInfo.Value.damageSender = 0;
            return TaskStatus.Success;
        }
        // With no enemy and no attacker, the task fails but leaves targetID as it was.
        return TaskStatus.Failure;
    }
}
