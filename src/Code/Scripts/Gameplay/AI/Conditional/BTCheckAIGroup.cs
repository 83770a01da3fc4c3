/*
 * Behavior-tree condition that succeeds only when the owner was found at start, its AI type is
 * neither FALLBACK nor FALLBACK2, the shared battle info holds at least one group entry and a
 * nonzero target ID is set; in every other case it fails.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.Level;
using Gameplay.Unit;

namespace Code.Scripts.Gameplay.AI.Conditional
{
    public class BTCheckAIGroup: BehaviorDesigner.Runtime.Tasks.Conditional
    {
        private GameUnit _owner;
        public SharedBattleInfo SharedBattleInfo;

        public override void OnStart()
        {
            // Resolved once per task start; a unit missing from the in-fight list leaves this
            // null, so every update fails.
            _owner = GameUnitManager.instance.infightUnits.Search(SharedBattleInfo.Value.ownerID);
        }

        public override TaskStatus OnUpdate()
        {
            if (_owner != null && IsNotFallBack() && SharedBattleInfo.Value.groupInfo.Count > 0 && SharedBattleInfo.Value.targetID != 0)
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
