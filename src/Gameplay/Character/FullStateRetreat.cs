/*
 * Drives a character through a retreat. On entry it checks for a Retreat buff, records where the
 * retreat started and where it should end, sends a retreat event chosen by cause, finds a path and
 * starts moving. Each tick it walks the path one grid cell at a time and turns toward each cell.
 * It leaves the state on death, when the retreat ends, on arrival, or when another target cell is
 * set. A one-shot time limit redirects the path to the cell the unit stands on. `_FindPath` writes
 * `controlData.targetCellIndex`, which the redirect check in `_OnRunning` compares against.
 */
using System;
using System.Collections.Generic;
using cfg.BuffCfg;
using cfg.LevelCfg;
using Framework.EventManager;
using Gameplay.Area;
using Gameplay.Buff;
using Gameplay.Common;
using Gameplay.General;
using Gameplay.Level;
using Gameplay.Unit;
using PathFindHelper;
using LTGame;
using PhxhSDK;
using UnityEngine;

namespace Gameplay.Character
{
    public class FullStateRetreat : BaseCharacterState, IMoveState
    {
        public FullStateRetreat(UnitCharacter owner) : base(owner, EFullStateType.Retreat) { }

        private List<int> _tgsPath;
        /// <summary>
        /// Index in `_tgsPath` of the cell being walked to. `int.MaxValue` marks the path as done;
        /// it is set on reaching the last cell or when no path is found, and `_OnRunning` treats it
        /// as arrival.
        /// </summary>
        private int _currentIndex;
        private Vector3 _targetPos;
        /// <summary>
        /// World positions of the route for drawing, rebuilt by every `_FindPath` call and handed
        /// out live by `GetRoadLinePoints`.
        /// </summary>
        private readonly List<Vector3> _roadPointList = new();
        private float _maxRetreatTime;
        /// <summary>
        /// One-shot flag: cleared the first tick the time limit is passed, so the timeout re-path
        /// happens only once per entry.
        /// </summary>
        private bool _needCheckRetreatTime;
        /// <summary>
        /// Retreat destination copied on entry. A blocked next cell re-paths back to it, and the
        /// redirect check compares the control target against it.
        /// </summary>
        private int _recordRetreatCellIndex;

        /// <summary>
        /// Reads `isSpecialRetreat`, so it must be called after `_OnEnter` has set that flag, as it
        /// is there.
        /// </summary>
        private float _GetMaxRetreatTime()
        {
            if (owner.statusData.isSpecialRetreat)
            {
                return GLConfig.Inst.Fight.FightMaxRetreatTimeKeepEscape;
            }
            else
            {
                return GLConfig.Inst.Fight.FightMaxRetreatTime;
            }
        }

