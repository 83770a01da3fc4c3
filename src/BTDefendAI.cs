/*
 * Behavior-tree condition that succeeds when the shared battle info names the DEFENSE AI type and
 * fails for every other type.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;

[TaskCategory("Custom")]
[TaskDescription("判断是否是防御型AI")]
public class BTDefendAI : Conditional
{
    [RequiredField]
    public SharedBattleInfo SharedBattleInfo;
    public override TaskStatus OnUpdate()
    {
        return SharedBattleInfo.Value.AIName == Gameplay.Level.LevelData.AIType.DEFENSE ? TaskStatus.Success : TaskStatus.Failure;
    }
}
