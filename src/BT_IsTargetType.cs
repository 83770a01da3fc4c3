/*
 * Succeeds when the shared target, looked up fresh from the in-fight list, has the given Job. A
 * targetID of 0 or a unit that cannot be found fails.
 */
using Gameplay.Unit;
using Renterel;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.Character;
using Gameplay.MonopolyMap;
using Gameplay.AI;
using Gameplay.Seat;
using Gameplay.Unit.Data;
using Gameplay.Unit.Enum;

public class BT_IsTargetType : Conditional
{
    public SharedBattleInfo BattleInfo;
    public cfg.CharacterCfg.Ejob Job;

    public override TaskStatus OnUpdate()
    {
        if (BattleInfo.Value.targetID == 0)
            return TaskStatus.Failure;

        GameUnit target = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.targetID);
        if (target == null) return TaskStatus.Failure; 

        return target.commonData.job == Job ? TaskStatus.Success: TaskStatus.Failure;
    }
}
