/*
 * Compares the owner's current HP with maxHp times CheckValue. With CheckMoreThan false, success
 * needs a value at or below the bar; with it true, the value must be strictly above. For example,
 * with maxHp 200 and CheckValue 0.3, a value of 60 passes the first test and 61 passes the second.
 */
using Gameplay.Unit;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Renterel;

public class BT_InHPCondition : Conditional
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
            return owner.aliveData.currentHp <= owner.aliveData.maxHp * CheckValue
                ? TaskStatus.Success
                : TaskStatus.Failure;
        }
        else
        {

            return owner.aliveData.currentHp > owner.aliveData.maxHp * CheckValue
                ? TaskStatus.Success
                : TaskStatus.Failure;
        }
    }
}
