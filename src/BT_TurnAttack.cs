/*
 * Behavior-tree action that puts the owner into fight with its attack active, and always succeeds.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay;
using Gameplay.BT.Variables;
using Gameplay.Unit;

public class BT_TurnAttack : Action
{
    public SharedBattleInfo BattleInfo;
    private GameUnit owner;

    public override void OnStart()
    {
        owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
    }

    public override TaskStatus OnUpdate()
    {
        // Both branches succeed; the two flags are set only when either one is off, so ticks that
        // are already attacking change nothing.
        if (owner.statusData.isInFight && owner.statusData.isAttackActive)
        {
            return TaskStatus.Success;
        }
        else
        {
            owner.statusData.isInFight = true;
            owner.statusData.isAttackActive = true;
            return TaskStatus.Success;
        }
    }
}
