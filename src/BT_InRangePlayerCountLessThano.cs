/*
 * Counts the Player-job units that AIUtils.FindEnemiesInRange reports within Range of the owner,
 * and succeeds when the count is strictly below Number. So a Number of 0 never succeeds, and 1
 * succeeds only with none in range.
 */
using System;
using System.Collections.Generic;
using Gameplay.Unit;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.AI;

public class BT_InRangePlayerCountLessThano : Conditional
{
    public SharedBattleInfo BattleInfo;
    public int Range;
    public int Number;

    private GameUnit owner;

    public override void OnStart()
    {
        owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
    }

    public override TaskStatus OnUpdate()
    {
        Dictionary<GameUnit, int> targets =
            AIUtils.FindEnemiesInRange(owner, Range, cfg.CharacterCfg.Ejob.Player, 0);
        if (targets.Count < Number)
        {
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;
    }

}
