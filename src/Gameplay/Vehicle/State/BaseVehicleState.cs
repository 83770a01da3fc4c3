/*
 * Vehicle states for the state machine: while running, each reads its owning vehicle's data and,
 * when it is done, marks itself finished and names the next state. Idle can lead to Die, Skill or
 * Move. Die calls the vehicle's Die on entry and leads to WaitRemove after BurnTime.
 */
using Gameplay.Vehicle.Impl;

namespace Gameplay.Vehicle.State
{
    /// <summary>Vehicle state ids (the values of EVehicleState).</summary>
    public static class VehicleStateType
    {
        public const int Idle = EVehicleState.Idle;
        public const int Move = EVehicleState.Move;
        public const int Stop = EVehicleState.Stop;
        /// <summary>
        /// Die takes the Destroy value of EVehicleState, so both the die state's id and the
        /// transitions into it use that value.
        /// </summary>
        public const int Die = EVehicleState.Destroy;
    }

    public abstract class BaseVehicleState : NBaseState
    {
        protected readonly NormalVehicle owner;
        protected BaseVehicleState(NormalVehicle owner, int id) : base(id) { this.owner = owner; }
    }

    /// <summary>At rest: a skill in use or an order to another cell takes over; no shield left means death.</summary>
    public class VehicleStateIdle : BaseVehicleState
    {
        public VehicleStateIdle(NormalVehicle owner) : base(owner, VehicleStateType.Idle) { }

        protected override void _OnEnter(NBaseState exitState, object param) => owner.vAnim.targetAnim = "idle";

        /// <summary>
        /// The checks run in order: no shield beats a skill in use, and a skill beats a move order,
        /// so a vehicle at 0 shield goes to Die even while skilling.
        /// </summary>
        protected override void _OnRunning()
        {
            if (owner.aliveData.currentShield <= 0)
            {
                isFinished = true;
                nextState = VehicleStateType.Die;
                return;
            }
            if (owner.statusData.isInSkilling)
            {
                isFinished = true;
                nextState = EVehicleState.Skill;
                return;
            }
            // Only a cell index of 0 or more counts as an order. While the position is locked, the
            // vehicle stays idle even with an order.
            if (owner.controlData.targetCellIndex < 0 || owner.statusData.isLockPos) return;
            isFinished = true;
            nextState = VehicleStateType.Move;
        }
    }

    /// <summary>Dies on entry, burns a second, then waits to be removed.</summary>
    public class VehicleStateDie : BaseVehicleState
    {
        public const float BurnTime = 1f;
        public VehicleStateDie(NormalVehicle owner) : base(owner, VehicleStateType.Die) { }

        protected override void _OnEnter(NBaseState exitState, object param)
        {
            owner.vAnim.targetAnim = "dead";
            owner.Die();
        }

        protected override void _OnRunning()
        {
            // With BurnTime at 1, a passTime of 0.6 keeps the state running; from 1.0 on it moves
            // to WaitRemove.
            if (passTime < BurnTime) return;
            isFinished = true;
            nextState = EVehicleState.WaitRemove;
        }
    }
}
