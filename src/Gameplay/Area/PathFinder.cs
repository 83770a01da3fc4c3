using System.Collections.Generic;
using GamePlay.Fight.Path;
using Gameplay.Level;
using Gameplay.Unit;

namespace Gameplay.Area
{
    /// <summary>
    /// Paths on the hex grid: breadth-first over the cells the unit may pass. A target that cannot
    /// be reached gives the path to the reachable cell nearest to it.
    /// </summary>
    public static class PathFinder
    {
        /// <summary>The unit's path map lets it onto the cell, and no other unit on the grid stands there.</summary>
        public static bool CanPass(int cellIndex, GameUnit unit)
        {
            var area = AreaManager.instance;
            if (!area.pathMapManager.pathMaps.TryGetValue(unit.commonData.crossTag ?? "", out var pathMap) || !pathMap.CanCross(cellIndex))
                return false;
            foreach (var other in area.GetUnitsByCellIndex(cellIndex))
                if (other != unit && !other.statusData.isDead) return false;
            return true;
        }

        /// <summary>The cells from the unit's cell (excluded) to the target; empty when already there or when nothing nearer can be reached.</summary>
        public static List<int> FindPath(int targetCellIndex, GameUnit unit)
        {
            var path = new List<int>();
            var area = AreaManager.instance;
            int start = unit.transData.cellIndex;
            if (start < 0 || targetCellIndex < 0 || start == targetCellIndex) return path;
            var cells = area.tgs.cells;
            var from = new Dictionary<int, int> { [start] = -1 };
            var queue = new Queue<int>();
            queue.Enqueue(start);
            int best = start, bestDist = area.GetDistance(start, targetCellIndex);
            while (queue.Count > 0)
            {
                int current = queue.Dequeue();
                if (current == targetCellIndex) { best = current; break; }
                foreach (var n in cells[current].neighbours)
                {
                    if (from.ContainsKey(n.index) || !CanPass(n.index, unit)) continue;
                    from[n.index] = current;
                    queue.Enqueue(n.index);
                    int dist = area.GetDistance(n.index, targetCellIndex);
                    if (dist < bestDist) { bestDist = dist; best = n.index; }
                }
            }
            for (int c = best; c != start; c = from[c]) path.Add(c);
            path.Reverse();
            return path;
        }
    }
}

namespace GamePlay.Fight.Path
{
    /// <summary>Which cells one kind of unit may walk on.</summary>
    public class PathMap
    {
        readonly bool[] _canCross;
        public PathMap(bool[] canCross) { _canCross = canCross; }
        public bool CanCross(int cellIndex) => cellIndex >= 0 && cellIndex < _canCross.Length && _canCross[cellIndex];
    }

    /// <summary>The path maps of a map by cross tag: "Character" keeps off walls, "Vehicle" also off woods.</summary>
    public class PathMapManager
    {
        public const string Character = "Character";
        public const string Vehicle = "Vehicle";
        public readonly Dictionary<string, PathMap> pathMaps = new Dictionary<string, PathMap>();

        public PathMapManager(Map map)
        {
            int n = map.TerrainGridSystem.cellCount;
            bool[] walk = new bool[n], drive = new bool[n];
            for (int i = 0; i < n; i++)
            {
                walk[i] = map.TerrainGridSystem.CellGetCanCross(i);
                drive[i] = walk[i] && !map.MapData.IsWood(i);
            }
            pathMaps[Character] = new PathMap(walk);
            pathMaps[Vehicle] = new PathMap(drive);
        }
    }
}
