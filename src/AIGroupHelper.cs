using System.Collections.Generic;
using Gameplay.AI;
using Gameplay.Unit;

/// <summary>Group AI: the units that share a group number with a unit, and the targets they have.</summary>
public static class AIGroupHelper
{
    /// <summary>Of the targets the unit's group mates chase, the one nearest to it (0 for none).</summary>
    public static uint GetNearestGroupUnitTarget(GameUnit owner)
    {
        GameUnit best = null;
        foreach (var mate in AIGroupManager.Instance.GetGroupMates(owner))
        {
            var target = AIUtils.FindUnit(AIManager.Instance.GetBattleInfo(mate).targetID);
            if (target != null && AIUtils.CheckCanBeTarget(owner, target)) best = AIUtils.GetNearestGameUnit(owner, best, target);
        }
        return best?.GetID() ?? 0;
    }

    /// <summary>Some target of the group lies within the unit's tracking range.</summary>
    public static bool GroupTargetInRange(GameUnit owner)
    {
        var target = AIUtils.FindUnit(GetNearestGroupUnitTarget(owner));
        return target != null && AIUtils.GetDistance(owner.transData.cellIndex, target.transData.cellIndex) <= owner.fightData.trackRange;
    }
}

/// <summary>Which AI units belong to which group (from their level data).</summary>
public class AIGroupManager : Singlenton<AIGroupManager>
{
    /// <summary>The live units with an AI that share a group with the owner (itself included).</summary>
    public List<GameUnit> GetGroupMates(GameUnit owner)
    {
        var mates = new List<GameUnit>();
        var groups = AIManager.Instance.GetBattleInfo(owner)?.groupInfo;
        if (groups == null) return mates;
        foreach (var unit in GameUnitManager.instance.infightUnits.unitList)
        {
            var info = AIManager.Instance.GetBattleInfo(unit);
            if (info != null && unit.commonData.troopId == owner.commonData.troopId && info.groupInfo.Exists(groups.Contains)) mates.Add(unit);
        }
        return mates;
    }
}
