/*
 * Behavior-tree action that broadcasts EVENT_CHAIN_ACTIVE carrying the owner, the friends AIUtils
 * finds within its sight distance, the shared target ID and the group info. Each distinct target
 * is sent once: the remembered last target blocks repeats, so the task returns Running on a send
 * and Failure otherwise.
 */
using BehaviorDesigner.Runtime.Tasks;
using Framework;
using Gameplay.AI;
using Gameplay.BT.Variables;
using Gameplay.Character;
using Gameplay.Unit;
using PhxhSDK;

namespace Code.Scripts.Gameplay.AI.Task
{
    /// <summary>
    /// 发送连接行为
    /// </summary>
    public class BTSendChainActive:BehaviorDesigner.Runtime.Tasks.Action
    {
        public SharedBattleInfo SharedBattleInfo;
        
        private GameUnit _owner;
        /// <summary>
        /// Only assigned when an event is sent, so a target already announced in an earlier run is
        /// not sent again; zero means nothing sent yet.
        /// </summary>
        private uint _lastTarget;
        public override void OnStart()
        {
            _owner = GameUnitManager.instance.infightUnits.Search(SharedBattleInfo.Value.ownerID);
        }

        public override TaskStatus OnUpdate()
        {
            if (_owner != null && SharedBattleInfo.Value.targetID != 0 && _lastTarget != SharedBattleInfo.Value.targetID)
            {
                _lastTarget = SharedBattleInfo.Value.targetID;
                Singlenton<EventManager>.Instance.Send(EventManager.EventName.EVENT_CHAIN_ACTIVE,
                    new EventDataSpecialAI()
                    {
                        owner = _owner,
                        friendsInOwnerSight = AIUtils.FindFriendsInSightDistance(_owner),
                        target = SharedBattleInfo.Value.targetID,
                        groups = SharedBattleInfo.Value.groupInfo
                    });
                return TaskStatus.Running;
            }
            return TaskStatus.Failure;
        }
    }
}
