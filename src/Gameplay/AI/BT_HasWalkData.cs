/*
 * Conditional that succeeds only when the shared battle info holds at least one patrol entry; a
 * null or empty list fails.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;

namespace Gameplay.AI
{
    public class BT_HasWalkData : Conditional
    {
        public SharedBattleInfo BattleInfo;

        public override TaskStatus OnUpdate()
        {
            if (BattleInfo.Value.patrolInfos == null || BattleInfo.Value.patrolInfos.Count == 0)
                return TaskStatus.Failure;

            return TaskStatus.Success;
        }
    }
}
