/*
 * Behavior-tree condition that lets a unit answer the chain calls broadcast by BTSendChainCall. On
 * start it finds its owner and subscribes to EVENT_CHAIN_CALL once. When an event arrives from a
 * different unit of the same troop whose sight list contains this owner, the callback sets the
 * owner's isAttackActive flag, adopts the sender's target as the shared target and marks the call.
 * Updates then succeed while a call is marked and the AI type is not NONE, and fail otherwise.
 */
using BehaviorDesigner.Runtime.Tasks;
using Framework;
using Gameplay.BT.Variables;
using Gameplay.Character;
using Gameplay.Level;
using Gameplay.Unit;
using PhxhSDK;

namespace Code.Scripts.Gameplay.BT.Conditional
{
    /// <summary>
    /// 响应连携行为
    /// </summary>
    public class BTHasReceivdCalled : BehaviorDesigner.Runtime.Tasks.Conditional
    {
        public SharedBattleInfo SharedBattleInfo;
        private bool _isRegistered;
        /// <summary>
        /// Set only by the callback; OnEnd unsubscribes only when it is set, so without a call the
        /// subscription persists across runs.
        /// </summary>
        private bool _isChainCall;
        private GameUnit _owner;
        public override void OnStart()
        {
            _owner = GameUnitManager.instance.infightUnits.Search(SharedBattleInfo.Value.ownerID);
            if (!_isRegistered)
            {
                Singlenton<EventManager>.Instance.Register<EventDataSpecialAI>(EventManager.EventName.EVENT_CHAIN_CALL, OnSpecialTriggerChanged);
                _isRegistered = true;
                _isChainCall = false; 
            }
        }

        // 注册的事件回调
        private void OnSpecialTriggerChanged(EventDataSpecialAI chainAIData)
        {
            var owner = chainAIData.owner;
            // The ID comparison ignores the owner's own broadcast, and the troop comparison limits
            // responses to units of the sender's troop.
            if (chainAIData.friendsInOwnerSight.Contains(_owner) && owner.GetID() != _owner.GetID() && owner.commonData.troopId == _owner.commonData.troopId)
            {
                _owner.statusData.isAttackActive = true;
                _isChainCall = true;
                SharedBattleInfo.Value.targetID = chainAIData.target;
            }
        }
        
        public override TaskStatus OnUpdate()
        {
            if (_isChainCall && SharedBattleInfo.Value.AIName != LevelData.AIType.NONE)
            {
                return TaskStatus.Success; // 如果触发了事件，则返回True
            }
            
            return TaskStatus.Failure;
        }

        // 退订
        public override void OnEnd()
        {
            if (_isChainCall)
            {
                Singlenton<EventManager>.Instance.Unregister<EventDataSpecialAI> (EventManager.EventName.EVENT_CHAIN_CALL, OnSpecialTriggerChanged);
                _isRegistered = false;
                _isChainCall = false;  
            }
        }

        public override void OnBehaviorComplete()
        {
            Singlenton<EventManager>.Instance.Unregister<EventDataSpecialAI>(EventManager.EventName.EVENT_CHAIN_CALL, OnSpecialTriggerChanged);
            _isRegistered = false;
            _isChainCall = false;  
        }
    }
}