        protected override void _OnEnter(NBaseState exitState, object param)
        {
            base._OnEnter(exitState, param);

            // Special retreat holds only for units not in the Self troop, in levels whose config
            // sets `KeepEscape`. It keeps the state running after `isInRetreat` clears, turns off
            // the redirect to `RetreatMove`, and changes how `RetreatStay` behaves.
            owner.statusData.isSpecialRetreat =
                Singlenton<LevelManager>.Instance.CurrLevelInfo.Cfg.KeepEscape && (owner.commonData.troopId != ETroopsId.Self);

            StatusBuffRetreat statusBuffRetreat = owner.buffManager.GetBuffByType(EBuffType.Retreat) as StatusBuffRetreat;
            // With no Retreat buff the state ends to `Idle` before the retreat count or any cell
            // index is recorded.
            if (statusBuffRetreat == null)
            {
                isFinished = true;
                nextState = EFullStateType.Idle;
                return;
            }

            owner.statisticData.retreatCount++;

            _maxRetreatTime = _GetMaxRetreatTime();

            if (DebugUtil.LogEnable)
            {
                DebugUtil.Log($"{owner.GetDescString()} 进入逃跑状态, 最大逃跑时间 {_maxRetreatTime}s");
            }

            _needCheckRetreatTime = true;
            // These are recorded before the `needNoMove` branch, so they are set even when the
            // unit goes straight to `RetreatStay`.
            _recordRetreatCellIndex = owner.transData.retreatCellIndex;
            owner.runtimeData.beginRetreatCellIndex = owner.transData.cellIndex;
            owner.runtimeData.isInterruptRetreat = false;
            
            // `RetreatMove`, `RetreatStay` and `UpVehicle` all set `needNoMove` on the buff. A
            // unit entering this state after any of them skips the events, the path and
            // `BeginMove`, and stays put.
            if (statusBuffRetreat.needNoMove)
            {
                isFinished = true;
                nextState = EFullStateType.RetreatStay;
                return;
            }

            
            // Event choice: a buff created by a skill sends `BySkill` with the owner, and Self
            // troop units send `ByNormal`. Enemy units send `ByEnemy` with the character that last
            // damaged them, not the owner. Other troops, or a last damage sender that is not a
            // `UnitCharacter`, send nothing here.
            GameUnit creator = statusBuffRetreat.creator;
            if (creator != null && creator.gameunitType == EGameUnitType.skill)
            {
                Singlenton<EventManager<EventName>>.Instance.Send(EventName.Unit_Retreat_BySkill, owner);
            }
            else
            {
                if (owner.commonData.troopId == ETroopsId.Self)
                {
                    Singlenton<EventManager<EventName>>.Instance.Send(EventName.Unit_Retreat_ByNormal, owner);
                }
                else if (owner.commonData.troopId == ETroopsId.Enemy)
                {
                    if(owner.unitLevelData.LastDamageSender != null)
                    {
                        if (owner.unitLevelData.LastDamageSender is UnitCharacter damageCharacter)
                        {
                            Singlenton<EventManager<EventName>>.Instance.Send(EventName.Unit_Retreat_ByEnemy, damageCharacter);
                        }
                    }
                }
            }

            if (owner.cAnim != null)
            {
                owner.cAnim.targetFullAnim = _GetMoveAnimName();
            }

            // Also sets `controlData.targetCellIndex` to the retreat cell, so the redirect check
            // does not fire on this path.
            _FindPath(_recordRetreatCellIndex);

            owner.buffManager.TriggerOnRetreat();

            owner.statusData.isMoving = true;

            owner.BeginMove();
			
			Singlenton<EventManager<EventName>>.Instance.Send(EventName.Unit_Retreat, owner);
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

            // An ordinary retreat ends to `Idle` as soon as `isInRetreat` clears. A special
            // retreat carries on regardless.
            bool isRetreat = owner.statusData.isInRetreat || owner.statusData.isSpecialRetreat;
            if (isRetreat == false)
            {
                isFinished = true;
                nextState = EFullStateType.Idle;
                return;
            }

            // Once `passTime` exceeds the limit, the route is rebuilt toward the cell the unit
            // stands on. Because `_FindPath` also writes that cell into
            // `controlData.targetCellIndex`, the redirect check below does not fire at that
            // moment.
            if (_needCheckRetreatTime == true)
            {
                if (passTime > _maxRetreatTime)
                {
                    _needCheckRetreatTime = false;
                    _FindPath(owner.transData.cellIndex);
                    return;
                }
            }
            
            // A null path, or an index at or past the end (including the `int.MaxValue` sentinel),
            // counts as arrival: hand over to `RetreatStay` and report the cell reached.
            if (_tgsPath == null || _currentIndex >= _tgsPath.Count)
            {
                isFinished = true;
                nextState = EFullStateType.RetreatStay;
                owner.TriggerArriveCell();
                return;
            }
            
            // A target cell set outside this state means the unit was redirected, unless it is the
            // recorded retreat cell, -1 or the current cell. Only a non-special retreat hands over
            // to `RetreatMove`.
            if (owner.controlData.targetCellIndex != _recordRetreatCellIndex
                && owner.controlData.targetCellIndex != -1
                && owner.controlData.targetCellIndex != owner.transData.cellIndex
                && owner.statusData.isSpecialRetreat == false)
            {
                isFinished = true;
                nextState = EFullStateType.RetreatMove;
                return;
            }
            
            if (_currentIndex < _tgsPath.Count)
            {
                // The next cell is checked for passability only when the unit is not already on
                // it. If it is blocked, a new path to the recorded retreat cell is built and no
                // move is made this tick.
                int cellIndex = _tgsPath[_currentIndex];
                bool isPass1 = cellIndex == owner.transData.cellIndex;
                if (isPass1 == false)
                {
                    bool isPass2 = PathFinder.CanPass(cellIndex, owner);
                    if (isPass2 == false)
                    {
                        _FindPath(_recordRetreatCellIndex);
                        return;
                    }
                }
            }
            
            _DoMove();
        }

