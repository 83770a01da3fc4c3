/*
 * Behavior-tree action that returns an owner from combat to idle, clearing the shared target and
 * restoring its configured NPC facing.
 */
using BehaviorDesigner.Runtime.Tasks;
using Cysharp.Threading.Tasks.Triggers;
using Gameplay;
using Gameplay.AI;
using Gameplay.BT.Variables;
using Gameplay.Level;
using Gameplay.Unit;

public class BT_Idle : Action
{
    public SharedBattleInfo BattleInfo;
    private GameUnit owner;

    public override void OnStart()
    {
        owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
    }

    public override TaskStatus OnUpdate()
    {
        // Failure happens only when the owner was not found among in-fight units at start.
        if (owner == null) return TaskStatus.Failure;

        if (!owner.statusData.isInFight) return TaskStatus.Success;

        // Controllable units keep their fight flag and target untouched.
        if (GameUnitManager.instance.canControlUnits.Contains(owner.GetID())) return TaskStatus.Success;

        float toward = LevelUtils.SetCharaterToward(owner.unitLevelData.NpcToward);
        BattleInfo.Value.targetID = 0;

        owner.transData.yaw = toward;
        owner.statusData.isInFight = false;

        return TaskStatus.Success;
    }
}
