/*
 * Behavior-tree condition that succeeds while the owner stands outside its level-assigned region
 * cells.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

using Gameplay.BT.Variables;
using Gameplay.Unit;

[TaskCategory("Custom")]
[TaskDescription("是否未到达指定区域")]
public class BT_IsNotReachRegion : Conditional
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
        // With an empty region there is nothing to reach, so the task fails instead of reporting
        // outside.
        if (owner.unitLevelData.RegionCellIndex.Count <=0)
            return TaskStatus.Failure;

        int cell = owner.transData.cellIndex;
        bool result = owner.unitLevelData.RegionCellIndex.Contains(cell);

        // The result is inverted, so standing on any region cell fails.
        return result ? TaskStatus.Failure : TaskStatus.Success;
    }
}
