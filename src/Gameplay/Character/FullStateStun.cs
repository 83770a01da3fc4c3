/*
 * Plays the dizzy animation while the character is stunned, and leaves to `Dead` when HP reaches
 * zero or to `Idle` once `isStun` clears.
 */
using LTGame;

namespace Gameplay.Character
{
    public class FullStateStun : BaseCharacterState
    {
        public FullStateStun(UnitCharacter owner) : base(owner, EFullStateType.Stun) { }

        protected override void _OnEnter(NBaseState exitState, object param)
        {
            base._OnEnter(exitState, param);

            if (owner.cAnim != null)
            {
                owner.cAnim.targetFullAnim = "dizz";
            }
        }

        protected override void _OnRunning()
        {
            base._OnRunning();

            // Death is checked first, so a unit that dies while stunned goes to `Dead`, not
            // `Idle`.
            if (owner.aliveData.currentHp <= 0)
            {
                isFinished = true;
                nextState = EFullStateType.Dead;
                return;
            }

            if (owner.statusData.isStun == false)
            {
                isFinished = true;
                nextState = EFullStateType.Idle;
                return;
            }
        }
    }
}
