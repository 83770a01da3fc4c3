/*
 * Compares the owner's current morale, found once in OnStart, with maxMorale times CheckValue. The
 * two branches split exactly at the bar: with maxMorale 100 and CheckValue 0.5, a morale of 50
 * succeeds when CheckMoreThan is false and fails when it is true.
 */
using Gameplay.Unit;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Renterel;

public class BT_InMoraleCondition : Conditional
{
    public SharedBattleInfo BattleInfo;
    public bool CheckMoreThan;
    public float CheckValue;

    GameUnit owner;

    public override void OnStart()
    {
        owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
    }

    public override TaskStatus OnUpdate()
    {
        if (!CheckMoreThan)
        {
            return owner.aliveData.currentMorale <= owner.aliveData.maxMorale * CheckValue
                ? TaskStatus.Success
                : TaskStatus.Failure;
        }
        else
        {

            return owner.aliveData.currentMorale > owner.aliveData.maxMorale * CheckValue
                ? TaskStatus.Success
                : TaskStatus.Failure;
        }
    }
}
