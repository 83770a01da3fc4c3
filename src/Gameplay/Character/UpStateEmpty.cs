/*
 * Holds the upper body in a no-op state while full-body control is active and moves to Up_Wait on
 * the first tick when it is off.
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
    /// 全身控制时上半身停留的空状态，
    /// 全身控制结束后进入等待状态
    /// </summary>
    public class UpStateEmpty : BaseUpState
    {
        public UpStateEmpty(UnitCharacter owner)
            : base(owner, StateID.Up_Empty)
        {
            
        }

        /// <summary>
        /// Does not call the base pre-check, so entering this state is never redirected to
        /// Up_Empty.
        /// </summary>
        protected override void _OnPreCheck()
        {
            // no pre check
        }


        protected override void _OnRunning()
        {
            base._OnRunning();

            if (!owner.runtimeData.isFullControl)
            {
                isFinished = true;
                nextState = (int)StateID.Up_Wait;
            }
        }
    }
}
