/*
 * Behavior-tree action that moves a defensive unit toward the unit whose ID is stored in the
 * shared targetID. It fails at once while targetID is 0. Otherwise it first drops the target and
 * fails when AIUtils.CheckDistanceIsOver reports the owner is too far. If IsNeedStop is false and
 * the owner has no enemy, or has a different one, it sets targetEnemy to the stored unit and calls
 * CheckAndMove toward that unit's cell. It then stays Running.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.Character;
using Gameplay.Unit;
using Gameplay.AI;

[TaskCategory("Custom")]
[TaskDescription("防御型AI的移动")]
public class BTDefendMoveTo : Action
{
    [RequiredField]
    public SharedBattleInfo SharedBattleInfo;
    private GameUnit _owner;
    private GameUnit _target;
    private uint _lastTarget;
    public override void OnStart()
    {
        _owner = GameUnitManager.instance.infightUnits.Search(SharedBattleInfo.Value.ownerID);
    }

    public override TaskStatus OnUpdate()
    {
        // OnStart resolves the owner once, so an owner missing from infightUnits makes every
        // update fail.
        if (_owner == null) return TaskStatus.Failure;
        //温柔时
        if (SharedBattleInfo.Value.targetID != 0)
        {
            // Clearing targetID also makes any later update fail at the first check, until
            // something stores a new ID.
            if (AIUtils.CheckDistanceIsOver(_owner))
            {
                SharedBattleInfo.Value.targetID = 0;
                return TaskStatus.Failure;
            }
            
            //没有目标时，寻找
            if (_owner.controlData.targetEnemy == null && !AIUtils.IsNeedStop(_owner))
            {
                // A target ID missing from infightUnits, or a null Search result, leaves
                // targetEnemy unchanged, and the task still returns Running.
                if (GameUnitManager.instance.infightUnits.Contains(SharedBattleInfo.Value.targetID))
                {
                    var target = GameUnitManager.instance.infightUnits.Search(SharedBattleInfo.Value.targetID);
                    if (target != null)
                    {
                        _owner.controlData.targetEnemy = target;
                        AIUtils.CheckAndMove(_owner, target.transData.cellIndex);
                    }
                }
                
            }
            
           
            //有目标时，切换目标
            if (_owner.controlData.targetEnemy != null && 
                _owner.controlData.targetEnemy.GetID()!=SharedBattleInfo.Value.targetID&& 
                !AIUtils.IsNeedStop(_owner))
            {
                // After the block above assigns the target, its ID matches targetID and this block
                // is skipped, so one update never issues two moves.
                if (GameUnitManager.instance.infightUnits.Contains(SharedBattleInfo.Value.targetID))
                {
                    var target = GameUnitManager.instance.infightUnits.Search(SharedBattleInfo.Value.targetID);
                    if (target != null)
                    {
                        _owner.controlData.targetEnemy = target;
                        AIUtils.CheckAndMove(_owner, target.transData.cellIndex);
                    }
                }
            }
            // Returned whether or not a move was issued, so the task keeps ticking while targetID
            // stays nonzero.
            return TaskStatus.Running;
        }
        return TaskStatus.Failure;

    }

    public override void OnEnd()
    {
    }
}
