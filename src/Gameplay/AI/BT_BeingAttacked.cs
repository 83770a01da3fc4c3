/*
 * Conditional that reacts to the shared damageSender. It succeeds when a sender is set, making the
 * attacker the target if none exists and otherwise keeping whichever of the attacker and the
 * current target AIUtils picks. It then clears damageSender so that each hit is handled once.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.Unit;

namespace Gameplay.AI
{
    public class BT_BeingAttacked : Conditional
    {
        public SharedBattleInfo BattleInfo;

        private GameUnit owner;

        public override void OnStart()
        {
            owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
        }

        public override TaskStatus OnUpdate()
        {
            uint sendID = BattleInfo.Value.damageSender;

            if (sendID != 0)
            {
                if (BattleInfo.Value.targetID == 0)
                    BattleInfo.Value.targetID = sendID;
                else if (!BattleInfo.Value.targetID.Equals(sendID))
                {
                    GameUnit sendUnit = GameUnitManager.instance.infightUnits.Search(sendID);

                    GameUnit targetUnit = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.targetID);

                    // Both units are looked up among the in-fight units, and the ID of the unit
                    // that GetNearestAttackGameUnit returns becomes the new target.
                    BattleInfo.Value.targetID = AIUtils.GetNearestAttackGameUnit(owner, sendUnit, targetUnit).GetID();
                }
                BattleInfo.Value.damageSender = 0;
                return TaskStatus.Success;
            }
            else
                return TaskStatus.Failure;
        }
    }
}
