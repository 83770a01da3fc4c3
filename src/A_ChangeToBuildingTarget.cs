/*
 * Behavior tree action that switches the owner's target from an enemy to the building that enemy
 * belongs to, if any; the owner is cached in OnStart, and OnUpdate always returns Success.
 */
using Gameplay.BT.Variables;
using Gameplay.Building;
using Gameplay.Unit;

/// <summary>
/// 改变target为建筑
/// </summary>
public class A_ChangeToBuildingTarget : BehaviorDesigner.Runtime.Tasks.Action
{
    public SharedBattleData BattleData;

    private GameUnit owner = null;
    public override void OnStart()
    {  
        owner = BattleData.Value.Owner;
       
    }

    public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
    {
        // Null if the owner, its target, or the target's building is missing; the target then
        // stays unchanged.
        UnitBuild targetBuild = owner?.controlData?.targetEnemy?.commonData?.belongBuild;
        if (targetBuild is null)
            return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;

        owner.controlData.targetEnemy = targetBuild;

        return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
    }
}
