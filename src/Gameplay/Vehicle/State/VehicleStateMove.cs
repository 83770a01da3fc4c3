/*
 * Moves a vehicle along a grid path, one cell at a time, while it is in the Move state. On entry
 * it asks the owner's path data for a cell list toward controlData.targetCellIndex. Each running
 * tick ends the state with a follow-up state on death, a position lock, a changed target or a
 * blocked next cell; a follow-up of Move re-enters and re-paths. Otherwise the vehicle turns
 * toward the next cell centre and moves at the current speed, and the path index steps forward
 * when a centre is reached. The loop sound started on entry is stopped on exit, where a stop sound
 * plays, and the route is exposed as world points for drawing.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Gameplay.Area;
using Gameplay.Character;
using Gameplay.Level;
using Gameplay.Vehicle.Impl;
using GamePlay.Fight.Audio;
using AlnoLor;
using PhxhSDK;
using RenterelSDK;
using UnityEngine;

namespace Gameplay.Vehicle.State
{
    public class VehicleStateMove : BaseVehicleState, IMoveState
    {
        /// <summary>
        /// Cell indices of the current path in travel order, filled in place by
        /// owner.pathData.GetPath; _currentPathIndex points at the cell being driven toward.
        /// </summary>
        List<Int32> _tgsPath;
        Int32 _currentPathIndex;
        /// <summary>
        /// World centre of the cell at _currentPathIndex; _DirectMoveTo steers toward it.
        /// </summary>
        Vector3 _targetPosition;
        /// <summary>
        /// Snapshot of the target taken on entry; _OnRunning compares it each tick and restarts the
        /// state to re-path if the target has changed.
        /// </summary>
        Int32 _lastTargetCellIndex;
        /// <summary>
        /// Path cells as world points in reverse travel order, possibly with the target prepended;
        /// cleared and rebuilt by every _FindPath.
        /// </summary>
        private readonly List<Vector3> _roadPointList = new List<Vector3>();
        private float _lastMoveSpeed;

        //寻路下一个格子索引
        public Int32 nextMoveCellIndex { get; private set; }

        // 当前行驶移动循环音效实例ID
        private Int32 _loopAudioId;

        // 是否无法行驶（只进行原地转向）
        private bool _isNoMove;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="owner"></param>
        public VehicleStateMove(NormalVehicle owner) : base(owner, VehicleStateType.Move)
        {
            _tgsPath = new List<Int32>();
        }

        /// <summary>
        /// 当进入move状态
        /// </summary>
        /// <param name="exitState"></param>
        protected override void _OnEnter(NBaseState exitState, object param)
        {
            base._OnEnter(exitState, param);

            _lastTargetCellIndex = owner.controlData.targetCellIndex;

            // Set before _FindPath so that an immediate arrival inside _FindPath makes
            // _ArriveBlock choose Idle instead of Stop; cleared only once a real path exists.
            _isNoMove = true;
            _FindPath();
            // _FindPath already chose Idle or arrival, so no move animation, moving flag or loop
            // sound is started.
            if (isFinished)
            {
                // 没有路
                return;
            }

            _isNoMove = false;
            owner.vAnim.targetAnim = "move";
            owner.statusData.isMoving = true;
            owner.BeginMove();
            _PlayLoopAudio();
        }

        /// <summary>
        /// 播放循环行驶音效
        /// </summary>
        private void _PlayLoopAudio()
        {
            // 初始化
            _loopAudioId = -1;
            // Leaves _loopAudioId at -1 so _OnExit skips StopByID.
            if (String.IsNullOrEmpty(owner.configData.audioData.walkLoopAudioId)) return;

            // 因60步、水上、泥土会调整行驶速度，为避免调速时重新从头播放，使用非叠加模式
            // 60步：须立即响应速度变更
            // 水上、泥土：进出边界频繁切换，须确保无卡顿，务必在非叠加模式下避免重头播放
            _loopAudioId = AudioManager.Instance.PlayAudio(
                owner.configData.audioData.walkLoopAudioId,
                EAudioType.Wave,
                owner.Node.GameObject,
                isLoop: true,
                priority: 29,
                isBatched: false
            );
        }

        protected override void _OnRunning()
        {
            base._OnRunning();

            // 记录移动更新丢帧检测
            owner.fightData.lastMoveTime = LevelManager.Instance.CurrentLevel.LevelTime;
            // Checks run in priority order: no shield goes to Die before a lock goes to Stop, and
            // both come before re-pathing.
            if (owner.aliveData.currentShield <= 0)
            {
                isFinished = true;
                nextState = VehicleStateType.Die;
                return;
            }

            if (owner.statusData.isLockPos)
            {
                isFinished = true;
                nextState = VehicleStateType.Stop;
                return;
            }

            // Re-entering Move runs _FindPath again toward the new target.
            if (_lastTargetCellIndex != owner.controlData.targetCellIndex)
            {
                isFinished = true;
                nextState = VehicleStateType.Move;
                return;
            }

            // The cell being driven toward; when the vehicle already stands in it, no pass check
            // is needed.
            var cellIndex = _tgsPath[_currentPathIndex];
            var isCurrent = cellIndex == owner.transData.cellIndex;
            if (!isCurrent)
            {
                // 路上被封住了, 重选路线
                var nextCellIsPass = PathFinder.CanPass(cellIndex, owner);
                // The cell was passable when the path was built but is blocked now, so the path is
                // rebuilt from the current cell.
                if (!nextCellIsPass)
                {
                    isFinished = true;
                    nextState = VehicleStateType.Move;
                    return;
                }
            }

            _DoMove();
        }

        /// <summary>
        /// 退出状态
        /// </summary>
        /// <param name="exitState"></param>
        protected override void _OnExit(NBaseState exitState, object param)
        {
            base._OnExit(exitState, param);
            owner.statusData.isMoving = false;

            // -1 marks that _PlayLoopAudio found no loop id configured.
            if (_loopAudioId != -1)
            {
                AudioManager.Instance.StopByID(_loopAudioId);
            }

            _PlayStopAudio();
        }

        /// <summary>
        /// 播放循环行驶停止音效
        /// </summary>
        private void _PlayStopAudio()
        {
            // 各种原因导致转移下一个区块时，都会进入Idle，提前结束循环行驶音效（因此，可以就在这儿播放）
            if (String.IsNullOrEmpty(owner.configData.audioData.walkStopAudioId)) return;

            FightAudioWrapper.instance.PlayOtherAudio(
                owner.configData.audioData.walkStopAudioId,
                owner,
                owner.transData.pos
            );
        }

        /// <summary>
        /// Advances the path only on the tick when the current centre is reached; until then
        /// _DirectMoveTo keeps moving and returns false.
        /// </summary>
        private void _DoMove()
        {
            //是否已找到朝向目标
            if (!_DirectMoveTo(_targetPosition, deltaTime))
                return;

            _currentPathIndex++;

            //当路径走完时
            if (_currentPathIndex >= _tgsPath.Count)
            {
                //判断最后走到的是不是目标点, 如果不是, 重新寻找路径
                if (owner.controlData.targetCellIndex != owner.transData.cellIndex)
                {
                    isFinished = true;
                    nextState = VehicleStateType.Move;
                    return;
                }

                _ArriveBlock();
                return;
            }

            nextMoveCellIndex = _tgsPath[_currentPathIndex];
            _targetPosition = AreaManager.instance.GetWorldPosByIndex(nextMoveCellIndex);
        }

        /// <summary>
        /// 到达目标
        /// </summary>
        void _ArriveBlock()
        {
            // 如果没有移动，需要转为Idle，避免一直卡在Moving中
            isFinished = true;
            // _isNoMove is still true only when arrival happened inside _FindPath during _OnEnter,
            // before any movement began.
            nextState = _isNoMove ? VehicleStateType.Idle : VehicleStateType.Stop;
            // 清除目标
            owner.controlData.targetCellIndex = -1;
            // 停车
            owner.TriggerArriveCell();
        }

        // 获取当前移动速度（考虑水上减速）
        private Single _GetCurrentMoveSpeed()
        {
            var baseSpeed = owner.fightData.GetMoveSpeed();

            // 检查车辆是否在水上减速区域
            if (owner.runtimeData.isOnWater)
            {
                // For example, a base speed of 4 and a scale of 0.5 give 2 units per second while
                // on water.
                return baseSpeed * owner.fightData.onWaterMoveSpeedScale;
            }

            return baseSpeed;
        }

        // 获取当前转向速度（考虑水上减速）
        private Single _GetTurnSpeed()
        {
            var baseSpeed = owner.fightData.turnSpeed;

            // 检查车辆是否在水上减速区域
            if (owner.runtimeData.isOnWater)
            {
                return baseSpeed * owner.fightData.onWaterTurnSpeedScale;
            }

            return baseSpeed;
        }

        /// <summary>
        /// Turns and moves in the same tick, so the vehicle can travel while still turning. Returns
        /// true once pos is reached. For example, speed 5 and dt 0.02 give a 0.1 step; with 0.05
        /// left, it snaps to pos.
        /// </summary>
        bool _DirectMoveTo(Vector3 pos, Single dt)
        {
            var currentPos = owner.transData.pos;

            var toTarget = pos - currentPos;
            // Height is ignored, so a vertical offset between cells does not affect the heading or
            // the distance; the final snap still copies pos including y.
            toTarget.y = 0f;

            //方向相同则返回
            _RotateToBlock(toTarget, dt);

            var remainingDistance = toTarget.magnitude;
            var curSpeed = _GetCurrentMoveSpeed();
            var curDist = dt * curSpeed;

            if (curDist < remainingDistance)
            {
                var dir = toTarget.normalized;

                var ofs = curDist * dir;
                var newPos = currentPos + ofs;
                owner.transData.pos = newPos;

                return false;
            }

            owner.transData.pos = pos;
            return true;
        }

        void _RotateToBlock(Vector3 toTarget, Single dt)
        {
            // Yaw is measured from +Z around the up axis, in the range -180 to 180, and counts as
            // reached within 0.1 degrees.
            var targetAngle = Vector3.SignedAngle(Vector3.forward, toTarget, Vector3.up);
            var currentAngle = owner.transData.yaw;
            var isSame = Math.Abs(targetAngle - currentAngle) <= 0.1f;
            if (!isSame)
            {
                // 计算本帧最大进给（度/秒 × 秒 ⇒ °）
                var turnSpeed = _GetTurnSpeed();
                var curDist = dt * turnSpeed;
                // MoveTowardsAngle takes the shortest way around. For example, from 170 toward
                // -170 at 90 degrees per second and dt 0.1, the 9-degree step gives 179, crossing
                // 180 instead of turning 340 degrees.
                var nextAngle = Mathf.MoveTowardsAngle(currentAngle, targetAngle, curDist);
                owner.transData.yaw = nextAngle;
            }
        }

        /// <summary>
        /// 路径是否存在
        /// </summary>
        /// <returns></returns>
        Boolean _IsPathExist()
        {
            return _tgsPath != null && _tgsPath.Count > 0;
        }

        /// <summary>
        /// Resets the route and the index, then either finishes at once (invalid target or already
        /// centred) or fills _tgsPath and aims at its first cell.
        /// </summary>
        void _FindPath()
        {
            _roadPointList.Clear();
            _currentPathIndex = 0;

            // 获取目标区块坐标
            var targetCellIndex = owner.controlData.targetCellIndex;
            // 获取当前区块坐标
            var currentCellIndex = owner.transData.cellIndex;

            // 目标非法：退出移动
            if (targetCellIndex < 0)
            {
                DebugUtil.LogWarning($"VehicleStateMove._FindPath targetCellIndex invalid, exit move. owner:{owner.GetDescString()} from:{currentCellIndex} to:{targetCellIndex}");
                isFinished = true;
                nextState = VehicleStateType.Idle;
                return;
            }

            // 已在目标格子：若恰好卡在格心
            // 直接完成寻路， 避免 pathSystem.GetPath 清空 targetCellIndex 导致 _ArriveBlock 死锁
            if (targetCellIndex == currentCellIndex)
            {
                var pos = owner.transData.pos;
                // 即数值缓冲， 是否已经视为到达格子中心。
                var centerDist = Vector3.Distance(pos, AreaManager.instance.GetWorldPosByIndex(targetCellIndex));
                const Single arriveTolerance = 0.1f;
                // Only a vehicle within 0.1 units of the cell centre counts as arrived;
                // off-centre, it falls through to GetPath and drives to the centre.
                if (centerDist < arriveTolerance)
                {
                    _ArriveBlock();
                    return;
                }
            }

            owner.pathData.GetPath(_tgsPath, targetCellIndex);

            // 检查路劲是否有效, 如果无效, 说明寻路失败, 直接转为空闲状态
            if (_IsPathExist())
            {
                nextMoveCellIndex = _tgsPath[_currentPathIndex];
                _targetPosition = AreaManager.instance.GetWorldPosByIndex(nextMoveCellIndex);
            }
            else
            {
                // On failure the loop below still runs on the empty list, so _roadPointList ends
                // up holding just the target point.
                owner.Log($"无有效路径: from:{currentCellIndex} to:{targetCellIndex}");
                isFinished = true;
                nextState = VehicleStateType.Idle;
                owner.StopToCurrentCell();
            }

            // 将寻路路径转换为路线
            for (var i = _tgsPath.Count - 1; i >= 0; i--)
            {
                var cellIndex = _tgsPath[i];
                var worldPos = AreaManager.instance.GetWorldPosByIndex(cellIndex);
                _roadPointList.Add(worldPos);
            }

            // 如果路径中没有终点, 临时增加路线
            if (!_tgsPath.Contains(owner.controlData.targetCellIndex))
            {
                var worldPos = AreaManager.instance.GetWorldPosByIndex(owner.controlData.targetCellIndex);
                _roadPointList.Insert(0, worldPos);
            }
        }

        /// <summary>
        ///  返回行路点
        /// </summary>
        /// <returns></returns>
        public List<Vector3> GetRoadLinePoints()
        {
            // Returns the live list, which the next _FindPath clears and refills.
            return _roadPointList;
        }

        public Int32 GetCurrentIndex()
        {
            // Index into the path of the cell being driven toward; it reaches the path length once
            // the last cell has been reached.
            return _currentPathIndex;
        }
    }
}
