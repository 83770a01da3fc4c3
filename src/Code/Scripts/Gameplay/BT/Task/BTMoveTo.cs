/*
 * Behavior-tree action that chases the shared target: it stays Running while a nonzero target ID
 * is set and fails when there is none or the owner was not found.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.AI;
using Gameplay.BT.Variables;
using Gameplay.Unit;
using UnityEngine;

namespace Code.Scripts.Gameplay.BT.Task
{
    /// <summary>
    /// 移动到
    /// </summary>
    public class BTMoveTo : BehaviorDesigner.Runtime.Tasks.Action
    {
        public SharedBattleInfo SharedBattleInfo;

        private GameUnit _owner;
        private GameUnit _target;
        /// <summary>
        /// ID of the target a chase was last issued for; a new chase is issued only when the shared
        /// target differs from it.
        /// </summary>
        private uint _lastTarget;
        
        public override void OnStart()
        {
            _owner = GameUnitManager.instance.infightUnits.Search(SharedBattleInfo.Value.ownerID);
        }
        
        public override TaskStatus OnUpdate()
        {
            if (_owner == null)
                return TaskStatus.Failure;
            if (SharedBattleInfo.Value.targetID != 0)
            {
                //更新追逐目标
                if (_lastTarget != SharedBattleInfo.Value.targetID && !AIUtils.IsNeedStop(_owner))
                {
                    _lastTarget = SharedBattleInfo.Value.targetID;
                    if (GameUnitManager.instance.infightUnits.Contains(SharedBattleInfo.Value.targetID))
                    {
                        var targetUnit = GameUnitManager.instance.infightUnits.Search(SharedBattleInfo.Value.targetID);  
                        if (targetUnit != null)
                        {
                            //执行追逐
                            AIUtils.CheckAndMove(_owner, targetUnit.transData.cellIndex, true);
                        }
                    }
                }

                // With no targetEnemy in the owner's controlData the remembered target is
                // forgotten, so the next update issues the chase again even for the same ID.
                if (_owner?.controlData.targetEnemy == null)
                {
                    _lastTarget = 0;
                }
                return TaskStatus.Running;
            }
            return TaskStatus.Failure;
        }
    }
}
