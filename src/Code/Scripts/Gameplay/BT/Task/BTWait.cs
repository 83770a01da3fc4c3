/*
 * Behavior-tree action that waits at the current patrol point for that point's waitTime, measured
 * with Time.time, then advances patrolPointIndex to the next point, wrapping to 0 after the last,
 * and succeeds. While waiting it fails if AIUtils.IsNeedStop(_owner) is true. Paused time is added
 * back to the start time, so pauses do not count toward the wait.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.AI;
using Gameplay.BT.Variables;
using Gameplay.Unit;
using UnityEngine;

namespace Code.Scripts.Gameplay.BT.Task
{
    /// <summary>
    /// 延时等待
    /// </summary>
    [TaskIcon("{SkinColor}WaitIcon.png")]
    public class BTWait : BehaviorDesigner.Runtime.Tasks.Action
    {
        public SharedBattleInfo SharedBattleInfo;
        
        private float waitTime;
        private float waitDuration;
        private float startTime;
        private float pauseTime;
        private GameUnit _owner;

        public override void OnStart()
        {
            _owner = GameUnitManager.instance.infightUnits.Search(SharedBattleInfo.Value.ownerID);
            startTime = Time.time;
            // A patrolPointIndex of -1 (the patrol restarts from its nearest point) waits nothing.
            waitTime = SharedBattleInfo.Value.patrolPointIndex < 0 ? 0 : SharedBattleInfo.Value.patrolInfos[SharedBattleInfo.Value.patrolPointIndex].waitTime;
            waitDuration = waitTime;
        }

        public override TaskStatus OnUpdate()
        {
            // The comparison is strict, so even a zero wait succeeds only on an update whose
            // Time.time is later than the start.
            if (startTime + waitDuration < Time.time)
            {
                CalculatePatrolIndex();
                return TaskStatus.Success;
            }
            return AIUtils.IsNeedStop(_owner) ?TaskStatus.Failure: TaskStatus.Running;
        }

        public override void OnPause(bool paused)
        {
            if (paused)
            {
                //记录暂停开始时间
                pauseTime = Time.time;
            }
            else
            {
                // Example: paused at 10 s and resumed at 13 s moves startTime forward by 3 s.
                startTime += Time.time - pauseTime;
            }
        }

        private void CalculatePatrolIndex()
        {
            // Example: with 3 points the index goes 0, 1, 2, then back to 0; from -1 it becomes 0.
            if (SharedBattleInfo.Value.patrolPointIndex == SharedBattleInfo.Value.patrolInfos.Count - 1) //回到巡逻起点
            {
                SharedBattleInfo.Value.patrolPointIndex = 0;
            }
            else
            {
                SharedBattleInfo.Value.patrolPointIndex++;
            }
        }

        public override void OnReset()
        {
            waitTime = SharedBattleInfo.Value.patrolInfos[SharedBattleInfo.Value.patrolPointIndex].waitTime;
        }
    }
}
