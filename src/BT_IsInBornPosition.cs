/*
 * Behavior-tree condition that succeeds when the owner stands exactly on its born cell.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

using Gameplay.BT.Variables;
using Gameplay.Unit;

[TaskCategory("Custom")]
[TaskDescription("行为树-判断是否返回到出生点")]
public class BT_IsInBornPosition:Conditional
{
    [RequiredField]
    public SharedBattleInfo BattleInfo;
    private GameUnit owner;
     
            
    public override void OnStart()
    {
        owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
    }
    
    
        
    public override TaskStatus OnUpdate()
    {
        // This requires an exact index match, so an adjacent cell counts as not returned and the
        // condition fails.
        return owner.transData.cellIndex == owner.transData.bornCellIndex ? 
            TaskStatus.Success : TaskStatus.Failure;
    }
}
