/*
 * Behavior-tree condition that asks AIGroupHelper for the owner's nearest group target and stores
 * it in targetID. It succeeds only when that ID is nonzero.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

using Gameplay.Unit;
using Gameplay.BT.Variables;


[TaskCategory("Custom")]
[TaskDescription("行为树-查找是否有群控目标")]
public class BT_IsHasGroupTarget : Conditional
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
        // stopGetTarget skips the lookup and leaves targetID untouched.
        if (BattleInfo.Value.stopGetTarget)
            return TaskStatus.Failure;

        uint target = AIGroupHelper.GetNearestGroupUnitTarget(owner);
        // The result is written even when it is 0, so a failed lookup clears any earlier target.
        BattleInfo.Value.targetID = target;
        

        return target == 0 ? TaskStatus.Failure : TaskStatus.Success;
    }
}
