/*
 * Compares the shared target's morale with maxMorale times CheckValue, looking the target up on
 * each update. For example, with maxMorale 80 and CheckValue 0.25, a morale of 20 succeeds only
 * when CheckMoreThan is false, and 21 succeeds only when it is true.
 */
using Gameplay.Unit;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Renterel;

public class BT_InTargetMoraleCondition : Conditional
{
    public SharedBattleInfo BattleInfo;
    public bool CheckMoreThan;
    public float CheckValue;

    public override TaskStatus OnUpdate()
    {
        // A targetID of 0 means there is no target, so the task fails before any lookup.
        if(BattleInfo.Value.targetID == 0)
            return TaskStatus.Failure;
        
        GameUnit target = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.targetID);

        if(target == null)
            return TaskStatus.Failure;
        
        if (!CheckMoreThan)
        {
            return target.aliveData.currentMorale <= target.aliveData.maxMorale * CheckValue
                ? TaskStatus.Success
                : TaskStatus.Failure;
        }
        else
        {

            return target.aliveData.currentMorale > target.aliveData.maxMorale * CheckValue
                ? TaskStatus.Success
                : TaskStatus.Failure;
        }
    }
}
