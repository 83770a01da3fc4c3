using System.Collections.Generic;
using TGS;
using UnityEngine;

namespace Gameplay.Area.BoardView
{
    /// <summary>A highlighted area of cells on the map: one tile object per cell, coloured from the first colour at the centre to the second at the rim.</summary>
    public class BoardViewData
    {
        public readonly List<int> cells = new List<int>();
        GameObject _obj;

        public void CreateBoardViewObj(TerrainGridSystem tgs, Color color, Color rimColor, int sortOrder)
        {
            _obj = new GameObject("Board");
            if (cells.Count == 0) return;
            var centre = Vector3.zero;
            foreach (int cell in cells) centre += tgs.CellGetPosition(cell);
            centre /= cells.Count;
            float far = 0;
            foreach (int cell in cells) far = Mathf.Max(far, Vector3.Distance(centre, tgs.CellGetPosition(cell)));
            foreach (int cell in cells)
            {
                var tile = new GameObject("Cell" + cell).AddComponent<UnityEngine.UI.Image>();
                tile.transform.SetParent(_obj.transform);
                tile.transform.position = tgs.CellGetPosition(cell);
                tile.color = Color.Lerp(color, rimColor, far <= 0 ? 0 : Vector3.Distance(centre, tile.transform.position) / far);
            }
        }

        public void Destroy(TerrainGridSystem tgs)
        {
            if (_obj != null) Object.Destroy(_obj);
            _obj = null;
        }
    }

    public static class BoardViewHelper
    {
        /// <summary>Splits the cells into boards of connected cells (neighbours on the grid).</summary>
        public static void GenerateBoard(List<int> cellList, List<BoardViewData> result, TerrainGridSystem tgs)
        {
            result.Clear();
            var left = new HashSet<int>(cellList);
            foreach (int start in cellList)
            {
                if (!left.Remove(start)) continue;
                var board = new BoardViewData();
                var open = new Queue<int>();
                open.Enqueue(start);
                while (open.Count > 0)
                {
                    int cell = open.Dequeue();
                    board.cells.Add(cell);
                    foreach (var n in tgs.cells[cell].neighbours)
                        if (left.Remove(n.index)) open.Enqueue(n.index);
                }
                result.Add(board);
            }
        }
    }

    /// <summary>
    /// The border lines of the scouted area: a line per cell side, keyed cellIndex * 10 + side
    /// (1 lower right, 2 lower left, 3 right, 4 left, 5 upper right, 6 upper left), on the side's
    /// midpoint; lines are reused from a pool.
    /// </summary>
    public class InvesitigateBoardLineObjPool
    {
        static readonly Vector3[] _sideOffsets =
        {
            new Vector3(0.25f, 0, -0.433f), new Vector3(-0.25f, 0, -0.433f), new Vector3(0.5f, 0, 0),
            new Vector3(-0.5f, 0, 0), new Vector3(0.25f, 0, 0.433f), new Vector3(-0.25f, 0, 0.433f),
        };
        GameObject _root;
        readonly Stack<GameObject> _free = new Stack<GameObject>();
        public readonly Dictionary<int, GameObject> used = new Dictionary<int, GameObject>();

        public void Init() => _root = new GameObject("[InvestigateBoardLines]");

        public void CreateBoardAt(int sideIndex)
        {
            var line = _free.Count > 0 ? _free.Pop() : new GameObject("Line");
            line.transform.SetParent(_root.transform);
            line.name = "Side" + sideIndex;
            line.transform.position = TerrainGridSystem.instance.CellGetPosition(sideIndex / 10) + _sideOffsets[sideIndex % 10 - 1] * TerrainGridSystem.CellSize;
            line.SetActive(true);
            used[sideIndex] = line;
        }

        public void ReturnAll()
        {
            foreach (var line in used.Values)
            {
                line.SetActive(false);
                _free.Push(line);
            }
            used.Clear();
        }

        public void Dispose()
        {
            ReturnAll();
            Object.Destroy(_root);
            _free.Clear();
        }
    }
}
