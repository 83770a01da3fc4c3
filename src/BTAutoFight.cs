/*
 * Behavior-tree condition that succeeds only when the shared battle info has AutoFight on and the
 * owner unit cannot be controlled.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.AI;
using Gameplay.BT.Variables;
using Gameplay.Unit;

[TaskCategory("Custom")]
[TaskDescription("攻击AI查找目标")]
public class BTAutoFight : Conditional
{
    [RequiredField] public SharedBattleInfo SharedBattleInfo;
    private GameUnit _owner;

    public override void OnStart()
    {
        _owner = GameUnitManager.instance.infightUnits.Search(SharedBattleInfo.Value.ownerID);
    }

    public override TaskStatus OnUpdate()
    {
        // A controllable unit fails here before AutoFight is read, so auto-fight never applies to
        // it.
        if (_owner.commonData.canControl)
            return TaskStatus.Failure;
        return SharedBattleInfo.Value.AutoFight ? TaskStatus.Success : TaskStatus.Failure;
    }
}
