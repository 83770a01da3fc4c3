/*
 * Makes a skill's owner mount a vehicle and then fire a bullet. Each logic update advances three
 * states: wait until the skill ends and the vehicle accepts the owner, wait for the owner's state
 * machine to enter the mounting state, then wait for mounting to finish. Reaching the on-vehicle
 * state emits emitBulletId with the vehicle as target, while any other outcome simply ends the
 * logic.
 */
using Gameplay.Character;
using Gameplay.Skill;
using Gameplay.Vehicle.Impl;
using UnityEngine;

namespace Gameplay.Fight.ExtLogic.Impl
{
    public class ExtLogicSkillUpVehicle:BaseExtLogic
    {
        private UnitCharacter _skillOwner;
        private NormalVehicle _needUpVehicle;
        private enum InnerState
        {
            WaitSkillEnd = 0,
            WaitUpVehicle = 1,
            WaitOnVehicle = 2,
        }

        /// <summary>
        /// The constructor does not set this; it is read only once the owner is riding.
        /// </summary>
        public int emitBulletId;
        private InnerState _innerState;
        private float _maxExistTime;
        private float _passTime;
        private SkillHandle _skillHandle;
        public ExtLogicSkillUpVehicle( SkillHandle skillHandle,NormalVehicle needUpVehicle )
        {
            _skillHandle = skillHandle;
            _skillOwner = skillHandle.owner as UnitCharacter;
            _needUpVehicle = needUpVehicle;
            _maxExistTime = 10;
            _passTime = 0;
            _innerState = InnerState.WaitSkillEnd;
        }

        protected override void _OnLogicUpdate( float dt )
        {
            base._OnLogicUpdate( dt );
            _passTime += dt;
            // The elapsed time runs across all states, so the ten-second limit bounds the whole
            // sequence, not any single step.
            if( _passTime > _maxExistTime )
            {
                needRemove = true;
                return;
            }
            switch( _innerState )
            {
                case InnerState.WaitSkillEnd:
                    _WaitSkillEnd();
                    break;
                case InnerState.WaitUpVehicle:
                    _WaitUpVehicle();
                    break;
                case InnerState.WaitOnVehicle:
                    _WaitOnVehicle();
                    break;
            }
            
        }

        private void _WaitOnVehicle()
        {
            if (_skillOwner.fullFSM.currentState.id == FsmState.FSM_STATE_3D_UP_VEHICLE)
            {
                return;
            }
            // Mounting ended in some state other than riding, so the logic ends without firing.
            if (_skillOwner.fullFSM.currentState.id != FsmState.FSM_STATE_3D_ON_VEHICLE)
            {
                needRemove = true;
                return;
            }

            // Marking removal before emitting means the bullet goes out at most once for this
            // logic.
            needRemove = true;
            _skillOwner.EmitSkillBullet(emitBulletId, _needUpVehicle, _skillHandle);
        }

        private void _WaitUpVehicle()
        {
            if (_skillOwner.fullFSM.currentState.id == FsmState.FSM_STATE_3D_UP_VEHICLE)
            {
                _innerState = InnerState.WaitOnVehicle;
            }
        }

        private void _WaitSkillEnd()
        {
            if (!_needUpVehicle.CheckCanUp(_skillOwner))
            {
                return;
            }
            if (_skillOwner.statusData.isInSkilling)
            {
                return;
            }
            _skillOwner.UpVehicle(_needUpVehicle);
            _innerState = InnerState.WaitUpVehicle;
        }
    }
}
