/*
 * Moves the living own units that are not in a vehicle through one shared, ordered list of cells.
 * DoExecute gives each unit a queue holding every cell and counts, for each cell, how many units
 * still have to pass it. It then sends every unit to its first cell. Update polls each unit's
 * current cell: on arrival it lowers that cell's count and dequeues the next target. When a count
 * reaches zero, that cell's preview marker is hidden, and the skill ends once no unit has a target
 * left.
 */
using Gameplay.Area.Path;
using Gameplay.Level;
using Gameplay.Unit;
using UnityEngine;
using System.Collections.Generic;

namespace Gameplay.AI
{
    /// <summary>
    /// 多单位多点位移动技能
    /// </summary>
    public class MultiPointMoveSkill : CommanderSkillBase
    {
        // 移动距离：4格
        private const int MAX_STEP = 4;

        /// <summary>
        /// 单位路径队列：每个单位对应一个格子索引队列
        /// </summary>
        private Dictionary<GameUnit, Queue<int>> _unitPathQueues = new Dictionary<GameUnit, Queue<int>>();

        /// <summary>
        /// 路径预览视图
        /// </summary>
        private MultiPointPathView _unitPathViews;

        /// <summary>
        /// 正在移动的单位
        /// </summary>
        private List<GameUnit> movingUnits = new List<GameUnit>();

        public MultiPointMoveSkill(Gameplay.CommanderSkill.CommanderSkillInfo commanderSkillInfo) : base(commanderSkillInfo)
        {
            SkillAudioType = SkillAudioType.Move;
            InteractCount = 3;
            // Because the skill does not end immediately, it stays executing until Update finds
            // that no tracked unit has a target left.
            IsImmediatelyEnd = false;
        }

        public override string SkillName => "多点位移动";

        /// <summary>
        /// 执行技能
        /// </summary>
        /// <param name="skillParams">技能参数</param>
        protected override void DoExecute(CommanderSkillParams skillParams)
        {
            try
            {
                // 参数校验
                if (skillParams == null || skillParams.CellIndices == null ||
                    skillParams.CellIndices.Count == 0)
                {
                    DebugUtil.LogError($"执行{SkillID}失败，参数错误");
                    return;
                }

                // 初始化路径队列
                _unitPathQueues.Clear();
                // The tracking dictionaries declared further down are reset here as well, so a
                // repeat execution starts with no leftover targets or counters.
                _unitCurrentTargets.Clear();
                _pathPointsPendingCount.Clear();

                if (_unitPathViews != null) _unitPathViews.Dispose();

                // 过滤有效单位
                var allUnits = GetSelfUnits();
                var validUnits = new List<GameUnit>();
                foreach (var unit in allUnits)
                {
                    // 跳过无效单位
                    if (unit.statusData.isInVehicle || unit.statusData.isDead)
                    {
                        continue;
                    }
                    validUnits.Add(unit);
                    _unitPathQueues[unit] = new Queue<int>();
                    AICommanderSkillManager.Instance.AddExecuteSkill(unit, SkillID);
                }
                // The skill keeps its own reference to the view after releasing it to the manager.
                // It disposes that view itself when it completes or stops.
                _unitPathViews = PathPreviewManager.Instance.GetPathView();
                PathPreviewManager.Instance.ReleasePathView();
                _unitPathViews?.SetPathPoints(skillParams.CellIndices);

                // 无有效单位则终止
                if (validUnits.Count == 0)
                {
                    DebugUtil.LogError($"执行{SkillID}失败，没有可用单位");
                    EndExecute(IsPreExecuting);
                    return;
                }

                // 统计每个点位初始待通过单位数
                foreach (var cellIndex in skillParams.CellIndices)
                {
                    // Each cell starts with the count of valid units. For example, cells [5, 9]
                    // with three units give {5:3, 9:3}. A cell listed twice keeps a single entry.
                    _pathPointsPendingCount[cellIndex] = validUnits.Count;
                }

                // 为每个单位设置完整路径队列
                foreach (var cellIndex in skillParams.CellIndices)
                {
                    // Every unit receives the same cells, in the order of CellIndices.
                    foreach (var unit in validUnits)
                    {
                        _unitPathQueues[unit].Enqueue(cellIndex);
                    }
                }

                // 初始化各单位移动目标
                movingUnits.Clear();
                foreach (var unit in validUnits)
                {
                    // Sets a first target for each unit, which fills _unitCurrentTargets; Update
                    // polls that dictionary from then on.
                    MoveToNextPoint(unit);
                }

            }
            catch (System.Exception e)
            {
                // Exceptions are logged and not rethrown, so a failure can leave some of the state
                // filled in.
                DebugUtil.LogError(e);
            }
        }

        protected override void OnStopPreExecute()
        {
            var allUnits = GetSelfUnits();
            foreach (var unit in allUnits)
            {
                // Only units whose unitLevelData has a nonzero IsExecutePlayerSkillID are switched
                // back to their default state. Every unit is unregistered from the skill manager.
                if (unit.unitLevelData.IsExecutePlayerSkillID != 0)
                    AIManager.Instance.SwitchStateToDefault(unit, false, true);

                AICommanderSkillManager.Instance.RemoveExecuteSkill(unit);
            }
            _unitPathViews?.Dispose();
            _unitPathQueues.Clear();
            _unitCurrentTargets.Clear();
            _pathPointsPendingCount.Clear();
        }

        /// <summary>
        /// 记录每个单位当前的目标格子
        /// </summary>
        private Dictionary<GameUnit, int> _unitCurrentTargets = new Dictionary<GameUnit, int>();

        /// <summary>
        /// 统计每个路径点位还有多少单位未通过
        /// </summary>
        private Dictionary<int, int> _pathPointsPendingCount = new Dictionary<int, int>();