        protected override void _OnExit(NBaseState exitState, object param)
        {
            base._OnExit(exitState, param);

            // Cleanup runs only when the retreat status is gone. Leaving for `RetreatStay` or
            // `RetreatMove` while still retreating keeps the unit where it is, while `isMoving` is
            // cleared on every exit.
            if (owner.statusData.isInRetreat == false)
            {
                if (DebugUtil.LogEnable)
                {
                    DebugUtil.Log(owner.GetDescString() + " 退出逃跑状态");
                }
                owner.StopToCurrentCell();

                Singlenton<EventManager<EventName>>.Instance.Send(EventName.UnitDisInRetreat_MultiType, owner);
            }

            owner.statusData.isMoving = false;
        }

        #region MOVE

        private string _GetMoveAnimName()
        {
            return "retreat";
        }

        private void _DoMove()
        {
            // Past the end of the path the unit only turns, without changing position.
            if (_currentIndex > _tgsPath.Count)
            {
                _DoRotate(_targetPos, deltaTime);
                return;
            }

            // Returns until `_targetPos` is reached; only the tick that reaches it advances the
            // index.
            if (_DirectMoveTo(_targetPos, deltaTime) == false)
            {
                return;
            }

            ++_currentIndex;
            
            // Reaching the last cell sets the sentinel instead of reading past the list. Otherwise
            // the next cell's world position becomes the new target.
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
            // Movement is on the horizontal plane only. Example: speed 4 and dt 0.05 give a step
            // of 0.2. At distance 0.5 the unit moves 0.2 along the direction and returns false; at
            // distance 0.15 it snaps onto the target and returns true.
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

            // The last step sets the position exactly to `pos`, including its height, so the unit
            // never overshoots a cell.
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
            // Target yaw is the signed angle from world forward around the up axis, in -180..180.
            // `MoveTowardsAngle` turns by at most dt * turnSpeed and takes the short way across
            // ±180. Example: yaw 170 toward target -170 with a step of 5 gives 175, not 165.
            float targetAngle = Vector3.SignedAngle(Vector3.forward, toTarget, Vector3.up);
            float curAngle = owner.transData.yaw;
            if (Math.Abs(targetAngle - curAngle) > 0.1f)
            {
                float turnSpeed = owner.fightData.turnSpeed;
                float rotateDis = dt * turnSpeed;
                float newAngle = Mathf.MoveTowardsAngle(curAngle, targetAngle, rotateDis);
                owner.transData.yaw = newAngle;
            }

            if (owner.cAnim != null)
            {
                // The retreat animation is set again every time the unit turns or moves.
                owner.cAnim.targetFullAnim = "retreat";
            }
        }

        #endregion

        #endregion

        #region PATH

        /// <summary>
        /// Builds a path to `cellIndex`, restarts walking from its first cell and rebuilds the
        /// route points for display.
        /// </summary>
        private void _FindPath( int cellIndex)
        {
            _roadPointList.Clear();
            owner.controlData.targetCellIndex = cellIndex;
            _currentIndex = 0;
            _tgsPath = PathFinder.FindPath(cellIndex, owner);
            // An empty path sets the done sentinel, so the next tick treats the unit as arrived.
            if (_tgsPath.Count <= 0) // 有可能寻路无路可通
            {
                _currentIndex = int.MaxValue;
                _targetPos = AreaManager.instance.GetWorldPosByIndex(cellIndex);
            }
            else
            {
                int targetCellIndex = _tgsPath[_currentIndex];
                _targetPos = AreaManager.instance.GetWorldPosByIndex(targetCellIndex);

                // Route points are added from the last path cell back to the first, so
                // `_roadPointList` runs from the destination toward the unit.
                for (int i = _tgsPath.Count - 1; i >= 0; i--)
                {
                    int pathIndex = _tgsPath[i];
                    Vector3 pos = AreaManager.instance.GetWorldPosByIndex(pathIndex);
                    _roadPointList.Add(pos);
                }
                // If the path stops short of the requested cell, that cell is put at the front of
                // the route so the line still ends at the destination.
                if (_tgsPath.Contains(owner.controlData.targetCellIndex) == false)
                {
                    Vector3 targetPos = AreaManager.instance.GetWorldPosByIndex(owner.controlData.targetCellIndex);
                    _roadPointList.Insert(0, targetPos);
                }
            }
        }
        
        /// <summary>
        /// Returns the same list instance each time; it is cleared and refilled on every re-path.
        /// </summary>
        public List<Vector3> GetRoadLinePoints()
        {
            return _roadPointList;
        }
        
        /// <summary>
        /// May return `int.MaxValue` once the path is finished or empty.
        /// </summary>
        public int GetCurrentIndex()
        {
            return _currentIndex;
        }
        
        #endregion
    }
}
