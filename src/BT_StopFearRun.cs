/*
 * Behavior tree action that ends fear by clearing the owner's fear flag, the counterpart of
 * BT_StartFearRun. It fails only when the owner lookup in OnStart found nothing.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.Unit;
using Gameplay.AI;

public class BT_StopFearRun : Action
{
    public SharedBattleInfo BattleInfo;
    
    private GameUnit owner;
    public override void OnStart()
    {
        owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
    }

    public override TaskStatus OnUpdate()
    {
        if(owner==null)
        {
            return TaskStatus.Failure;
        }
        owner.statusData.isFear = false;
        return TaskStatus.Success;
    }
}
