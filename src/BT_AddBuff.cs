/*
 * Behavior tree action that adds the buff BuffID to one unit. That unit is the in-fight unit with
 * local id SlotID, or the tree's owner when SlotID is 0. The target is resolved once in OnStart
 * and reused by every OnUpdate.
 */
using BehaviorDesigner.Runtime.Tasks;
using cfg.itembuff;
using Gameplay.BT.Variables;
using GamePlay.Fight.Debug;
using GamePlay.Fight.Debug.Data;
using Gameplay.Unit;

public class BT_AddBuff : Action
{
    public SharedBattleInfo BattleInfo;
    public int BuffID;
    public int SlotID;

    private GameUnit target;

    public override void OnStart()
    {
        target = this.SlotID != 0 ? GameUnitManager.instance.infightUnits.SearchByLocalId(this.SlotID) : GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
    }

    public override TaskStatus OnUpdate()
    {
        if(target == null)
        {
            return TaskStatus.Failure;
        }
        
        // Records the AI behavior tree as the source of this buff add in the fight debug log
        // before the buff is added.
        FightDebugLog.instance.RecordAddBuffFromType(EBuffAddFromType.AI_BT);
        
        target.buffManager.AddBuffById(BuffID);
        
        return TaskStatus.Success;
    }
}
