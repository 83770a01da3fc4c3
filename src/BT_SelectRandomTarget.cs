/*
 * Behavior tree action that picks a random unit within Range as the special target and locks it
 * for lockTime. Finding none clears both values. It fails only while target selection is stopped.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.Unit;
using Gameplay.AI;

public class BT_SelectRandomTarget : Action
{
    public SharedBattleInfo BattleInfo;
    public bool IsOverlookCurTarget;
    public int Range;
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
        // With IsOverlookCurTarget set, the current targetID is passed so the search can skip that
        // unit; otherwise 0 is passed.
        uint overlookTargetID = (uint)(this.IsOverlookCurTarget ? BattleInfo.Value.targetID : 0);
        var targetUnit = AIUtils.FindRandomTarget(owner, overlookTargetID, this.Range);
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
