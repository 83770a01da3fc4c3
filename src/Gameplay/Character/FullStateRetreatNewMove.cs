/*
 * Moves a retreating character to a target cell set by control input, then hands over to
 * `RetreatStay` on arrival. On entry it marks the retreat as interrupted, caches
 * `controlData.targetCellIndex` and paths there. Each tick it re-paths when that target changes or
 * the next cell is blocked, and walks cell by cell like the plain retreat state. Unlike the plain
 * retreat state it has no time limit and no special-retreat handling, and it leaves for
 * `UpVehicle` once the unit belongs to a vehicle.
 */
using System.Collections.Generic;
using cfg.BuffCfg;
using Framework.EventManager;
using Gameplay.Area;
using Gameplay.Buff;
using Gameplay.General;
using PathFindHelper;
using LTGame;
using PhxhSDK;
using UnityEngine;

namespace Gameplay.Character {
    public class FullStateRetreatNewMove : BaseCharacterState, IMoveState {
        public FullStateRetreatNewMove(UnitCharacter owner) : base(owner, EFullStateType.RetreatMove) { }

        private List<int> _tgsPath;
        /// <summary>
        /// Index of the cell being walked to; `int.MaxValue` marks the path as done.
        /// </summary>
        private int _currentIndex;
        private Vector3 _targetPos;
        private readonly List<Vector3> _roadPointList = new();
        /// <summary>
        /// Target cell the current path was built for, compared each tick with
        /// `controlData.targetCellIndex` to detect a new order.
        /// </summary>
        private int _cacheTargetCellIndex = -1;
        

        protected override void _OnEnter(NBaseState exitState, object param)
        {
            base._OnEnter(exitState, param);

            owner.runtimeData.isInterruptRetreat = true;

            owner.cAnim.targetFullAnim = "crouchwalk";
            _cacheTargetCellIndex = owner.controlData.targetCellIndex;
            _FindPath();

            owner.statusData.isMoving = true;

            owner.BeginMove();

            StatusBuffRetreat statusBuffRetreat = owner.buffManager.GetBuffByType(EBuffType.Retreat) as StatusBuffRetreat;
            if (statusBuffRetreat != null)
            {
                // Marks the Retreat buff so that `FullStateRetreat` sends the unit straight to
                // `RetreatStay` if it enters that state later.
                statusBuffRetreat.needNoMove = true;
            }
        }

        protected override void _OnRunning()
        {
            base._OnRunning();
            
            if (owner.aliveData.currentHp <= 0)
            {
                isFinished = true;
                nextState = EFullStateType.Dead;
                return;
            }
            
            // Only `isInRetreat` is checked here; a special retreat gets no exception in this
            // state.
            bool isRetreat = owner.statusData.isInRetreat;
            if (isRetreat == false)
            {
                isFinished = true;
                nextState = EFullStateType.Idle;
                return;
            }
            
            // Having a vehicle takes priority over walking and arrival, so boarding starts even
            // mid-path.
            if (owner.commonData.belongVehicle != null)
            {
                isFinished = true;
                nextState = EFullStateType.UpVehicle;
                return;
            }
            
            // A null path, or an index at or past the end (including the sentinel), is arrival.
            if (_tgsPath == null || _currentIndex >= _tgsPath.Count)
            {
                isFinished = true;
                nextState = EFullStateType.RetreatStay;
                owner.TriggerArriveCell();
                return;
            }
            
            // A new target, unless it is -1, replaces the cache and rebuilds the path, with no
            // move this tick. -1 leaves the current path in place.
            if (_cacheTargetCellIndex != owner.controlData.targetCellIndex 
                && owner.controlData.targetCellIndex != -1 )
            {
                _cacheTargetCellIndex = owner.controlData.targetCellIndex;
                _FindPath();
                return;
            }

            if (_currentIndex < _tgsPath.Count)
            {
                // The next cell is checked only when the unit is not on it. If it is blocked, the
                // path to the same cached target is rebuilt.
                int cellIndex = _tgsPath[_currentIndex];
                bool isPass1 = cellIndex == owner.transData.cellIndex;
                if (isPass1 == false)
                {
                    bool isPass2 = PathFinder.CanPass(cellIndex, owner);
                    if (isPass2 == false)
                    {
                        _FindPath();
                        return;
                    }
                }
            }
            
            _DoMove();
        }

        protected override void _OnExit(NBaseState exitState, object param)
        {
            base._OnExit(exitState, param);
            // Cleanup runs only when the retreat status is gone. Going to `RetreatStay` or
            // `UpVehicle` while still retreating leaves the unit as it is.
            if (owner.statusData.isInRetreat == false )
            {
                DebugUtil.Log(owner.GetDescString() + " 退出逃跑状态");
                owner.StopToCurrentCell();
                Singlenton<EventManager<EventName>>.Instance.Send(EventName.UnitDisInRetreat_MultiType, owner);
            }
            owner.statusData.isMoving = false;
        }

