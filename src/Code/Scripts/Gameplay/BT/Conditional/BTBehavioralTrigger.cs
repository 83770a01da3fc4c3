/*
 * Behavior-tree condition that subscribes to EVENT_BEHAVIORAL_TRIGGER on start and, when the
 * attached AI type is BEHAVIORALTRIGGER and a target is set, waits for that event. The callback
 * marks the trigger and overwrites the shared target ID with the event's target, after which
 * updates report Success; before that they report Running, and with any other attached type or no
 * target they fail.
 */
using BehaviorDesigner.Runtime.Tasks;
using Framework;
using Gameplay.BT.Variables;
using Gameplay.Character;
using Gameplay.Level;
using PhxhSDK;

namespace Code.Scripts.Gameplay.BT.Conditional
{
    public class BTBehavioralTrigger : BehaviorDesigner.Runtime.Tasks.Conditional
    {
        public SharedBattleInfo SharedBattleInfo;
        /// <summary>
        /// Guards OnStart so repeated starts do not add the callback twice; cleared only where the
        /// subscription is removed.
        /// </summary>
        private bool _isRegistered;
        private bool _isBehaviorTriggered;
        public override void OnStart()
        {
            if (!_isRegistered)
            {
                Singlenton<EventManager>.Instance.Register<EventDataSpecialAI>(EventManager.EventName.EVENT_BEHAVIORAL_TRIGGER, OnBehaviorTriggered);
                _isRegistered = true;
                _isBehaviorTriggered = false; 
            }
        }

        // 注册的事件回调
        private void OnBehaviorTriggered(EventDataSpecialAI eventDataSpecialAI)
        {
            _isBehaviorTriggered = true;
            SharedBattleInfo.Value.targetID = eventDataSpecialAI.target;
        }
        
        public override TaskStatus OnUpdate()
        {
            if (SharedBattleInfo.Value.AttachAIName == LevelData.AttachAIType.BEHAVIORALTRIGGER && SharedBattleInfo.Value.targetID != 0)
            {
                return _isBehaviorTriggered? TaskStatus.Success : TaskStatus.Running; // 如果触发了行为，则返回Success
            }
            
            return TaskStatus.Failure;
        }
        
        // 退订
        public override void OnEnd()
        {
            // Unsubscribes only after the event fired; otherwise the handler stays registered
            // across runs and OnStart skips registering it again.
            if (_isBehaviorTriggered)
            {
                Singlenton<EventManager>.Instance.Unregister<EventDataSpecialAI>(EventManager.EventName.EVENT_BEHAVIORAL_TRIGGER, OnBehaviorTriggered);
                _isRegistered = false;
                _isBehaviorTriggered = false;  
            }
        }

        public override void OnBehaviorComplete()
        {
            Singlenton<EventManager>.Instance.Unregister<EventDataSpecialAI>(EventManager.EventName.EVENT_BEHAVIORAL_TRIGGER, OnBehaviorTriggered);
            _isRegistered = false;
            _isBehaviorTriggered = false;  
        }
    }
}
