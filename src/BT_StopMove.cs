/*
 * Behavior-tree action that halts the owner by moving it to its own current cell, once per
 * StopMove flag.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay;
using Gameplay.AI;
using Gameplay.BT.Variables;
using Gameplay.Unit;

public class BT_StopMove : Action
{
    public SharedBattleInfo BattleInfo;
    private GameUnit owner;

    public override void OnStart()
    {
        owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
    }

    public override TaskStatus OnUpdate()
    {
        if (!owner.unitLevelData.StopMove)
        {
            owner.MoveTo(owner.transData.cellIndex, true);
            // The StopMove flag makes later ticks skip this block. Resetting patrolPointIndex to
            // -1 makes BT_Walk pick the nearest patrol point again.
            owner.unitLevelData.StopMove = true;
            BattleInfo.Value.patrolPointIndex = -1;
            AIUtils.TryAvoidOtherUnit(owner);
        }
        
        return TaskStatus.Success;
    }
}