        #region MOVE
        
        private void _DoMove()
        {
            // Past the end of the path the unit only turns.
            if (_currentIndex > _tgsPath.Count)
            {
                _DoRotate(_targetPos, deltaTime);
                return;
            }

            if (_DirectMoveTo(_targetPos, deltaTime) == false)
            {
                return;
            }

            ++_currentIndex;
            
            // The last cell sets the sentinel; otherwise the target moves to the next cell's world
            // position.
            if (_currentIndex == _tgsPath.Count)
            {
                _currentIndex = int.MaxValue;
            }
            else 
            {
                int cellIndex = _tgsPath[_currentIndex];
                _targetPos = AreaManager.instance.GetWorldPosByIndex(cellIndex);
            }
        }
        
        private bool _DirectMoveTo(Vector3 pos, float dt)
        {
            Vector3 oldPos = owner.transData.pos;
            // Horizontal step of dt * retreat speed. The final step snaps exactly to `pos` and
            // returns true; shorter steps return false.
            Vector3 toTarget = pos - oldPos;
            toTarget.y = 0;
            
            _DoRotate(toTarget, dt);
            
            float dis = toTarget.magnitude;
            float retreatMoveSpeed = owner.fightData.GetRetreatMoveSpeed();
            float moveDis = dt * retreatMoveSpeed;
            if (moveDis < dis)
            {
                Vector3 dir = toTarget.normalized;
                Vector3 delta = moveDis * dir;
                Vector3 newPos = oldPos + delta;
                owner.transData.pos = newPos;
                return false;
            }

            owner.transData.pos = pos;
            return true;
        }

        #region 相关逻辑

        private void _DoRotate(Vector3 toTarget, float dt)
        {
            _RotateToBlock(toTarget, dt);
        }
        
        private void _RotateToBlock(Vector3 toTarget, float dt)
        {
            // Turns by at most dt * turnSpeed toward the signed yaw, with 0.1 degree tolerance,
            // and sets the crouch walk animation again.
            float targetAngle = Vector3.SignedAngle(Vector3.forward, toTarget, Vector3.up);
            float curAngle = owner.transData.yaw;
            if (Mathf.Abs(targetAngle - curAngle) > 0.1f)
            {
                float turnSpeed = owner.fightData.turnSpeed;
                float rotateDis = dt * turnSpeed;
                float newAngle = Mathf.MoveTowardsAngle(curAngle, targetAngle, rotateDis);
                owner.transData.yaw = newAngle;
            }

            if (owner.cAnim != null)
            {
                owner.cAnim.targetFullAnim = "crouchwalk";
            }

            
        }
        
        #endregion
        
        #endregion
        
        #region PATH

        /// <summary>
        /// Paths to `_cacheTargetCellIndex` without writing `controlData.targetCellIndex`. If this
        /// wrote that field, it would hide new orders from the change check.
        /// </summary>
        private void _FindPath()
        {
            _roadPointList.Clear();
            _currentIndex = 0;
            _tgsPath = PathFinder.FindPath(_cacheTargetCellIndex, owner);
            // An empty path sets the done sentinel, so the next tick goes to `RetreatStay`.
            if (_tgsPath.Count <= 0) // 有可能寻路无路可通
            {
                _currentIndex = int.MaxValue;
                _targetPos = AreaManager.instance.GetWorldPosByIndex(_cacheTargetCellIndex);
            }
            else
            {
                int targetCellIndex = _tgsPath[_currentIndex];
                _targetPos = AreaManager.instance.GetWorldPosByIndex(targetCellIndex);

                // Route points are stored from the destination back toward the first step. The
                // requested cell is added at the front when the path stops short of it.
                for (int i = _tgsPath.Count - 1; i >= 0; i--)
                {
                    int pathIndex = _tgsPath[i];
                    Vector3 pos = AreaManager.instance.GetWorldPosByIndex(pathIndex);
                    _roadPointList.Add(pos);
                }
                if (_tgsPath.Contains(_cacheTargetCellIndex) == false)
                {
                    Vector3 targetPos = AreaManager.instance.GetWorldPosByIndex(_cacheTargetCellIndex);
                    _roadPointList.Insert(0, targetPos);
                }
            }
        }
        
        /// <summary>
        /// Live list, cleared and refilled on each re-path.
        /// </summary>
        public List<Vector3> GetRoadLinePoints()
        {
            return _roadPointList;
        }
        
        public int GetCurrentIndex()
        {
            return _currentIndex;
        }
        
        #endregion
    }
}
