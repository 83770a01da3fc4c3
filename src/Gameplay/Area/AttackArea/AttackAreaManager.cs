using System.Collections.Generic;
using Gameplay.Level;
using UnityEngine;

namespace Gameplay.Area.AttackArea
{
    /// <summary>The cells within a weapon's range of a cell (its own cell too), and those of them a shot reaches past the walls.</summary>
    public class AttackAreaData
    {
        public readonly List<int> totalCells = new List<int>();
        public readonly List<int> canAttackCells = new List<int>();
    }

    /// <summary>Attack areas by centre cell and range, computed once per map.</summary>
    public class AttackAreaManager
    {
        readonly Map _map;
        readonly Dictionary<(int, int), AttackAreaData> _cache = new Dictionary<(int, int), AttackAreaData>();

        public AttackAreaManager(Map map) { _map = map; }

        public AttackAreaData GetAttackArea(int cellIndex, int distance)
        {
            if (_cache.TryGetValue((cellIndex, distance), out var data)) return data;
            data = new AttackAreaData();
            if (cellIndex >= 0 && distance > 0)
                foreach (int cell in _map.TerrainGridSystem.CellGetNeighboursWithinRange(cellIndex, 0, distance))
                {
                    data.totalCells.Add(cell);
                    if (!_IsLineBlocked(cellIndex, cell)) data.canAttackCells.Add(cell);
                }
            return _cache[(cellIndex, distance)] = data;
        }

        /// <summary>A wall cell between the two centres (not at either end) blocks the shot.</summary>
        bool _IsLineBlocked(int from, int to)
        {
            var tgs = _map.TerrainGridSystem;
            Vector3 a = tgs.CellGetPosition(from), b = tgs.CellGetPosition(to);
            int steps = Mathf.CeilToInt(Vector3.Distance(a, b) * 4);
            for (int i = 1; i < steps; i++)
            {
                var cell = tgs.CellGetAtPosition(Vector3.Lerp(a, b, (float)i / steps));
                if (cell != null && cell.index != from && cell.index != to && _map.MapData.IsWall(cell.index)) return true;
            }
            return false;
        }
    }
}
