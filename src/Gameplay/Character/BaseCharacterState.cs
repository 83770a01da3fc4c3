namespace Gameplay.Character
{
    /// <summary>Full-body state ids of a character's fullFSM (the values of EFullState).</summary>
    public static class EFullStateType
    {
        /// <summary>The full body leaves the unit to its upper (shooting) and lower (walking) halves.</summary>
        public const int Idle = EFullState.Empty;
        public const int Dead = EFullState.Dead;
        public const int Skill = EFullState.Skill;
        public const int Retreat = EFullState.Retreat;
        public const int InVehicle = EFullState.OnVehicle;
        public const int UpVehicle = EFullState.UpVehicle;
        public const int Stun = EFullState.Stun;
        public const int RetreatStay = EFullState.RetreatStay;
        public const int RetreatMove = EFullState.RetreatNewMove;
        public const int SearchBeforeWin = 20;
    }

    /// <summary>Ids of the upper-body states (the values of EUpState) and the wait-remove full state.</summary>
    public static class StateID
    {
        public const int Up_INIT = EUpState.None;
        public const int Up_Empty = EUpState.Empty;
        public const int Up_Wait = EUpState.Idle;
        public const int Up_Prepare_Attack = EUpState.RaiseWeapon;
        public const int Up_Shoot = EUpState.NormalShoot;
        public const int Up_AttackEnd = EUpState.AttackEnd;
        public const int FS_Wait_Remove = EFullState.WaitRemove;
    }

    /// <summary>The boarding ids of the full-body machine.</summary>
    public static class FsmState
    {
        public const int FSM_STATE_3D_UP_VEHICLE = EFullStateType.UpVehicle;
        public const int FSM_STATE_3D_ON_VEHICLE = EFullStateType.InVehicle;
    }

    public abstract class BaseCharacterState : NBaseState
    {
        protected readonly UnitCharacter owner;
        protected BaseCharacterState(UnitCharacter owner, int id) : base(id) { this.owner = owner; }
    }
}
