using System.Collections.Generic;
using TGS;
using UnityEngine;

namespace Gameplay.Level
{
    /// <summary>
    /// A map's cells as read from its file in Resources/Map: one line per row, one character per
    /// cell: '.' open ground, '#' wall (nothing passes, shots stop), 'f' wood (no vehicles).
    /// </summary>
    public class MapData
    {
        public readonly int Width;
        public readonly int Height;
        /// <summary>The map's terrain: a "@terrain Name" line of the map file (Plain when there is none).</summary>
        public cfg.FightCfg.ELevelTerrainType environmentType;
        readonly List<string> _rows;

        public MapData(List<string> rows)
        {
            _rows = rows;
            Height = rows.Count;
            Width = rows.Count == 0 ? 0 : rows[0].Length;
        }

        public static MapData Load(string name)
        {
            var asset = Resources.Load<TextAsset>("Map/" + name);
            if (asset == null) return null;
            var rows = new List<string>();
            var terrain = cfg.FightCfg.ELevelTerrainType.Plain;
            foreach (var line in asset.text.Split('\n'))
                if (line.StartsWith("@terrain ")) System.Enum.TryParse(line.Substring(9).Trim(), out terrain);
                else if (line.Trim().Length > 0) rows.Add(line.Trim());
            return new MapData(rows) { environmentType = terrain };
        }

        char At(int cellIndex) => _rows[cellIndex / Width][cellIndex % Width];
        public bool IsWall(int cellIndex) => At(cellIndex) == '#';
        public bool IsWood(int cellIndex) => At(cellIndex) == 'f';
    }

    /// <summary>The battle map: its data laid on a TGS grid, and the conversions between cell index, block position (row, column) and world position.</summary>
    public class Map
    {
        public MapData MapData { get; }
        public TerrainGridSystem TerrainGridSystem { get; }

        public Map(MapData mapData)
        {
            MapData = mapData;
            TerrainGridSystem = new TerrainGridSystem(mapData.Height, mapData.Width);
            for (int i = 0; i < TerrainGridSystem.cellCount; i++)
                TerrainGridSystem.CellSetCanCross(i, !mapData.IsWall(i));
        }

        public Vector2Int TGSCellIndex2BlockPosition(int cellIndex) =>
            new Vector2Int(TerrainGridSystem.CellGetRow(cellIndex), TerrainGridSystem.CellGetColumn(cellIndex));

        /// <summary>-1 for a position off the map.</summary>
        public int BlockPosition2TGSCellIndex(Vector2Int blockPosition) => TerrainGridSystem.CellGetIndex(blockPosition.x, blockPosition.y);

        public Vector3 TGSCellIndex2WorldPosition(int cellIndex) => TerrainGridSystem.CellGetPosition(cellIndex);
    }
}
