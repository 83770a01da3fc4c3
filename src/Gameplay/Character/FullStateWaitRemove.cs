/*
 * On entry, marks the owning character for removal and sends OnFireHurt with the character as
 * argument through the event manager singleton; there is no running or exit logic here.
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
    /// Fight(FullBody)-Wait-Remove 状态机
    /// 进入时标记角色需要移除并发送事件
    /// </summary>
    public class FullStateWaitRemove : BaseCharacterState
    {
        public FullStateWaitRemove(UnitCharacter owner)
            : base(owner, StateID.FS_Wait_Remove)
        {

        }


        protected override void _OnEnter(NBaseState exitState, object param)
        {
            base._OnEnter(exitState, param);
            // 标记需要移除
            owner.needRemove = true;
            // needRemove is already true when listeners receive the owner through this event.
            Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.OnFireHurt, owner);
        }

    }
}
