/*
 * Behavior tree condition that succeeds while the shared fight state is Survive and fails in every
 * other state.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using cfg.AICfg;

public class C_IsSurvive : Conditional
{
    public SharedBattleData BattleData;

    public override TaskStatus OnUpdate()
    {
        if (BattleData.Value.FightData.FightState == EAIFightState.Survive)
        {
            return TaskStatus.Success;
        }

        return TaskStatus.Failure;
    }
}
