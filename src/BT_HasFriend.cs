/*
 * Succeeds when AIUtils finds a nearest friend of the given Job for the owner resolved in OnStart,
 * with -1 passed as the range.
 */
using Gameplay.Unit;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.AI;
using Renterel;

public class BT_HasFriend : Conditional
{
    public SharedBattleInfo BattleInfo;
    public cfg.CharacterCfg.Ejob Job;
    GameUnit owner;
    public override void OnStart()
    {
        owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
    }

    public override TaskStatus OnUpdate()
    {
        // Only whether a friend exists matters; the found unit is not stored.
        var cur = AIUtils.FindNearestFriend(owner, -1,Job);
        if(cur == null)
            return TaskStatus.Failure;
        
        return TaskStatus.Success;
    }
}
