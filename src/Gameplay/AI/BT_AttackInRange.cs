/*
 * Behavior tree conditional that checks whether the unit's current target, read from the shared
 * battle info, is within its main weapon's attack distance and can be targeted. OnStart resolves
 * the owner from the in-fight units, and OnUpdate clears the shared target ID when the target has
 * died or cannot be found. CheckOutRange inverts the answer, so the same task can test for in
 * range or out of range.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.Unit;

namespace Gameplay.AI
{
    public class BT_AttackInRange : Conditional
    {
        public SharedBattleInfo BattleInfo;
        public bool CheckOutRange;

        private GameUnit owner;
        private GameUnit lastTarget;
        /// <summary>
        /// Holds the ID of the unit cached in lastTarget, so FindUnit runs only when the shared
        /// target ID changes.
        /// </summary>
        private uint lastTargetID;

        public override void OnStart()
        {
            owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
        }

        public override TaskStatus OnUpdate()
        {
            if (BattleInfo.Value.targetID == 0)
                return TaskStatus.Failure;

            // A dead cached target resets both the cache and the shared target, so other tasks
            // choose a new one.
            if (lastTargetID != 0 && GameUnitManager.instance.deadUnits.Contains(lastTargetID))
            {
                lastTargetID = 0;
                BattleInfo.Value.targetID = 0;
                return TaskStatus.Failure;
            }

            if (!lastTargetID.Equals(BattleInfo.Value.targetID))
            {
                lastTargetID = BattleInfo.Value.targetID;
                lastTarget = AIUtils.FindUnit(BattleInfo.Value.targetID);

                if (lastTarget == null)
                {
                    BattleInfo.Value.targetID = 0;
                    return TaskStatus.Failure;
                }
            }

            int distance = AIUtils.GetDistance(owner.transData.cellIndex, lastTarget.transData.cellIndex);

            if (CheckOutRange)
            {
                // Example: with attackDistance 3, a distance of 2 and a valid target, out-of-range
                // mode returns Failure, while a distance of 4 returns Success.
                if (distance <= owner.fightData.mainWeaponData.attackDistance)
                    return AIUtils.CheckCanBeTarget(owner, lastTarget) ? TaskStatus.Failure : TaskStatus.Success;
                else
                    return TaskStatus.Success;
            }
            else
            {
                if (distance <= owner.fightData.mainWeaponData.attackDistance)
                    return AIUtils.CheckCanBeTarget(owner, lastTarget) ? TaskStatus.Success : TaskStatus.Failure;
                else
                    return TaskStatus.Failure;
            }
        }
    }
}
