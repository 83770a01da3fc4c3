/*
 * Behavior-tree task that walks the owner to the current patrol point held in the shared battle
 * info. On start it caches the owner, the current level and its map, and when patrolPointIndex is
 * -1 it picks the nearest patrol point through AIUtils. Each update issues one move order when the
 * owner is not moving and the point index differs from the last one issued, then succeeds once the
 * owner's cell equals the target cell; BTWait advances the index between points.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.AI;
using Gameplay.BT.Variables;
using Gameplay.Level;
using Gameplay.Unit;
using PhxhSDK;

namespace Code.Scripts.Gameplay.BT.Task
{
    /// <summary>
    /// 开始巡视
    /// </summary>
    public class BTBeginPatrol : BehaviorDesigner.Runtime.Tasks.Conditional
    {
        public SharedBattleInfo SharedBattleInfo;

        private int _targetCellIndex;
        private int _lastTargetPointIndex;
        private GameUnit _owner;
        private Map _map;
        private Level _level;
        
        public override void OnStart()
        {
            _owner = GameUnitManager.instance.infightUnits.Search(SharedBattleInfo.Value.ownerID);
            _level = Singlenton<LevelManager>.Instance.CurrentLevel;
            if(_level != null) _map = _level.Map;
            
            // Reset the last-issued point on every start so the first update always issues a move.
            _lastTargetPointIndex = -1;
            
            if (SharedBattleInfo.Value.patrolPointIndex == -1)
            {
                SharedBattleInfo.Value.patrolPointIndex = AIUtils.FindNearestPointInPatrolInfo(_owner, SharedBattleInfo.Value.patrolInfos);
                _lastTargetPointIndex = -1; //起始赋-1保证初次巡逻时每次都会执行 
            }
        }

        public override TaskStatus OnUpdate()
        {
            //怪物全部死亡/雇佣中，不再巡视
            if (AIUtils.AINeedStopUpdate(_level))
                return TaskStatus.Running;
            
            //1 对方坐标变化
            //2 开始移动
            if (!_owner.statusData.isMoving &&
                SharedBattleInfo.Value.patrolPointIndex != _lastTargetPointIndex &&
                !AIUtils.IsNeedStop(_owner))
            {
                _lastTargetPointIndex = SharedBattleInfo.Value.patrolPointIndex;
                
                // Converts the patrol point into a map cell index; the Success check below
                // compares the owner's cell against this same value.
                _targetCellIndex = AIUtils.GetPatrolPointIndexFromVector2Int(_map, SharedBattleInfo.Value.patrolPointIndex,
                    SharedBattleInfo.Value.patrolInfos);
                AIMoveHelper.SampleMoveToCell(_owner, _targetCellIndex, false);
                return TaskStatus.Running;
            }

            if (_owner.transData.cellIndex == _targetCellIndex)
                return TaskStatus.Success;
            return TaskStatus.Running;
        }
    }
}
