/*
 * Succeeds when a matching unit exists. When UseNPCIDCheck is true, ID is looked up as a local ID
 * in the in-fight list; otherwise AIUtils looks for a friend at cell index ID.
 */
using Gameplay.Unit;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.AI;
using Gameplay.Unit.Data;
using Renterel;

public class BT_HasUnitInMap : Conditional
{
    public SharedBattleInfo BattleInfo;
    public bool UseNPCIDCheck; //true 通过ID，ID对应LoalID false时通过每Index检查
    public int ID;

    public override TaskStatus OnUpdate()
    {
        if (UseNPCIDCheck)
        {
            GameUnit target = GameUnitManager.instance.infightUnits.SearchByLocalId(ID);
            return target != null ? TaskStatus.Success : TaskStatus.Failure;
        }
        else
        {
            // In this branch, ID is read as a cell index.
            var target = AIUtils.FindFriendByCellIndex(ID);
            return target != null ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}
