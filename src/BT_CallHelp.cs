/*
 * Behavior tree action in which the owner calls nearby monster friends for help. Each friend found
 * within Range gets the owner's current cell stored as its help target cell, which BT_MoveToHelp
 * then walks toward.
 */
using BehaviorDesigner.Runtime.Tasks;
using cfg.CharacterCfg;
using Gameplay.BT.Variables;
using Gameplay.Unit;
using Gameplay.Character;
using Gameplay.AI;
using System.Collections.Generic;

public class BT_CallHelp : Action
{
    public SharedBattleInfo BattleInfo;
    public int Range;
    
    private GameUnit owner;
    
    public override void OnStart()
    {
        owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
    }
    
    public override TaskStatus OnUpdate()
    {
        Dictionary<GameUnit, int> dicNearFriends = AIUtils.FindFriendsWithDistance(owner, Range, Ejob.Monster);
        // Fails when the search returns null or an empty dictionary; the distances held as values
        // are not used.
        if(dicNearFriends == null || dicNearFriends.Count <= 0)
        {
            return TaskStatus.Failure;
        }

        foreach(GameUnit key in dicNearFriends.Keys)
        {
            key.unitLevelData.CellHelpTargetPosition = owner.transData.cellIndex;
        }
        
        return TaskStatus.Success;
    }
}
