using System.Collections.Generic;
using GamePlay.Fight.Path;
using Gameplay.Area.AttackArea;
using Gameplay.Level;
using Gameplay.Unit;
using TGS;
using UnityEngine;

namespace Gameplay.Area
{
    /// <summary>
    /// The battle's view of the map's cells: where each cell lies, which units stand on it, the
    /// attack areas and the path maps.
    /// </summary>
    public partial class AreaManager
    {
        public static AreaManager instance { get; private set; } = new AreaManager();

        public Map map { get; private set; }
        public AttackAreaManager attackAreaManager { get; private set; }
        public PathMapManager pathMapManager { get; private set; }
        readonly Dictionary<int, List<GameUnit>> _cellUnits = new Dictionary<int, List<GameUnit>>();
        static readonly List<GameUnit> _none = new List<GameUnit>();

        public void Init(Map map)
        {
            this.map = map;
            _cellUnits.Clear();
            attackAreaManager = new AttackAreaManager(map);
            pathMapManager = new PathMapManager(map);
        }

        public TerrainGridSystem tgs => map.TerrainGridSystem;

        public Vector3 GetWorldPosByIndex(int cellIndex) => map.TGSCellIndex2WorldPosition(cellIndex);

        public int GetCellIndexByPos(Vector3 pos) => tgs.CellGetAtPosition(pos)?.index ?? -1;

        public int GetDistance(int cellIndex1, int cellIndex2) => tgs.CellGetHexagonDistance(cellIndex1, cellIndex2);

        public List<GameUnit> GetUnitsByCellIndex(int cellIndex) => _cellUnits.TryGetValue(cellIndex, out var list) ? list : _none;

        internal void MoveUnit(GameUnit unit, int fromCell, int toCell)
        {
            if (fromCell >= 0 && _cellUnits.TryGetValue(fromCell, out var from)) from.Remove(unit);
            if (toCell < 0) return;
            if (!_cellUnits.TryGetValue(toCell, out var to)) _cellUnits[toCell] = to = new List<GameUnit>();
            to.Add(unit);
        }

        /// <summary>The cells of an area around a centre: areaId is the area's radius in steps.</summary>
        public List<int> GetCellIndexs(int centerCellIndex, int areaId) => tgs.CellGetNeighboursWithinRange(centerCellIndex, 0, areaId);
    }
}
