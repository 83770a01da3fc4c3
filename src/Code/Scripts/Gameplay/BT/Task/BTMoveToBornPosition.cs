/*
 * Behavior-tree action that returns units without patrol points to their born cell; with any
 * patrol points it fails, otherwise it stays Running and reissues a move each update while the
 * owner is off that cell.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.Unit;

namespace Code.Scripts.Gameplay.BT.Task
{
    /// <summary>
    /// 回到出生坐标
    /// </summary>
    public class BTMoveToBornPosition: BehaviorDesigner.Runtime.Tasks.Action
    {
        public SharedBattleInfo SharedBattleInfo;
        private int _bornCellIndex;
       
        private GameUnit _owner;
        public override void OnStart()
        {
            // Resetting to -1 makes BTBeginPatrol pick the nearest patrol point on its next start.
            SharedBattleInfo.Value.patrolPointIndex = -1;
            // Returning here leaves owner and born cell unset, which is why OnUpdate checks the
            // count first.
            if (SharedBattleInfo.Value.patrolInfos.Count > 0)
                return;
            _owner = GameUnitManager.instance.infightUnits.Search(SharedBattleInfo.Value.ownerID);
            _bornCellIndex = _owner.transData.bornCellIndex;
        }

        public override TaskStatus OnUpdate()
        {
            if (SharedBattleInfo.Value.patrolInfos.Count > 0)
            {
                return TaskStatus.Failure;
            }
            
            if (_owner.transData.cellIndex != _bornCellIndex && !AIUtils.IsNeedStop(_owner))
            {
                AIMoveHelper.MoveToCell(_owner, _bornCellIndex);
            }
            
            return TaskStatus.Running;
        }
        
    }
}
