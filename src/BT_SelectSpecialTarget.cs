/*
 * Behavior tree action that picks the nearest unit of job Job as the special target and locks it
 * for lockTime, or clears both when none is found. It fails only while target selection is
 * stopped.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using cfg.CharacterCfg;
using Gameplay.Unit;
using Gameplay.AI;

public class BT_SelectSpecialTarget : Action
{
    public SharedBattleInfo BattleInfo;
    public Ejob Job;
    public float lockTime;
    
    private GameUnit owner;
    public override void OnStart()
    {
        owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
    }

    public override TaskStatus OnUpdate()
    {
        if(BattleInfo.Value.stopGetTarget)
        {
            return TaskStatus.Failure;
        }
        // The search is made with a range argument of -1 rather than a configured Range.
        var targetUnit = AIUtils.FindNearestTarget(owner, -1, this.Job);
        if (targetUnit != null)
        {
            BattleInfo.Value.specialTargetID = targetUnit.GetID();
            BattleInfo.Value.lockSpecialTargetTime = this.lockTime;
        }
        else
        {
            BattleInfo.Value.specialTargetID = 0;
            BattleInfo.Value.lockSpecialTargetTime = 0;
        }
        return TaskStatus.Success;
    }
}
