/*
 * Behavior-tree condition that stays Running until the shared damageSender is nonzero, then
 * chooses the target, clears damageSender and succeeds.
 */
using BehaviorDesigner.Runtime.Tasks;
using Framework;
using Gameplay.AI;
using Gameplay.BT.Variables;
using Gameplay.Level;
using Gameplay.Unit;
using Gameplay.Unit.Data;
using PhxhSDK;

namespace Code.Scripts.Gameplay.BT.Conditional
{
    /// <summary>
    /// 被击判定
    /// </summary>
    public class BTBeingAttacked : BehaviorDesigner.Runtime.Tasks.Conditional
    {
        public SharedBattleInfo BattleInfo;
        private GameUnit owner;
        public override void OnStart()
        {
            owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
        }

        public override TaskStatus OnUpdate()
        {
            uint attacker = BattleInfo.Value.damageSender;
            if (attacker != 0) //被击
            {
                if (BattleInfo.Value.targetID == 0)
                {
                    // With no current target the attacker becomes the target directly.
                    BattleInfo.Value.targetID = attacker;
                }
                else if (BattleInfo.Value.targetID != attacker) //叠加攻击,优先目标单位比较近的
                {
                    // For an attacker different from the current target,
                    // AIUtils.GetNearestAttackGameUnit chooses between the new attacker and the
                    // old target relative to the owner, and the chosen unit's ID replaces the
                    // target.
                    var newUnit = GameUnitManager.instance.infightUnits.Search(attacker);
                    var oldUnit = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.targetID);
                    BattleInfo.Value.targetID = AIUtils.GetNearestAttackGameUnit(owner, newUnit, oldUnit).GetID();
                }
                // Cleared so the same hit is not handled again on the next update.
                BattleInfo.Value.damageSender = 0;
                return TaskStatus.Success;
            }
            return TaskStatus.Running;
        }
    }
}
