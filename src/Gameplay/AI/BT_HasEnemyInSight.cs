/*
 * Conditional that picks the unit's target and writes its ID into the shared battle info. With no
 * special target, it uses the nearest unit found by AIUtils, and it fails if there is none or that
 * unit is inside a building. With a special target, it locks onto it for lockSpecialTargetTime
 * scaled by the level speed, returning Running while the lock lasts. The special target is dropped
 * once the lock expires or the special unit dies. Both SetTarget overloads do nothing while
 * stopGetTarget is set.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.Level;
using Gameplay.Unit;
using UnityEngine;

namespace Gameplay.AI
{
    public class BT_HasEnemyInSight : Conditional
    {
        public SharedBattleInfo BattleInfo;

        private GameUnit owner;

        private float waitDuration;
        private float speed;
        private float startTime;
        private float pauseTime;
        /// <summary>
        /// Marks that startTime holds the moment the current lock began; it is cleared whenever a
        /// lock ends, so the next lock restarts the clock.
        /// </summary>
        private bool hasTimed = false;

        public override void OnStart()
        {
            owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
        }

        public override TaskStatus OnUpdate()
        {
            if (BattleInfo.Value.specialTargetID == 0)
            {
                if (owner.controlData.targetEnemy != null)
                {
                    SetTarget(owner.controlData.targetEnemy);
                }

                var nearest = AIUtils.FindNearestTarget(owner, -1);

                if (nearest == null || nearest.statusData.isInBuild)
                    return TaskStatus.Failure;

                SetTarget(nearest);

                return TaskStatus.Success;
            }
            else
            {
                // A dead special target ends the lock and resets the timer, so the next special
                // target starts a fresh wait.
                if (BattleInfo.Value.specialTargetID != 0 && GameUnitManager.instance.deadUnits.Contains(BattleInfo.Value.specialTargetID))
                {
                    BattleInfo.Value.specialTargetID = 0;
                    BattleInfo.Value.lockSpecialTargetTime = 0;
                    hasTimed = false;
                    return TaskStatus.Failure;
                }

                if (BattleInfo.Value.lockSpecialTargetTime <= 0)
                {
                    SetTarget(BattleInfo.Value.specialTargetID);
                    return TaskStatus.Success;
                }
                else
                {
                    //算时间
                    if (!hasTimed)
                    {
                        hasTimed = true;
                        startTime = Time.time;
                    }
                    // Example: a lock time of 6 at speed 2 gives a wait of 3 seconds; with no
                    // current level the speed is taken as 1.
                    speed = LevelManager.Instance.CurrentLevel == null ? 1.0f : LevelManager.Instance.CurrentLevel.GetSpeed();
                    // 计算实际等待的时间
                    waitDuration = BattleInfo.Value.lockSpecialTargetTime / speed;
                    // 检查是否已经超过了类的计时器对象给定的等待时间
                    if (waitDuration > 0 && startTime + waitDuration < Time.time)
                    {
                        BattleInfo.Value.specialTargetID = 0;
                        BattleInfo.Value.lockSpecialTargetTime = 0;
                        hasTimed = false;
                        return TaskStatus.Success;
                    }

                    SetTarget(BattleInfo.Value.specialTargetID);
                    return BattleInfo.Value.lockSpecialTargetTime <= 0 ? TaskStatus.Success : TaskStatus.Running;
                }
            }
        }

        void SetTarget(uint id)
        {
            if (BattleInfo.Value.stopGetTarget) return;

            GameUnit newTarget = AIUtils.FindUnit(id);
            // When a target is already set, GetNearestGameUnit chooses between the new and old
            // units, so a found unit replaces the current target only if it is picked over the old
            // one.
            if (BattleInfo.Value.targetID != 0)
            {
                GameUnit oldTarget = AIUtils.FindUnit(BattleInfo.Value.targetID);
                newTarget = AIUtils.GetNearestGameUnit(owner, newTarget, oldTarget);
            }

            BattleInfo.Value.targetID = newTarget.GetID();
        }

        void SetTarget(GameUnit target)
        {
            if (BattleInfo.Value.stopGetTarget) return;

            if (BattleInfo.Value.targetID != 0)
            {
                GameUnit oldTarget = AIUtils.FindUnit(BattleInfo.Value.targetID);
                target = AIUtils.GetNearestGameUnit(owner, target, oldTarget);
            }

            BattleInfo.Value.targetID = target.GetID();
        }
    }
}
