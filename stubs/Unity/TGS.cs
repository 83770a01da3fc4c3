// Stand-in for Terrain Grid System (TGS), the grid asset the battle map lies on: a hex grid of
// rows and columns in "odd-r" offset layout (odd rows shifted half a cell to the right), cell
// index = row * columnCount + column, cell centres on the ground plane (x, z), crossing flags per
// cell, neighbours and rings by hex distance. Each cell is a node TerrainGridSystem/Cell_<index>
// whose tap (a button) raises OnCellClick, as a touch on the grid does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TGS
{
    public enum CanCrossCheckType { Default, IgnoreCanCrossCheckOnAllCells, IgnoreCanCrossCheckOnStartAndEndCells, IgnoreCanCrossCheckOnStartCell, IgnoreCanCrossCheckOnEndCell, CantCrossTriggers }

    public class Cell
    {
        public int index;
        public int row;
        public int column;
        public bool canCross = true;
        public bool isVisited;
        public readonly List<Cell> neighbours = new List<Cell>();
    }

    public delegate void CellClickEvent(TerrainGridSystem sender, int cellIndex, int buttonIndex);

    public class TerrainGridSystem
    {
        /// <summary>The grid of the loaded map (the last one created).</summary>
        public static TerrainGridSystem instance { get; private set; }

        /// <summary>Distance between the centres of two neighbouring cells.</summary>
        public const float CellSize = 1f;
        static readonly float RowStep = CellSize * 0.8660254f;

        public readonly List<Cell> cells = new List<Cell>();
        public int rowCount { get; }
        public int columnCount { get; }
        public int cellCount => cells.Count;
        public GameObject gameObject { get; } = new GameObject("TerrainGridSystem");
        public event CellClickEvent OnCellClick;

        public TerrainGridSystem(int rows, int columns)
        {
            rowCount = rows;
            columnCount = columns;
            for (int r = 0; r < rows; r++)
                for (int c = 0; c < columns; c++)
                {
                    int index = r * columns + c;
                    cells.Add(new Cell { index = index, row = r, column = c });
                    var node = new GameObject("Cell_" + index);
                    node.transform.SetParent(gameObject.transform);
                    node.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(() => OnCellClick?.Invoke(this, index, 0));
                }
            foreach (var cell in cells)
                foreach (var (dr, dc) in Offsets(cell.row))
                {
                    int i = CellGetIndex(cell.row + dr, cell.column + dc);
                    if (i >= 0) cell.neighbours.Add(cells[i]);
                }
            instance = this;
        }

        static IEnumerable<(int, int)> Offsets(int row) => (row & 1) == 1
            ? new[] { (-1, 0), (-1, 1), (0, -1), (0, 1), (1, 0), (1, 1) }
            : new[] { (-1, -1), (-1, 0), (0, -1), (0, 1), (1, -1), (1, 0) };

        /// <summary>The cell index at a row and column, or -1 off the grid.</summary>
        public int CellGetIndex(int row, int column) =>
            row < 0 || column < 0 || row >= rowCount || column >= columnCount ? -1 : row * columnCount + column;

        public int CellGetRow(int cellIndex) => cells[cellIndex].row;
        public int CellGetColumn(int cellIndex) => cells[cellIndex].column;

        /// <summary>A cell's centre; zero for an index off the grid, as the asset answers.</summary>
        public Vector3 CellGetPosition(int cellIndex)
        {
            if (cellIndex < 0 || cellIndex >= cells.Count) return Vector3.zero;
            var cell = cells[cellIndex];
            return new Vector3((cell.column + 0.5f * (cell.row & 1)) * CellSize, 0, cell.row * RowStep);
        }

        /// <summary>The cell under a world position, or null off the grid.</summary>
        public Cell CellGetAtPosition(Vector3 position)
        {
            int row0 = Mathf.FloorToInt(position.z / RowStep);
            Cell best = null;
            float bestDist = float.MaxValue;
            for (int r = row0 - 1; r <= row0 + 2; r++)
                for (int c = Mathf.FloorToInt(position.x / CellSize) - 1; c <= Mathf.FloorToInt(position.x / CellSize) + 1; c++)
                {
                    int i = CellGetIndex(r, c);
                    if (i < 0) continue;
                    var d = CellGetPosition(i) - position;
                    d.y = 0;
                    if (d.sqrMagnitude < bestDist) { bestDist = d.sqrMagnitude; best = cells[i]; }
                }
            return best != null && bestDist <= CellSize * CellSize * 0.34f ? best : null;
        }

        public bool CellGetCanCross(int cellIndex) => cells[cellIndex].canCross;
        public void CellSetCanCross(int cellIndex, bool canCross) => cells[cellIndex].canCross = canCross;

        /// <summary>Steps between two cells on the hex grid.</summary>
        public int CellGetHexagonDistance(int cellIndex1, int cellIndex2)
        {
            var a = cells[cellIndex1];
            var b = cells[cellIndex2];
            int aq = a.column - (a.row - (a.row & 1)) / 2, bq = b.column - (b.row - (b.row & 1)) / 2;
            int dq = aq - bq, dr = a.row - b.row;
            return (Math.Abs(dq) + Math.Abs(dr) + Math.Abs(dq + dr)) / 2;
        }

        /// <summary>
        /// The cells whose distance from the cell lies in [minRange, maxRange]; occupied cells
        /// (that cannot be crossed) are skipped when asked (0 or more), and CantCrossTriggers leaves out the
        /// cells that cannot be crossed.
        /// </summary>
        public List<int> CellGetNeighboursWithinRange(int cellIndex, int minRange, int maxRange, int skipIfCellIsOccupied = -1, CanCrossCheckType canCrossCellType = CanCrossCheckType.Default)
        {
            var result = new List<int>();
            if (cellIndex < 0 || cellIndex >= cells.Count) return result;
            var centre = cells[cellIndex];
            for (int r = centre.row - maxRange; r <= centre.row + maxRange; r++)
                for (int c = centre.column - maxRange - 1; c <= centre.column + maxRange + 1; c++)
                {
                    int i = CellGetIndex(r, c);
                    if (i < 0) continue;
                    int d = CellGetHexagonDistance(cellIndex, i);
                    if (d < minRange || d > maxRange) continue;
                    if ((skipIfCellIsOccupied >= 0 || canCrossCellType == CanCrossCheckType.CantCrossTriggers) && !cells[i].canCross) continue;
                    result.Add(i);
                }
            return result;
        }
    }
}
