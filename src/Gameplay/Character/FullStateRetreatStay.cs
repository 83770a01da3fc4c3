/*
 * Holds a retreating character in place with the surrender animation and marks the Retreat buff as
 * no longer moving. A special retreat leaves at once for `SearchBeforeWin` and does nothing per
 * tick. Otherwise it ends on death or when the retreat status clears. It hands over to
 * `RetreatMove` when a target cell other than the current one is set.
 */
using cfg.BuffCfg;
using Gameplay.Buff;
using LTGame;
using Framework.EventManager;
using PhxhSDK;

namespace Gameplay.Character
{
    public class FullStateRetreatStay : BaseCharacterState
    {
        public FullStateRetreatStay(UnitCharacter owner) : base(owner, EFullStateType.RetreatStay) { }

        protected override void _OnEnter(NBaseState exitState, object param)
        {
            base._OnEnter(exitState, param);

            owner.cAnim.targetFullAnim = "surrender";
            
            StatusBuffRetreat statusBuffRetreat = owner.buffManager.GetBuffByType(EBuffType.Retreat) as StatusBuffRetreat;
            if (statusBuffRetreat != null)
            {
                // `needNoMove` makes a later entry into `FullStateRetreat` skip walking and return
                // here.
                statusBuffRetreat.needNoMove = true;
            }
            // Set on entry by `FullStateRetreat` for non-Self units in `KeepEscape` levels; such
            // units flag the state to finish toward `SearchBeforeWin` right away.
            if (owner.statusData.isSpecialRetreat)
            {
                isFinished = true;
                nextState = EFullStateType.SearchBeforeWin;
                return;
            }
        }

        protected override void _OnRunning()
        {
            base._OnRunning();
                
            // Kept as a guard so a special retreat unit never goes on to the checks below.
            if(owner.statusData.isSpecialRetreat)
            {
                return;
            }
            
            if (owner.aliveData.currentHp <= 0)
            {
                isFinished = true;
                nextState = EFullStateType.Dead;
                return;
            }
            
            if (owner.statusData.isInRetreat == false)
            {
                isFinished = true;
                nextState = EFullStateType.Idle;
                return;
            }
            
            // -1 means no target. A target equal to the current cell also keeps the unit here.
            if (owner.controlData.targetCellIndex != -1 &&
                owner.controlData.targetCellIndex != owner.transData.cellIndex)
            {
                isFinished = true;
                nextState = EFullStateType.RetreatMove;
            }
        }

        protected override void _OnExit(NBaseState exitState, object param)
        {
            base._OnExit(exitState, param);

           // Cleanup applies only when the retreat status has cleared, not when leaving for
           // `RetreatMove`. Unlike the moving states, `isMoving` is not touched here.
           if (owner.statusData.isInRetreat == false )
            {
                if (DebugUtil.LogEnable)
                {
                    DebugUtil.Log(owner.GetDescString() + " 退出逃跑状态");
                }
                owner.StopToCurrentCell();
                Singlenton<EventManager<EventName>>.Instance.Send(EventName.UnitDisInRetreat_MultiType, owner);
            }
           
           // Because every special retreat entry leaves at once, this event is sent on each such
           // exit.
           if (owner.statusData.isSpecialRetreat)
           {
               //没达成结算条件 
               Singlenton<EventManager<EventName>>.Instance.Send(EventName.RetreatNotFinished, owner);
           }
        }
    }
}
