/*
 * Succeeds when a unit carries buff BuffID. The unit checked is the tree's owner when SlotID is 0;
 * otherwise it is the friend found with SlotID as a monster ID.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.Unit;
using Gameplay.AI;

public class BT_HasBUFF : Conditional
{
    public SharedBattleInfo BattleInfo;
    public int BuffID;
    public int SlotID = 0;
    

    public override TaskStatus OnUpdate()
    {
        var checkTarget = (SlotID == 0) ? GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID) : AIUtils.FindFriendByMonsterID(SlotID);
        // No unit found means Failure.
        if (checkTarget == null)
            return TaskStatus.Failure;
        
        return checkTarget.buffManager.CheckHasBuffId(BuffID)? TaskStatus.Success : TaskStatus.Failure;
    }
}
