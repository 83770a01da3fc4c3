/*
 * Finds the nearest target of the chosen Job with a range of -1 and succeeds if one exists,
 * storing its ID as the shared target.
 */
using Gameplay.Unit;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.AI;
using Renterel;

public class BT_CanHunt : Conditional
{
    public SharedBattleInfo BattleInfo;
    public cfg.CharacterCfg.Ejob Job;
    GameUnit owner;
    public override void OnStart()
    {
        owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
    }

    public override TaskStatus OnUpdate()
    {
        var target = AIUtils.FindNearestTarget(owner, -1, Job);
        if(target == null)
            return TaskStatus.Failure;
        // While stopGetTarget is set, the task still succeeds but leaves targetID unchanged.
        if (!BattleInfo.Value.stopGetTarget)
            BattleInfo.Value.targetID = target.GetID();
        return TaskStatus.Success;
    }
}
