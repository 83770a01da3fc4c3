/*
 * Succeeds when the shared target is within Range of the owner, measured by AIUtils.GetDistance
 * between their cell indices. A targetID of 0, or a target missing from the in-fight list, fails.
 */
using System;
using Gameplay.Unit;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.AI;
using Renterel;

public class BT_IsInRange : Conditional
{
    public SharedBattleInfo BattleInfo;
    public int Range;
    
    GameUnit owner;
    
    /// <summary>
    /// Cached so that the in-fight list is searched again only when targetID changes or the cache
    /// is empty.
    /// </summary>
    GameUnit lastTarget;

    public override void OnStart()
    {
        owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
    }

    public override TaskStatus OnUpdate()
    {
        if (BattleInfo.Value.targetID == 0)
            return TaskStatus.Failure;

        if(lastTarget == null || lastTarget.GetID() != BattleInfo.Value.targetID)
            lastTarget = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.targetID);
        if (lastTarget == null)
            return TaskStatus.Failure;

        int realy = AIUtils.GetDistance(lastTarget.transData.cellIndex, owner.transData.cellIndex);
        
        // A distance equal to Range still counts as in range.
        if (realy <= Range)
        {
            return TaskStatus.Success;
        }
        
        return TaskStatus.Failure;
    }
}
