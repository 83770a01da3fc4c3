/*
 * Behavior-tree condition that succeeds only when the shared battle info names the STUPIDDEFENSE
 * AI type, otherwise it fails.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;

[TaskCategory("Custom")]
[TaskDescription("弱智的防守AI")]
public class BTStupidDefendAI: Conditional
{
    [RequiredField]
    public SharedBattleInfo SharedBattleInfo;
    public override TaskStatus OnUpdate()
    {
        return SharedBattleInfo.Value.AIName == Gameplay.Level.LevelData.AIType.STUPIDDEFENSE ? TaskStatus.Success : TaskStatus.Failure;
    }

}
