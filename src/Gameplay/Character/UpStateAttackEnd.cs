/*
 * Times the main weapon's post-attack recovery, writing progress to the weapon data each tick and
 * playing the interval animation. Entry sets isInAttackEnd and resets progress to 0; exit clears
 * that flag and may clear the shooting flag. When progress reaches 1, the next state is
 * Up_Prepare_Attack if the same target can still be attacked, otherwise Up_Wait.
 */
using AlnoLor;
using PhxhSDK;
using PhxhSDK.Data;
using Framework.ResourceData;
using AlnoLor.Data;
using Framework.Delegate;
namespace Gameplay.Character
{
    /// <summary>
    /// Fight(FullBody)-Up-AttackEnd 状态机
    /// 攻击后摇状态，【动画播放的是攻击间隔动画】
    /// 后摇结束后如果目标敌人仍可攻击则进入攻击前摇，否则进入等待状态
    /// </summary>
    public class UpStateAttackEnd : BaseUpState
    {
        public UpStateAttackEnd(UnitCharacter owner)
            : base(owner, StateID.Up_AttackEnd)
        {
        }

        private float _endTime;

        protected override void _OnEnter(NBaseState exitState, object param)
        {
            base._OnEnter(exitState, param);
            _targetEnemy = owner.controlData.targetEnemy;
            _endTime = owner.fightData.mainWeaponData.clampedAttackEndTime;

            // Guards the division in _OnRunning; with 0.01, a passTime of 0.005 gives progress
            // 0.5.
            if (_endTime == 0)
            {
                _endTime = 0.01f;
            }

            owner.fightData.mainWeaponData.isInAttackEnd = true;
            owner.fightData.mainWeaponData.attackEndProgress = 0;
            _UpdateAnim();
        }

        private void _UpdateAnim()
        {
            if (owner.cAnim == null) return;

            if(CanSetUpAnim() == false) return;

            // Either suppression or forced low shooting selects c_interval instead of interval.
            var suppressed = owner.runtimeData.isInSuppressed || owner.fightData.forceLowShoot;
            string targetAnimName = suppressed ? "c_interval" : "interval";
            owner.cAnim.targetFullAnim = targetAnimName;
        }


        protected override void _OnRunning()
        {
            base._OnRunning();

            // Re-evaluated every tick, so a change in suppression during recovery switches the
            // animation.
            _UpdateAnim();

            _CheckStateChange();

            // When movement interrupts the state, progress is not written for this tick.
            if (isFinished)
                return;

            // For example, _endTime 0.5 and passTime 0.25 give 0.5; the final tick can write a
            // value above 1.
            var progress = passTime / _endTime;
            owner.fightData.mainWeaponData.attackEndProgress = progress;

            if (progress >= 1)
            {
                isFinished = true;
                // Default result, replaced below when the target is still attackable.
                nextState = (int)StateID.Up_Wait;

                bool canContinueAttack = _CheckCanContinueAttack();
                if (canContinueAttack)
                {
                    nextState = (int)StateID.Up_Prepare_Attack;
                }
            }
        }


        protected override void _OnExit(NBaseState exitState, object param)
        {
            base._OnExit(exitState, param);

            // Runs before isInAttackEnd is cleared.
            _SetShootingState(exitState);
            owner.fightData.mainWeaponData.isInAttackEnd = false;
        }

        /// <summary>
        /// Narrower than the base version: only moving without move-shoot ends recovery early;
        /// death, attack bans and target changes are not checked here.
        /// </summary>
        protected override void _CheckStateChange()
        {
            // 角色可以在攻击时移动
            bool canMoveShoot = owner.runtimeData.canMoveShoot;
            if (owner.statusData.isMoving == true && canMoveShoot == false)
            {
                isFinished = true;
                nextState = (int)StateID.Up_Wait;
                return;
            }
        }


    }

}
