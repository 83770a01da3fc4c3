/*
 * Behavior tree action that copies NeedShowPathLine into the owner's level data flag for showing
 * its road line, then succeeds; the owner is resolved once in OnStart.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.Unit;

public class BT_ShowPathLine : Action
{
    public bool NeedShowPathLine;
    public SharedBattleInfo BattleInfo;
    
    private GameUnit owner;
    public override void OnStart()
    {
        owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
        
    }

    public override TaskStatus OnUpdate()
    {
        this.owner.unitLevelData.needShowRoadLine = NeedShowPathLine;
        return TaskStatus.Success;
    }
}
