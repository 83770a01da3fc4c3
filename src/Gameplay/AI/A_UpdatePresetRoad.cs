/*
 * Behavior tree action that, when the shared battle data allows moving to a preset target cell,
 * asks AIUtils for a cell for the owner and switches the preset target to it, reporting Success
 * either way.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.Unit;

namespace Gameplay.AI
{
    public class A_UpdatePresetRoad : Action
    {
        public SharedBattleData BattleData;

        private GameUnit owner;

        public override void OnStart()
        {
            owner = BattleData.Value.Owner;
        }

        public override TaskStatus OnUpdate()
        {
            if (BattleData.Value.CanMoveToPresetTargetCell)
            {
                int cell_index = AIUtils.FindPresetTargetCell(owner);
                // A result of -1 means no cell was found, so the current preset target is kept.
                if (cell_index != -1)
                {
                    BattleData.Value.PresetTarget.SwitchTargetCell(cell_index);
                }
            }
            return TaskStatus.Success;
        }
    }
}
