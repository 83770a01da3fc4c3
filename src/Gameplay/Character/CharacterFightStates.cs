using System.Collections.Generic;
using Framework.EventManager;
using Gameplay.Area;
using Gameplay.Common;
using PhxhSDK;
using UnityEngine;

namespace Gameplay.Character
{
    /// <summary>The full body at rest: hands over to death, stun, retreat or boarding as the unit's flags call for.</summary>
    public class FullStateIdle : BaseCharacterState
    {
        public FullStateIdle(UnitCharacter owner) : base(owner, EFullStateType.Idle) { }

        protected override void _OnRunning()
        {
            int next = owner.aliveData.currentHp <= 0 ? EFullStateType.Dead
                : owner.statusData.isStun ? EFullStateType.Stun
                : owner.statusData.isInSkilling ? EFullStateType.Skill
                : owner.statusData.isInRetreat ? EFullStateType.Retreat
                : owner.commonData.belongVehicle != null && !owner.statusData.isInVehicle ? EFullStateType.UpVehicle
                : 0;
            if (next == 0) return;
            isFinished = true;
            nextState = next;
        }
    }

    /// <summary>Dies on entry, lies a second, then waits to be removed.</summary>
    public class FullStateDead : BaseCharacterState
    {
        public const float LieTime = 1f;
        public FullStateDead(UnitCharacter owner) : base(owner, EFullStateType.Dead) { }

        protected override void _OnEnter(NBaseState exitState, object param)
        {
            owner.cAnim.targetFullAnim = EAnimFullState.S_DEAD;
            if (owner.statusData.isInVehicle) owner.commonData.belongVehicle?.containsUnits.Remove(owner);
            owner.Die();
        }

        protected override void _OnRunning()
        {
            if (passTime < LieTime) return;
            isFinished = true;
            nextState = StateID.FS_Wait_Remove;
        }
    }

    /// <summary>Seated in a vehicle: off the grid until the vehicle is lost (the character gets out) or it dies.</summary>
    public class FullStateInVehicle : BaseCharacterState
    {
        public FullStateInVehicle(UnitCharacter owner) : base(owner, EFullStateType.InVehicle) { }

        protected override void _OnEnter(NBaseState exitState, object param)
        {
            owner.Log("boards " + owner.commonData.belongVehicle?.GetDescString());
            owner.transData.LeaveCell();
            owner.Node.GameObject.SetActive(false);
        }

        protected override void _OnRunning()
        {
            if (owner.aliveData.currentHp <= 0)
            {
                isFinished = true;
                nextState = EFullStateType.Dead;
                return;
            }
            var vehicle = owner.commonData.belongVehicle;
            if (vehicle == null || vehicle.statusData.isDead) owner.DownVehicle();
        }
    }

    /// <summary>Looks for an enemy in range while the unit may shoot.</summary>
    public class UpStateWait : BaseUpState
    {
        public UpStateWait(UnitCharacter owner) : base(owner, StateID.Up_Wait) { }

        protected override void _OnRunning()
        {
            if (!owner.statusData.CheckCanAttackOther() || (owner.statusData.isMoving && !owner.runtimeData.canMoveShoot)) return;
            if (owner.SearchTarget() == null) return;
            isFinished = true;
            nextState = StateID.Up_Prepare_Attack;
        }
    }

    /// <summary>Raises the weapon at the target for the weapon's raise time, then shoots; a target lost or out of range ends it.</summary>
    public class UpStatePrepareAttack : BaseUpState
    {
        public UpStatePrepareAttack(UnitCharacter owner) : base(owner, StateID.Up_Prepare_Attack) { }

        protected override void _OnEnter(NBaseState exitState, object param)
        {
            base._OnEnter(exitState, param);
            if (CanSetUpAnim()) owner.cAnim.targetFullAnim = EAnimFullState.S_RAISE;
        }

        protected override void _OnRunning()
        {
            _CheckStateChange();
            if (isFinished) return;
            if (!owner.CheckTargetInRange(_targetEnemy))
            {
                isFinished = true;
                nextState = StateID.Up_Wait;
                return;
            }
            if (passTime < owner.fightData.mainWeaponData.raiseWeaponTime) return;
            isFinished = true;
            nextState = StateID.Up_Shoot;
        }
    }

