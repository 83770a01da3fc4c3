/*
 * Succeeds when the shared target is gone: there is no target ID, the ID is in the dead units, the
 * unit is missing from the in-fight list, it is dead, or it shares the owner's troop. A missing
 * owner also counts as gone. Failure means the target is still a live unit from another troop.
 */
using System;
using Gameplay.Unit;
using Renterel;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.Character;
using Gameplay.MonopolyMap;
using Gameplay.AI;
using Gameplay.Seat;

public class BT_IsTargetDisappeared : Conditional //目标已经消失返回成功
{
    public SharedBattleInfo BattleInfo;
    GameUnit owner;
    public override void OnStart()
    {
        owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
    }
    
    public override TaskStatus OnUpdate()
    {
        if (BattleInfo.Value.targetID == 0)
            return TaskStatus.Success;
        
        if (GameUnitManager.instance.deadUnits.Contains(BattleInfo.Value.targetID))
        {
            // Only this path clears targetID, so later tasks see no target; the other Success
            // paths leave the ID set.
            BattleInfo.Value.targetID = 0;
            return TaskStatus.Success;
        }
        
        GameUnit target = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.targetID);
        if (target == null || owner == null) return TaskStatus.Success; // 目标或者自身不存在则 目标消失
        
        if(target.statusData.isDead || target.commonData.troopId == owner.commonData.troopId)
        {
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;
    }
}
