/*
 * Behavior tree action that kills its owner outright by zeroing its hp and setting the dead flag,
 * then succeeds.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.Unit;

public class BT_Kill : Action
{
    public SharedBattleInfo BattleInfo;
    
    private GameUnit owner;
    public override void OnStart()
    {
        owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
    }

    public override TaskStatus OnUpdate()
    {
        owner.aliveData.currentHp = 0;
        owner.statusData.isDead = true;
        return TaskStatus.Success;
    }
}
