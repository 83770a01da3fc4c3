/*
 * Succeeds when AIUtils finds a nearest Player-job target for the owner resolved in OnStart; a
 * Range of zero or below is passed on as -1.
 */
using System;
using Gameplay.Unit;
using Gameplay.BT.Variables;
using Gameplay.AI;
using Gameplay;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Renterel;

public class BT_CanFindEnemyInRange : Conditional
{
    public SharedBattleInfo BattleInfo;
    public int Range;
    
    private GameUnit owner;

    public override void OnStart()
    {
        owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
    }
    
    public override TaskStatus OnUpdate()
    {
        // Only whether a unit is found matters, and the unit itself is discarded.
        var enemys = AIUtils.FindNearestTarget(owner, Range > 0 ? Range : -1, cfg.CharacterCfg.Ejob.Player);
        if (enemys == null)
            return TaskStatus.Failure;
        
        return TaskStatus.Success;
    }
}
