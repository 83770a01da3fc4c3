/*
 * Behavior-tree condition that succeeds only when the owner was found at start, its AI type is
 * neither FALLBACK nor FALLBACK2, the attached AI type is LINKAGE and a nonzero target is set; any
 * other case fails.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.Level;
using Gameplay.Unit;

namespace Code.Scripts.Gameplay.BT.Conditional
{
    /// <summary>
    /// 连携触发
    /// </summary>
    public class BTChainTrigger:BehaviorDesigner.Runtime.Tasks.Conditional
    {
        public SharedBattleInfo SharedBattleInfo;
        private GameUnit _owner;

        public override void OnStart()
        {
            // Looked up once per start; a unit missing from the in-fight list leaves it null, so
            // every update fails.
            _owner = GameUnitManager.instance.infightUnits.Search(SharedBattleInfo.Value.ownerID);
        }

        public override TaskStatus OnUpdate()
        {
            if (_owner != null && IsNotFallBack() &&
                SharedBattleInfo.Value.AttachAIName == LevelData.AttachAIType.LINKAGE &&
                SharedBattleInfo.Value.targetID != 0)
            {
                return TaskStatus.Success;
            }
            return TaskStatus.Failure;
        }

        /// <summary>
        /// 不是被动兵
        /// </summary>
        private bool IsNotFallBack()
        {
            return SharedBattleInfo.Value.AIName != LevelData.AIType.FALLBACK &&
                   SharedBattleInfo.Value.AIName != LevelData.AIType.FALLBACK2;
        }
    }
}
