/*
 * Behavior tree action that brings the friend with monster id SlotID into the fight at its own
 * born cell, facing along the owner's yaw.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.Unit;
using Gameplay.AI;
using cfg.CharacterCfg;
public class BT_CreateUnitInBornPos:Action
{
    public SharedBattleInfo BattleInfo;
    public int SlotID;
    private GameUnit target;
    private GameUnit owner;
    public override void OnStart()
    {
        target = AIUtils.FindFriendByMonsterID(this.SlotID);
        // The owner supplies only the yaw; the target is found among friends by monster id, not by
        // the owner's id.
        owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
    }

    public override TaskStatus OnUpdate()
    {
        if(target == null)
        {
            return TaskStatus.Failure;
        }
        //非角色单位不执行召唤
        if(target.unitLevelData == null)
        {
            // Units without level data are rejected before MoveUnitToFight is called.
            return TaskStatus.Failure;
        }
        //单位回到出生点
        GameUnitManager.instance.MoveUnitToFight(target.GetID(),target.transData.bornCellIndex,owner.transData.yaw);
        return TaskStatus.Success;
    }
}
