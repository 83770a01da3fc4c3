/*
 * Shared base for the upper-body fight states: on entry it stores the owner's current target
 * enemy, then offers checks that subclasses run each tick to decide when to finish and which
 * upper-body state comes next. Each failed check sets isFinished and nextState and returns at the
 * first failure, with nextState mostly Up_Wait. While full-body control is active, the pre-check
 * sends the state to Up_Empty and CanSetUpAnim returns false so subclasses leave animations alone.
 * _SetShootingState clears the main weapon's shooting flag only for certain exit states.
 */
using AlnoLor;
using PhxhSDK;
using PhxhSDK.Data;
using Framework.ResourceData;
using AlnoLor.Data;
using Framework.Delegate;
using Gameplay.Unit;
using UnityEngine.Assertions;


namespace Gameplay.Character
{
    /// <summary>
    /// Fight(FullBody)-Up 状态机下面的所有子状态
    /// 子状态机主要是运行的动画有区别： 
    ///   攻击、攻击前摇、攻击后摇、普通待机、攻击待机
    ///   
    /// 本状态收到 Fight-Init 初始化
    /// 状态可以退到（从收到攻击命令，找到攻击目标开始）：
    ///   look for Target --> Up_Prepare-attack --> 
    ///   Up_Shoot --> Up_AttackEnd --> Up_Wait -->
    ///   Up_Prepare-attack(新的目标找到)...
    ///   
    /// </summary>
    public class BaseUpState : BaseCharacterState
    {
        /// <summary>
        /// Cached on entry and compared against controlData.targetEnemy on later checks, so a
        /// retarget counts as a reason to stop attacking.
        /// </summary>
        protected GameUnit _targetEnemy;

        public BaseUpState(UnitCharacter owner, int id)
            : base(owner, id)
        {

        }


        /// <summary>
        /// 进入状态之前的状态检测（比如死亡检测）
        /// </summary>
        protected override void _OnPreCheck()
        {
            base._OnPreCheck();
            // Under full-body control the state finishes at once and hands over to Up_Empty, after
            // the base pre-check has run.
            if (owner.runtimeData.isFullControl)
            {
                isFinished = true;
                nextState = (int)StateID.Up_Empty;
            }
        }

        protected bool CanSetUpAnim()
        {
            // Returns false while full-body control is active; subclasses skip setting upper-body
            // animations in that case.
            return !owner.runtimeData.isFullControl;
        }

        protected override void _OnEnter(NBaseState exitState, object param)
        {
            base._OnEnter(exitState, param);
            _targetEnemy = owner.controlData.targetEnemy;
        }

        protected void _SetShootingState(NBaseState exitState)
        {
            // A null exit state is handled like Up_Empty, Up_Wait or Up_INIT; for any other id
            // isInShooting keeps its value.
            if (exitState == null)
            {
                owner.fightData.mainWeaponData.isInShooting = false;
            }
            else if (exitState.id == (int)StateID.Up_Empty
                || exitState.id == (int)StateID.Up_Wait
                || exitState.id == (int)StateID.Up_INIT)
            {
                owner.fightData.mainWeaponData.isInShooting = false;
            }
        }

        /// <summary>
        /// 检测是否能继续攻击敌人
        /// </summary>
        /// <returns></returns>
        protected bool _CheckCanContinueAttack()
        {
            // The identity test comes first; if both the cached and the current target are null it
            // passes, and the null check below catches that case.
            bool checkTarget = owner.controlData.targetEnemy == _targetEnemy;
            if (!checkTarget)
            {
                return false;
            }

            if (_targetEnemy == null)
            {
                return false;
            }

            var statusData = _targetEnemy.statusData;
            // Passes the main weapon data and a literal 0, the same call made in
            // _CheckStateChange.
            bool canBeTarget = statusData.CheckCanBeTarget(owner.fightData.mainWeaponData, 0);
            if (!canBeTarget)
            {
                return false;
            }
            return true;
        }

        protected virtual void _CheckStateChange()
        {
            // Death is checked first, so a dead owner goes to Up_Wait whatever the other
            // conditions are.
            if (owner.statusData.isDead)
            {
                isFinished = true;
                nextState = (int)StateID.Up_Wait;
                return;
            }

            // 角色可以在攻击时移动
            bool canMoveShoot = owner.runtimeData.canMoveShoot;
            // Moving only interrupts the state when the runtime data does not allow shooting while
            // moving.
            if (owner.statusData.isMoving == true && canMoveShoot == false)
            {
                isFinished = true;
                nextState = (int)StateID.Up_Wait;
                return;
            }

            // 被禁止攻击其他单位
            var statusData = owner.statusData;
            var canAttack = statusData.CheckCanAttackOther();
            if (canAttack == false)
            {
                isFinished = true;
                nextState = (int)StateID.Up_Wait;
                return;
            }

            // 检测目标敌人变化
            bool enemyNotChange = owner.controlData.targetEnemy == _targetEnemy;
            if (enemyNotChange == false)
            {
                isFinished = true;
                nextState = (int)StateID.Up_Wait;
                return;
            }

            // Reached when both targets are null, since the equality test above then passes.
            if (_targetEnemy == null)
            {
                isFinished = true;
                nextState = (int)StateID.Up_Wait;
                return;
            }

            // If every check passes, isFinished and nextState are left unchanged and the state
            // keeps running.
            bool canBeTarget = _targetEnemy.statusData.CheckCanBeTarget(owner.fightData.mainWeaponData, 0);
            if (!canBeTarget)
            {
                isFinished = true;
                nextState = (int)StateID.Up_Wait;
                return;
            }
        }
    }

}