    /// <summary>Fires one shot at the target, then the interval follows.</summary>
    public class UpStateShoot : BaseUpState
    {
        public UpStateShoot(UnitCharacter owner) : base(owner, StateID.Up_Shoot) { }

        protected override void _OnEnter(NBaseState exitState, object param)
        {
            base._OnEnter(exitState, param);
            owner.fightData.mainWeaponData.isInShooting = true;
            if (CanSetUpAnim()) owner.cAnim.targetFullAnim = EAnimFullState.S_ATTACK;
            if (_targetEnemy != null) owner.Shoot(_targetEnemy);
            isFinished = true;
            nextState = StateID.Up_AttackEnd;
        }
    }

    /// <summary>The legs at rest: an order to another cell starts a walk.</summary>
    public class DownStateIdle : BaseCharacterState
    {
        public DownStateIdle(UnitCharacter owner) : base(owner, EDownState.Idle) { }

        protected override void _OnRunning()
        {
            int target = owner.controlData.targetCellIndex;
            if (owner.runtimeData.isFullControl || owner.statusData.isDead || target < 0) return;
            if (target == owner.transData.cellIndex)
            {
                owner.StopToCurrentCell();
                return;
            }
            isFinished = true;
            nextState = EDownState.Move;
        }
    }

    /// <summary>
    /// Walks cell by cell along a path to the ordered cell, searching again when the order
    /// changes or the next cell is taken; a path that falls short is searched again from its end,
    /// and a cell that cannot be neared drops the order.
    /// </summary>
    public class DownStateMove : BaseCharacterState
    {
        List<int> _path = new List<int>();
        int _index;
        int _target;

        public DownStateMove(UnitCharacter owner) : base(owner, EDownState.Move) { }

        protected override void _OnEnter(NBaseState exitState, object param)
        {
            _target = owner.controlData.targetCellIndex;
            _path = PathFinder.FindPath(_target, owner);
            _index = 0;
            if (_path.Count == 0)
            {
                owner.Log($"finds no way to cell {_target}");
                owner.StopToCurrentCell();
                isFinished = true;
                nextState = EDownState.Idle;
                return;
            }
            owner.statusData.isMoving = true;
            owner.BeginMove();
        }

        protected override void _OnRunning()
        {
            if (owner.runtimeData.isFullControl || owner.statusData.isDead || owner.controlData.targetCellIndex != _target)
            {
                isFinished = true;
                nextState = owner.controlData.targetCellIndex >= 0 && !owner.runtimeData.isFullControl ? EDownState.Move : EDownState.Idle;
                return;
            }
            int next = _path[_index];
            if (next != owner.transData.cellIndex && !PathFinder.CanPass(next, owner))
            {
                isFinished = true;
                nextState = EDownState.Move;
                return;
            }
            owner.cAnim.targetFullAnim = EAnimFullState.S_MOVE;
            if (!_StepTo(AreaManager.instance.GetWorldPosByIndex(next))) return;
            if (++_index < _path.Count) return;
            isFinished = true;
            if (owner.transData.cellIndex != _target)
            {
                nextState = EDownState.Move;
                return;
            }
            nextState = EDownState.Idle;
            owner.controlData.targetCellIndex = -1;
            owner.TriggerArriveCell();
        }

        protected override void _OnExit(NBaseState exitState, object param) => owner.statusData.isMoving = false;

        /// <summary>Turns toward the point and moves at the unit's speed; true once there.</summary>
        bool _StepTo(Vector3 pos)
        {
            var toTarget = pos - owner.transData.pos;
            toTarget.y = 0;
            if (toTarget.sqrMagnitude > 0)
                owner.transData.yaw = Mathf.MoveTowardsAngle(owner.transData.yaw, Vector3.SignedAngle(Vector3.forward, toTarget, Vector3.up), owner.fightData.turnSpeed * deltaTime);
            float step = owner.fightData.GetMoveSpeed() * deltaTime;
            owner.transData.pos = step < toTarget.magnitude ? owner.transData.pos + toTarget.normalized * step : pos;
            return step >= toTarget.magnitude;
        }
    }
}
