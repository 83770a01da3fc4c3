/*
 * Succeeds when a nearest target of the chosen Job lies within Range of the owner, and records its
 * ID as the shared target unless stopGetTarget is set. Unlike BT_CanFindEnemyInRange, Range is
 * passed on unchanged, with no mapping of zero to -1.
 */
using System;
using Gameplay.Unit;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.AI;
using Gameplay;
using Renterel;

public class BT_HasProtoUnitInRange : Conditional
{
    public SharedBattleInfo BattleInfo;
    public cfg.CharacterCfg.Ejob Job;

    public int Range;

    private GameUnit owner;
    public override void OnStart()
    {
        owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
    }

    public override TaskStatus OnUpdate()
    {
        var target = AIUtils.FindNearestTarget(owner,  Range, Job);
        if(target == null)
            return TaskStatus.Failure;
        if (!BattleInfo.Value.stopGetTarget)
            BattleInfo.Value.targetID = target.GetID();
        return  TaskStatus.Success;
    }
    
}