        public override void Update(float deltaTime)
        {
            try
            {
                // Outside battle nothing runs, not even the base update.
                if (!LevelManager.Instance.IsInBattle) return;
                if (!IsExecuting)
                {
                    base.Update(deltaTime);
                    return;
                }

                // 检查每个单位是否到达当前目标
                var units = new List<GameUnit>(_unitCurrentTargets.Keys);
                
                // The keys are copied first because the loop removes entries, both directly and
                // through MoveToNextPoint.
                foreach (var unit in units)
                {
                    if (unit == null || unit.statusData.isDead)
                    {
                        // The current target and every cell still queued for a dead unit are
                        // discounted, so those markers can still be hidden once the living units
                        // pass.
                        if (_unitCurrentTargets.TryGetValue(unit, out int deadTarget))
                        {
                            DecreasePathPointCounter(deadTarget);
                            // 欠单位的队列点位也要减少计数
                            if (_unitPathQueues.TryGetValue(unit, out var queue))
                            {
                                foreach (var cellIndex in queue)
                                {
                                    DecreasePathPointCounter(cellIndex);
                                }
                            }
                        }
                        _unitCurrentTargets.Remove(unit);
                        continue;
                    }

                    int targetIndex = _unitCurrentTargets[unit];
                    // Arrival means an exact cell match; a unit that stops on any other cell keeps
                    // its target.
                    int currentCellIndex = unit.transData.cellIndex;

                    // 到达当前点位，准备下一个点位
                    if (currentCellIndex == targetIndex)
                    {
                        // 减少当前点位的待处理计数
                        DecreasePathPointCounter(targetIndex);
                        // For example, a unit with queue [9] that reaches cell 5 drops that cell's
                        // count from 3 to 2 and is sent on to 9. With an empty queue, the unit
                        // leaves tracking.
                        MoveToNextPoint(unit);
                    }
                }

                // 所有单位都到达终点，技能执行完成
                if (_unitCurrentTargets.Count == 0 && IsExecuting)
                {
                    // 技能完成，清理路径视图
                    _unitPathViews?.Dispose();
                    // Reached once every unit has either finished its queue or died.
                    EndExecute(false);
                }
            }
            catch (System.Exception e)
            {
                DebugUtil.LogError(e);
            }
        }
        
        /// <summary>
        /// 减少路径点位的待处理单位计数，当计数归零时移除该路径点位的路径节点
        /// </summary>
        private void DecreasePathPointCounter(int cellIndex)
        {
            // Cells without an entry, because they are already cleared or were never counted, are
            // ignored.
            if (_pathPointsPendingCount.TryGetValue(cellIndex, out int count))
            {
                count--;
                if (count <= 0)
                {
                    // Removing the entry at zero makes any later decrement of this cell do
                    // nothing.
                    _pathPointsPendingCount.Remove(cellIndex);
                    // 所有单位都已通过该路径点位，移除路径节点
                    _unitPathViews?.HidePathMarker(cellIndex);
                    DebugUtil.Log($"所有单位已通过点位{cellIndex}，移除路径标记");
                }
                else
                {
                    _pathPointsPendingCount[cellIndex] = count;
                }
            }
        }

        /// <summary>
        /// 移动到队列下一个点位
        /// </summary>
        private void MoveToNextPoint(GameUnit unit)
        {
            // A missing or empty queue means the unit's route is finished, so it leaves tracking.
            // This is what lets Update end the skill.
            if (!_unitPathQueues.ContainsKey(unit) || _unitPathQueues[unit].Count == 0)
            {
                _unitCurrentTargets.Remove(unit);
                return;
            }

            int nextCellIndex = _unitPathQueues[unit].Dequeue();
            _unitCurrentTargets[unit] = nextCellIndex;
            // A unit is appended again for each new target.
            movingUnits.Add(unit);
            LogSkillExecution($"单位{unit.GetID()}开始移动到点位{nextCellIndex}");
            ExecuteInEmptyCellState(unit, nextCellIndex);
        }

        /// <summary>  
        /// 停止技能  
        /// </summary>  
        protected override void OnStop()  
        {
            var allUnits = GetSelfUnits();
            foreach (var unit in allUnits)
            {
                // Unlike OnStopPreExecute, this resets every unit to its default state and does
                // not unregister units from the skill manager.
                AIManager.Instance.SwitchStateToDefault(unit, false, false);
            }
            _unitPathViews?.Dispose();
            _unitPathQueues.Clear();
            _unitCurrentTargets.Clear();
            _pathPointsPendingCount.Clear();
        }

        /// <summary>
        /// 预检查能否执行
        /// </summary>
        public override bool CanExecute(int cellIndex = -1)
        {
            // -1 is the default CellIndex of CommanderSkillParams and stands for no chosen cell.
            if (cellIndex == -1) return false;

            // canMoveAny stays true only while no checked unit can reach the cell. The first unit
            // that can reach it sets the flag to false and ends the loop.
            bool canMoveAny = true;

            var units = GetSelfUnits();
            foreach (var unit in units)
            {
                if (unit.statusData.isDead || unit.statusData.isInVehicle)
                {
                    continue;
                }
                if (SampleCanUnitMoveTo(unit, cellIndex))
                {
                    canMoveAny = false;
                    break;
                }
            }

            // 设置无法移动提示
            if (canMoveAny)
            {
                // The tip appears only when none of the living units outside vehicles can reach
                // the cell.
                CommonUtils.ShowMessageTips(CommonUtils.GetLocalizeText("不可通行", false));
            }

            // Returns true as soon as one such unit passes SampleCanUnitMoveTo.
            return !canMoveAny;
        }

    }
}
