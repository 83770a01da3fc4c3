/*
 * Behavior-tree action that approaches the target in two stages instead of moving straight at it.
 * In Stage1 the owner walks to a cell offset diagonally past the target, on the side away from the
 * owner. On arriving there, Stage2 moves onto the target's own cell. A change in the target's cell
 * replans the current stage, and Stage1 planning temporarily changes cell cross levels and
 * restores them right after the path search. The task runs while targetID is nonzero, and in
 * Stage2 without an enemy it fails if that target is gone or dead.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.Unit;
using Gameplay.Level;
using UnityEngine;
using System;
using System.Collections.Generic;

using Gameplay.AI;

[TaskCategory("Custom")]
[TaskDescription("AI环绕移动，只是水一下而已...")]
public class BTMoveAround : BehaviorDesigner.Runtime.Tasks.Action
{
    [RequiredField]
    public SharedBattleInfo SharedBattleInfo;
    private GameUnit _owner;
    private GameUnit _target;
    
    /// <summary>
    /// Starts at None, becomes Stage1 on the first plan and Stage2 after Stage1 arrival. It never
    /// moves back, except when OnStart resets it.
    /// </summary>
    private EStage _stage = EStage.None;
    /// <summary>
    /// The cell the current stage walks to, or -1 before any plan, and -1 never equals an owner
    /// cell.
    /// </summary>
    private int _stageTargetCellIndex = -1;

    /// <summary>
    /// The target cell seen at the last plan. Its -1 start makes HasTargetMoved true on the first
    /// update, which triggers the None plan.
    /// </summary>
    private int _targetCellIndex = -1;
    
    private Map map;

    /// <summary>
    /// These values are scratch fields for GetStageTargetCell and are rewritten on each call.
    /// </summary>
    private int attackDistance;

    private Vector2Int targetV2;
    private Vector2Int ownerV2;
    /// <summary>
    /// Holds the cross levels to restore after pathfinding, and it is empty again after each
    /// FindPath.
    /// </summary>
    private Dictionary<int,int> crossLevelCells = new Dictionary<int, int>();


    private enum EStage
    {
        None,
        Stage1,
        Stage2,
    }

    public override void OnStart()
    {
        _owner = GameUnitManager.instance.infightUnits.Search(SharedBattleInfo.Value.ownerID);
        _target = GameUnitManager.instance.infightUnits.Search(SharedBattleInfo.Value.targetID);
        map = LevelManager.Instance.CurrentLevel.Map;

        _stage = EStage.None;
        _stageTargetCellIndex = -1;
        _targetCellIndex = -1;
    }

    public override TaskStatus OnUpdate()
    {
        if (_owner == null) return TaskStatus.Failure;

        if (SharedBattleInfo.Value.targetID != 0)
        {
            //没有目标时，寻找
            if (_owner?.controlData.targetEnemy == null && _stage == EStage.Stage2)
            {
                // The task checks that the stored ID still names a live unit only in Stage2 when
                // the owner has no enemy.
                var target = GameUnitManager.instance.infightUnits.Search(SharedBattleInfo.Value.targetID);
                if (target != null && !target.statusData.isDead)
                {
                    // Resetting to -1 forces HasTargetMoved below to be true, so Stage2 re-issues
                    // the move to the new cell.
                    if (_targetCellIndex != target.transData.cellIndex)
                    {
                        _target = target;
                        _targetCellIndex = -1;
                    }
                }
                else
                {
                    // Restores any changed cells before giving up, so blocked cells are not left
                    // behind.
                    ResetCells();
                    SharedBattleInfo.Value.targetID = 0;
                    return TaskStatus.Failure;
                }
            }
            
            // 目标移动了
            if (HasTargetMoved())
            {
                //保存当前目标位置
                RememberTarget();
                //尝试移动
                switch (_stage)
                {
                    case EStage.None:
                    {
                        // The first plan picks the offset cell and enters Stage1.
                        _stageTargetCellIndex = GetStageTargetCell();
                        _stage = EStage.Stage1;
                        FindPath(_stageTargetCellIndex);
                        AIUtils.CheckAndMove(_owner, _stageTargetCellIndex);
                    }
                        break;
                    // When the target moves during Stage1, the task recomputes the offset cell but
                    // stays in Stage1.
                    case EStage.Stage1:
                    {
                        _stageTargetCellIndex = GetStageTargetCell();
                        FindPath(_stageTargetCellIndex);
                        AIUtils.CheckAndMove(_owner, _stageTargetCellIndex);
                    }
                        break;
                    case EStage.Stage2:
                    {
                        // Stage2 follows the target's cell directly, without blocking cells or
                        // running FindPath.
                        _stageTargetCellIndex = _target.transData.cellIndex;
                        AIUtils.CheckAndMove(_owner, _target.transData.cellIndex);
                    }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                //退出
                return TaskStatus.Running;
            }

            //没有目标移动，检查是否达到指定位置，并移动到下一个地块
            if (HasStageArrived() && !AIUtils.IsNeedStop(_owner))
            {
                switch (_stage)
                {
                    // Only Stage1 arrival advances. Stage2 arrival does nothing here, so the task
                    // keeps Running.
                    case EStage.Stage1:
                    {
                        //切换到stage2
                        _stage = EStage.Stage2;
                        _stageTargetCellIndex =_target.transData.cellIndex;
                        AIUtils.CheckAndMove(_owner, _target.transData.cellIndex);
                    }
                        break;
                } 
                
            } 
            return TaskStatus.Running;
        }
        //退出
        return TaskStatus.Failure;
    }

    private int GetStageTargetCell()
    {
        
       // Half the main weapon's attack distance with integer division, so 7 gives 3.
       attackDistance = _target.fightData.mainWeaponData.attackDistance / 2;
       targetV2 = map.TGSCellIndex2BlockPosition(_target.transData.cellIndex);
       ownerV2 = map.TGSCellIndex2BlockPosition(_owner.transData.cellIndex);
       // The block stays the target's own when it shares a row or column with the owner, because
       // all four cases use strict comparisons.
       Vector2Int targetBlock = targetV2;
       //确认在敌人怪物的左上右下角
       if (targetV2.y > ownerV2.y && targetV2.x > ownerV2.x)
       {
           // With target (10,10), owner (5,5) and attackDistance 3, the result is x=13, y=14. With
           // map Height 12, the loop below clamps x to 11.
           var x = targetV2.x + attackDistance;
           var y = targetV2.y + attackDistance + 1;
           // x is clamped against MapData.Height and y against MapData.Width, one step at a time.
           while (x >= map.MapData.Height)
           {
               x--;
           }
           while (y >= map.MapData.Width)
           {
               y--;
           }
           targetBlock = new Vector2Int(x, y);
       }
       if (targetV2.y > ownerV2.y && targetV2.x < ownerV2.x)
       {
           var x = targetV2.x - attackDistance;
           var y = targetV2.y + attackDistance + 1;
           while (x < 0)
           {
               x++;
           }
           while (y >= map.MapData.Width)
           {
               y--;
           }
           targetBlock = new Vector2Int(x, y);

       }
       if (targetV2.y < ownerV2.y && targetV2.x > ownerV2.x)
       {
           var x = targetV2.x + attackDistance;
           // For targets below the owner, y is offset by -attackDistance+1, so target y 10 with 3
           // gives 8, against 14 in the upward cases.
           var y = targetV2.y - attackDistance + 1;
           while (x >= map.MapData.Height)
           {
               x--;
           }
           while (y < 0)
           {
               y++;
           }
           targetBlock = new Vector2Int(x, y);
       }
       if (targetV2.y < ownerV2.y && targetV2.x < ownerV2.x)
       {
           var x = targetV2.x - attackDistance;
           var y = targetV2.y - attackDistance + 1;
           while (x < 0)
           {
               x++;
           }
           while (y < 0)
           {
               y++;
           }
           targetBlock = new Vector2Int(x, y);
       }
       var stageTargetCellIndex = map.BlockPosition2TGSCellIndex(targetBlock);
       // When no path reaches the block, a reachable cell near it is used instead. If there is
       // none, the owner's own cell is used, which HasStageArrived reports as reached at once.
       if (!AIUtils.CheckPathExits(_owner, stageTargetCellIndex))
       {
           stageTargetCellIndex = AIUtils.GetCanReachCellAround(map, _owner, stageTargetCellIndex, 1);
           if (stageTargetCellIndex == -1) 
               stageTargetCellIndex = _owner.transData.cellIndex;
       }

       return stageTargetCellIndex;
    }


    /// <summary>
    /// This compares against the target's current cell, so it also fires when _target was swapped
    /// for another unit.
    /// </summary>
    private bool HasTargetMoved()
    {
        return _targetCellIndex != _target.transData.cellIndex;
    }

    private void RememberTarget()
    {
        _targetCellIndex = _target.transData.cellIndex;
    }

    /// <summary>
    /// Cross levels are changed from the owner and the target's remembered cell, so RememberTarget
    /// must run first. Returned entries are merged by key, and the path search runs before they are
    /// restored.
    /// </summary>
    private void FindPath(int cellIndex)
    {
        //设置单位下一个地块为不可跨越地块，用于阻挡
        var changedCells =
            AIUtils.SetCellCrossLevel(map, _owner, _targetCellIndex);
        //保存过的地块信息
        foreach (var kvp in changedCells)
        {
            // Indexer assignment means a repeated key keeps the last value returned.
            crossLevelCells[kvp.Key] = kvp.Value;
        }
        //寻路
        _owner.pathData.FindOrCache(cellIndex);
        //恢复地块信息
        ResetCells();
    }

    /// <summary>
    /// The null-conditional makes a missing owner compare as not arrived.
    /// </summary>
    private bool HasStageArrived()
    {
        return _stageTargetCellIndex == _owner?.transData.cellIndex;
    }
    
    //恢复地块信息
    private void ResetCells()
    {
        // Hands the saved values back to AIUtils and then empties the dictionary, so a second call
        // restores nothing.
        AIUtils.SetCellCrossLevel(map,crossLevelCells);
        crossLevelCells.Clear();
    }

}
