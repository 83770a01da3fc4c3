/*
 * Conditional that returns the owner's main weapon isInAttackEnd flag as Success or Failure, with
 * the owner resolved from the in-fight units by the shared owner ID in OnStart.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.Unit;

namespace Gameplay.AI
{
    public class BT_IsAttackEnd : Conditional
    {
        public SharedBattleInfo BattleInfo;

        private GameUnit owner;

        public override void OnStart()
        {
            owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
        }

        public override TaskStatus OnUpdate()
        {
            return owner.fightData.mainWeaponData.isInAttackEnd ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}
