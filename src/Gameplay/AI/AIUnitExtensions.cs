using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Gameplay.Area;
using Gameplay.Unit;

namespace Gameplay.Unit
{
    /// <summary>The unit members the AI calls beside the battle core's.</summary>
    public static class UnitAIExtensions
    {
        static readonly ConditionalWeakTable<UnitPathData, List<int>> _paths = new ConditionalWeakTable<UnitPathData, List<int>>();

        /// <summary>Orders a move; a move to the unit's own cell with stopNow ends its walk at once.</summary>
        public static void MoveTo(this GameUnit unit, int cellIndex, bool stopNow)
        {
            if (stopNow && cellIndex == unit.transData.cellIndex) unit.StopToCurrentCell();
            else unit.MoveTo(cellIndex);
        }

        /// <summary>Searches the path to the cell (kept as the unit's last searched path) and returns it.</summary>
        public static List<int> FindOrCache(this UnitPathData pathData, int cellIndex)
        {
            var path = _paths.GetOrCreateValue(pathData);
            pathData.GetPath(path, cellIndex);
            return path;
        }

        /// <summary>Whether the attacker's main weapon may take this unit as its target.</summary>
        public static bool CheckCanBeTarget(this UnitStatusData status, GameUnit attacker) =>
            status.CheckCanBeTarget(attacker.fightData.mainWeaponData, 0);
    }
}
