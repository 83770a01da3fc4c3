/*
 * Behavior-tree condition that chooses a target for a mobile unit after AIUtils.ActiveAIAttack
 * updates the owner. It tries three sources in order. First, with the OFFENSIVE attachment, it
 * takes the nearest enemy NPC in shooting range. Next, when the owner's attack is active, it takes
 * the owner's current enemy. Last, with an active attack, it takes the live unit already named by
 * targetID. Any hit marks the owner in fight and succeeds, otherwise it fails.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.Unit;

using Gameplay.AI;

[TaskCategory("Custom")]
[TaskDescription("机动型AI查找目标")]
public class BTOutflankWithinSight : Conditional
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
        //检查
        if (_owner==null)
        {
            // A missing owner keeps the task Running instead of failing.
            return TaskStatus.Running;
        }
        //匹配攻击AI策略
        AIUtils.ActiveAIAttack(_owner);
        
        // Only the OFFENSIVE attachment scans for enemies itself. Other types find a target only
        // after the attack has been activated.
        if (SharedBattleInfo.Value.AttachAIName == Gameplay.Level.LevelData.AttachAIType.OFFENSIVE)
        {
            var targetUnit = AIUtils.FindNearestEnemyNpcInShootRange(_owner);
            if (targetUnit != null)
            {
                _owner.statusData.isInFight = true;
                _target = targetUnit;
                SharedBattleInfo.Value.targetID = targetUnit.GetID();
                return TaskStatus.Success;
            }
        }
        
        if (_owner.statusData.isAttackActive && _owner.controlData.targetEnemy != null)
        {
            _owner.statusData.isInFight = true;
            _target = _owner.controlData.targetEnemy;
            SharedBattleInfo.Value.targetID = _owner.controlData.targetEnemy.GetID();
            return TaskStatus.Success;
        }

        
        // An existing targetID is reused without a new search, and it is cleared only when the
        // unit has left infightUnits.
        if(_owner.statusData.isAttackActive && SharedBattleInfo.Value.targetID != 0)
        {
            if (GameUnitManager.instance.infightUnits.Contains(SharedBattleInfo.Value.targetID))
            {
                var target = GameUnitManager.instance.infightUnits.Search(SharedBattleInfo.Value.targetID);
                if (target != null && target.statusData.isDead == false)
                {
                    _owner.statusData.isInFight = true;
                    _target = target;
                    return TaskStatus.Success;
                }
            }
            else
            {
                // A target still in infightUnits but dead or null keeps its ID, and the task
                // fails.
                SharedBattleInfo.Value.targetID = 0;
            }
            
        }
        
        return TaskStatus.Failure;
    }
}
