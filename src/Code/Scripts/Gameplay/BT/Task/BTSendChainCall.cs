/*
 * Behavior-tree action that broadcasts EVENT_CHAIN_CALL, which BTHasReceivdCalled listens for,
 * carrying the owner, the friends within its sight distance and the shared target. Units whose AI
 * type is FALLBACK or FALLBACK2 never send. Each distinct target is sent once: the task returns
 * Running on a send and Failure otherwise.
 */
using BehaviorDesigner.Runtime.Tasks;
using Framework;
using Gameplay.AI;
using Gameplay.BT.Variables;
using Gameplay.Character;
using Gameplay.Level;
using Gameplay.Unit;
using PhxhSDK;

namespace Code.Scripts.Gameplay.BT.Task
{
    /// <summary>
    /// 发送行为
    /// </summary>
    public class BTSendChainCall:BehaviorDesigner.Runtime.Tasks.Action
    {
        public SharedBattleInfo SharedBattleInfo;
        
        private GameUnit _owner;
        /// <summary>
        /// Kept across runs and only assigned on a send, so the same target is announced once per
        /// task instance; zero means nothing sent yet.
        /// </summary>
        private uint _lastTarget;
        public override void OnStart()
        {
            _owner = GameUnitManager.instance.infightUnits.Search(SharedBattleInfo.Value.ownerID);
        }

        public override TaskStatus OnUpdate()
        {
            if (_owner != null && IsNotFallBack() && SharedBattleInfo.Value.targetID != 0 && _lastTarget != SharedBattleInfo.Value.targetID)
            {
                _lastTarget = SharedBattleInfo.Value.targetID;
                Singlenton<EventManager>.Instance.Send(EventManager.EventName.EVENT_CHAIN_CALL,
                    new EventDataSpecialAI()
                    {
                        owner = _owner,
                        friendsInOwnerSight = AIUtils.FindFriendsInSightDistance(_owner),
                        target = SharedBattleInfo.Value.targetID
                    });
                return TaskStatus.Running;
            }
            return TaskStatus.Failure;
        }
        
        /// <summary>
        /// 不是被动兵
        /// </summary>
        private bool IsNotFallBack()
        {
            return SharedBattleInfo.Value.AIName != LevelData.AIType.FALLBACK &&
                   SharedBattleInfo.Value.AIName != LevelData.AIType.FALLBACK2;
        }
    }
}
