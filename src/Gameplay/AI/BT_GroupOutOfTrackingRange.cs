/*
 * Conditional that succeeds when the target is beyond tracking range. A unit with no group
 * compares its own distance to the shared target against its trackRange, while a grouped unit
 * defers to AIGroupHelper.GroupTargetInRange.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.Unit;

namespace Gameplay.AI
{
    public class BT_GroupOutOfTrackingRange : Conditional
    {
        public SharedBattleInfo BattleInfo;

        private GameUnit owner;

        public override void OnStart()
        {
            owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
        }

        public override TaskStatus OnUpdate()
        {
            if (BattleInfo.Value.groupInfo == null || BattleInfo.Value.groupInfo.Count <= 0)
            {
                if (BattleInfo.Value.targetID == 0)
                    return TaskStatus.Failure;

                GameUnit targetUnit = AIUtils.FindUnit(BattleInfo.Value.targetID);
                // A target that cannot be found clears the shared target ID, so this check fails
                // until a new target is chosen.
                if (targetUnit == null)
                {
                    BattleInfo.Value.targetID = 0;
                    return TaskStatus.Failure;
                }

                int distance = AIUtils.GetDistance(owner.transData.cellIndex, targetUnit.transData.cellIndex);

                // Example: with trackRange 5, a distance of 5 returns Failure because the target
                // is still tracked, and a distance of 6 returns Success.
                return distance <= owner.fightData.trackRange ? TaskStatus.Failure : TaskStatus.Success;
            }
            else
            {
                return AIGroupHelper.GroupTargetInRange(owner) ? TaskStatus.Failure : TaskStatus.Success;
            }
        }
    }
}
