/*
 * Behavior-tree condition that succeeds once a group call for help reaches its owner through the
 * event manager's OnReceiveGroupCalled event. OnStart registers OnGroupChain when _isRegistered is
 * false, and the handler sets _isChainCall, activates the owner's attack and copies the event's
 * target into targetID. OnUpdate reports _isChainCall. OnEnd unregisters only after a call has
 * arrived, while OnBehaviorComplete always unregisters and resets both flags.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using RenterelSDK;
using Framework;
using Gameplay.Character;
using Gameplay.Unit;

[TaskCategory("Custom")]
[TaskDescription("是否收到了群体支援")]
public class BTHasReceivdGroupCalled:Conditional
{
    [RequiredField]
    public SharedBattleInfo SharedBattleInfo;
    private bool _isRegistered;
    private bool _isChainCall;
    private GameUnit _owner;
    
    public override void OnStart()
    {
        _owner = GameUnitManager.instance.infightUnits.Search(SharedBattleInfo.Value.ownerID);
        if (_isRegistered == false)
        {
           // The _isRegistered guard keeps a restarted task from adding the handler twice while an
           // earlier registration is still active.
           Singlenton<EventManager>.Instance.Register<EventDataSpecialAI>(EventManager.EventName.OnReceiveGroupCalled,OnGroupChain);
           _isRegistered = true;
           _isChainCall = false;
        }
    }
    
    // 获取到连击信息
    private void OnGroupChain(EventDataSpecialAI chainAIData)
    {
        var target = chainAIData.owner;
        foreach (var groupId in SharedBattleInfo.Value.groupInfo)
        {
            // A match needs a shared group, the same troop and a different unit, so a caller never
            // answers its own call. Several shared groups repeat the same writes.
            if (chainAIData.groups.Contains(groupId)
                && target.commonData.troopId == _owner.commonData.troopId 
                && target.GetID() != _owner.GetID())
            {
                _owner.statusData.isAttackActive = true;
                _isChainCall = true;
                SharedBattleInfo.Value.targetID = chainAIData.target;              
            }
        }
    }
    public override TaskStatus OnUpdate()
    {
        if (_isChainCall)
        {
            // 收到援助后，成功退出
            return TaskStatus.Success;
        }

        return TaskStatus.Failure;
    }

    public override void OnEnd()
    {
        // A run that ended without a call stays registered, so a call can still arrive between
        // runs and be seen on the next tick.
        if (_isChainCall)
        {
            // 退出前注销
            Singlenton<EventManager>.Instance.Unregister<EventDataSpecialAI>(EventManager.EventName.OnReceiveGroupCalled,OnGroupChain);
            _isRegistered = false;
            _isChainCall = false;
        }
    }

    public override void OnBehaviorComplete()
    {
        // Runs whatever the flags say, so the handler does not stay registered after the whole
        // behavior finishes.
        Singlenton<EventManager>.Instance.Unregister<EventDataSpecialAI>(EventManager.EventName.OnReceiveGroupCalled,OnGroupChain);
        _isRegistered = false;
        _isChainCall = false;
    }
}
