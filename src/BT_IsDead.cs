/*
 * Succeeds when the owner found in OnStart has isDead set; that unit is not looked up again during
 * updates.
 */
using Gameplay.Unit;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Renterel;

public class BT_IsDead : Conditional
{
    public SharedBattleInfo BattleInfo;

    GameUnit owner;

    public override void OnStart()
    {
        owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
    }

    public override TaskStatus OnUpdate()
    {
        return owner.statusData.isDead ? TaskStatus.Success : TaskStatus.Failure;
    }
}
