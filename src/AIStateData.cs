/*
 * Holds one AI's current state and action, starting at OwnerIdle and None, plus separate idle,
 * move and fight data.
 */
using Gameplay.Character;

public class AIStateData
{
    //当前状态
    public EAIState CurState = EAIState.OwnerIdle;
    //当前行为
    public EAIAction CurAction = EAIAction.None;

    //空闲数据
    public AIIdleData IdleData = new AIIdleData();
    //运动数据
    public AIMoveData MoveData = new AIMoveData();
    //战斗数据
    public AIFightData FightData = new AIFightData();
}
