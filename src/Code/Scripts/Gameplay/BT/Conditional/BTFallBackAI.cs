/*
 * Behavior-tree condition that succeeds when the shared AI type is FALLBACK or FALLBACK2 and fails
 * for any other type, the exact complement of the IsNotFallBack checks in the chain tasks.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.Level;

namespace Code.Scripts.Gameplay.BT.Conditional
{
    /// <summary>
    /// 被动兵Ai
    /// </summary>
    public class BTFallBackAI : BehaviorDesigner.Runtime.Tasks.Conditional
    {
        public SharedBattleInfo SharedBattleInfo;

        public override TaskStatus OnUpdate()
        {
            switch (SharedBattleInfo.Value.AIName)
            {
                case LevelData.AIType.FALLBACK:
                case LevelData.AIType.FALLBACK2:
                    return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }
    }
}
