/*
 * Compares the shared target's HP, not the owner's, with maxHp times CheckValue. CheckMoreThan
 * chooses between strictly above and at or below. The target is looked up again on every update,
 * so a change of targetID takes effect at once.
 */
using Gameplay.Unit;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Renterel;

public class BT_InTargetHPCondition : Conditional
{
    public SharedBattleInfo BattleInfo;
    public bool CheckMoreThan;
    public float CheckValue;

    public override TaskStatus OnUpdate()
    {
        // A targetID of 0 means there is no target, so the task fails without a lookup; a target
        // missing from the in-fight list fails below.
        if(BattleInfo.Value.targetID == 0)
            return TaskStatus.Failure;
        GameUnit target = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.targetID);

        
        if(target == null)
            return TaskStatus.Failure;
        
        if (!CheckMoreThan)
        {
            return target.aliveData.currentHp <= target.aliveData.maxHp * CheckValue
                ? TaskStatus.Success
                : TaskStatus.Failure;
        }
        else
        {

            return target.aliveData.currentHp > target.aliveData.maxHp * CheckValue
                ? TaskStatus.Success
                : TaskStatus.Failure;
        }
    }
}
