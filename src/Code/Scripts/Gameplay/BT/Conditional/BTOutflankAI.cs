using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.Level;

namespace Code.Scripts.Gameplay.BT.Conditional
{
    /// <summary>
    /// 绕后兵Ai
    /// </summary>
    public class BTOutflankAI : BehaviorDesigner.Runtime.Tasks.Conditional
    {
        public SharedBattleInfo SharedBattleInfo;
        public override TaskStatus OnUpdate()
        {
            // Succeeds only for OUTFLANK units. Keeps no state.
            return SharedBattleInfo.Value.AIName == LevelData.AIType.OUTFLANK? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}
