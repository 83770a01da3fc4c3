/*
 * Behavior-tree action that looks for an enterable building matching the owner's level-data
 * building type and records it in the shared idle data.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay;
using Gameplay.BT.Variables;
using Gameplay.Unit;

public class A_UpdateCanEnterBuildinInAttackRange : Action
{
    public SharedBattleData BattleData;
    private GameUnit owner;

    public override void OnStart()
    {
        owner = BattleData.Value.Owner;
    }

    public override TaskStatus OnUpdate()
    {
        
        var buildingSID = AIBuildingHelper.FindCanEnterBuilding(owner.unitLevelData.CanEnterBuildingType);
        // A zero result leaves any previously stored building unchanged.
        if (buildingSID != 0)
        {
            BattleData.Value.IdleData.EnterBuildingUnit = buildingSID;
        }
        
        return TaskStatus.Success;
    }
}
