/*
 * Checks whether any Player-job friend within Range of the owner meets a health or morale
 * threshold. OnUpdate collects the friends with their int values from FindFriendsWithDistance.
 * CheckHp and CheckMore then pick one of four filters. Each filter keeps the units whose current
 * value compares against the maximum times CheckValue, then asks AIUtils.GetNearestUnit to choose
 * among the survivors. The task succeeds if any unit remains.
 */
using System;
using System.Collections.Generic;
using Gameplay.Unit;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.AI;
using Renterel;

public class BT_HasFriendInCondition : Conditional
{
    //状态机变量
    public SharedBattleInfo BattleInfo;

    /// <summary>
    /// A fraction of the maximum; for example, 0.5 with maxHp 200 puts the bar at 100.
    /// </summary>
    public float CheckValue;
    
    public int Range;

    //血量或能量
    //true 判断血量
    //false 判断能量
    public bool CheckHp;

    /// <summary>
    /// True keeps units at or above the bar, and false keeps units strictly below it.
    /// </summary>
    public bool CheckMore;

    public bool NeedSetTarget;

    GameUnit owner;

    public override void OnStart()
    {
        owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
    }

    public override TaskStatus OnUpdate()
    {
        //获取所有友军
        var units = AIUtils.FindFriendsWithDistance(owner, Range,cfg.CharacterCfg.Ejob.Player);
        // With no friends in range, the task fails before any filter runs.
        if (units.Count <= 0)
            return TaskStatus.Failure;

        GameUnit target;
        
        //>=
        if (CheckHp && CheckMore)
        {
            target = GetHPMoreThan(units);
        }
        //<
        else if (CheckHp && !CheckMore)
        {
            target = GetHPLessThan(units);
        }
        else if(!CheckHp && CheckMore)
        {
            target = GetMPMoreThan(units);
        }
        else
        {
            target = GetMPLessThan(units);
        }

        // The chosen unit is not stored; only whether one exists sets the result.
        if (target == null)
        {
            return TaskStatus.Failure;
        }
        
        return TaskStatus.Success;
    }

    /// <summary>
    /// Keeps friends whose currentHp is at least maxHp times CheckValue, together with their
    /// values; for example, 100 of 200 passes at 0.5.
    /// </summary>
    private GameUnit GetHPMoreThan(Dictionary<GameUnit,int> friends)
    {
        Dictionary<GameUnit, int> targetFriends = new();
        foreach (var target in friends)
        {
            if (target.Key.aliveData.currentHp >= target.Key.aliveData.maxHp * CheckValue)
            {
                targetFriends.Add(target.Key,target.Value);
            }
        }

        return AIUtils.GetNearestUnit(targetFriends);
    }
    
    /// <summary>
    /// The comparison is strict, so a friend exactly at the bar is dropped here but kept by
    /// GetHPMoreThan.
    /// </summary>
    private GameUnit GetHPLessThan(Dictionary<GameUnit,int> friends)
    {
        Dictionary<GameUnit, int> targetFriends = new();
        foreach (var target in friends)
        {
            if (target.Key.aliveData.currentHp < target.Key.aliveData.maxHp * CheckValue)
            {
                targetFriends.Add(target.Key,target.Value);
            }
        }

        return AIUtils.GetNearestUnit(targetFriends);
    }
    
    /// <summary>
    /// Same filter as GetHPMoreThan, applied to currentMorale against maxMorale.
    /// </summary>
    private GameUnit GetMPMoreThan(Dictionary<GameUnit,int> friends)
    {
        Dictionary<GameUnit, int> targetFriends = new();
        foreach (var target in friends)
        {
            if (target.Key.aliveData.currentMorale >= target.Key.aliveData.maxMorale * CheckValue)
            {
                targetFriends.Add(target.Key,target.Value);
            }
        }

        return AIUtils.GetNearestUnit(targetFriends);
    }
    
    /// <summary>
    /// Strict morale comparison; a friend exactly at the bar is dropped.
    /// </summary>
    private GameUnit GetMPLessThan(Dictionary<GameUnit,int> friends)
    {
        Dictionary<GameUnit, int> targetFriends = new();
        foreach (var target in friends)
        {
            if (target.Key.aliveData.currentMorale < target.Key.aliveData.maxMorale * CheckValue)
            {
                targetFriends.Add(target.Key,target.Value);
            }
        }

        return AIUtils.GetNearestUnit(targetFriends);
    }
}
