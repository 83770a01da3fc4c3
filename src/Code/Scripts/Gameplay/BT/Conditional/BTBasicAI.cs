/*
 * Behavior-tree condition that succeeds only when the shared battle info's AI type is BASIC and
 * fails for every other type.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.Level;

namespace Code.Scripts.Gameplay.BT.Conditional
{
    /// <summary>
    /// 原地待命兵Ai
    /// </summary>
    public class BTBasicAI : BehaviorDesigner.Runtime.Tasks.Conditional
    {
        public SharedBattleInfo SharedBattleInfo;
        public override TaskStatus OnUpdate()
        {
            return SharedBattleInfo.Value.AIName == LevelData.AIType.BASIC ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}
