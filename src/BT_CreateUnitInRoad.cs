/*
 * Behavior tree action that brings the friend with monster id SlotID into the fight on the first
 * node of patrol road RoadID, facing along the owner's yaw. OnStart finds the target and scans the
 * current level's patrol roads for the road with that id. OnUpdate fails when the target, the
 * road, or every node of it is missing.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using cfg.CharacterCfg;
using Gameplay.BT.Variables;
using Gameplay.Level;
using Gameplay.Unit;
using Gameplay.AI;
using HotfixServices.Sound;
using PhxhSDK;
public class BT_CreateUnitInRoad : Action
{
    public SharedBattleInfo BattleInfo;
    public int SlotID;
    public int RoadID;
    private GameUnit target;
    private GameUnit owner;
    private List<LevelData.PatrolInfo> roadInfo;
    public override void OnStart()
    {
        target = AIUtils.FindFriendByMonsterID(this.SlotID);
        owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
        List<LevelData.PatrolData> all = LevelManager.Instance.CurrentLevel.GetLevelData().patrolRoadData;
        foreach(LevelData.PatrolData patrolData in all)
        {
            // Only the first road with a matching id is taken; when no id matches, roadInfo is
            // left as it was.
            if(patrolData.id == RoadID)
            {
                roadInfo = patrolData.patrolInfos;
                break;
            }
        }
    }

    public override TaskStatus OnUpdate()
    {
        if (target == null ||roadInfo == null ||roadInfo.Count <= 0)
        {
            return TaskStatus.Failure;
        }
        // Only node 0 is used; the rest of the road is ignored here.
        LevelData.PatrolInfo firstNode = roadInfo[0];
        //单位回到对应巡逻路线出生点
        GameUnitManager.instance.MoveUnitToFight(target.GetID(),firstNode.cellIndex,owner.transData.yaw);
        return TaskStatus.Success;
    }
}
