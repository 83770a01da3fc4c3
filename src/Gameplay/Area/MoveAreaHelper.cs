/*
 * Breadth-first flood fill from a unit's current cell over the grid's neighbour links, collecting
 * the index of every cell reachable through cells PathFinder.CanPass allows for that unit. The
 * shared static queue and the cells' isVisited flags are reused between calls, so calls must not
 * overlap.
 */
using System.Collections.Generic;
using GamePlay.Fight.Path;
using Gameplay.Unit;
using PhxhSDK;

using TGS;

namespace Gameplay.Area
{
    public static class MoveAreaHelper
    {
        private static Queue<Cell> _workList = new Queue<Cell>(100);
        public static void GetCanMoveCellList(List<int> result, GameUnit checkUnit)
        {
            result.Clear();
            // With no path map for the unit's crossTag, result stays empty.
            if (!AreaManager.instance.pathMapManager.pathMaps.TryGetValue(checkUnit.commonData.crossTag, out PathMap pathMap))
                return;
            var cells = Singlenton<Level.LevelManager>.Instance.CurrentLevel.Map.TerrainGridSystem.cells;
            //遍历给寻路
            int originCell = checkUnit.transData.cellIndex;
            // An origin index outside the cell list also leaves result empty.
            if (originCell < 0 || originCell >= cells.Count)
            {
                return;
            }
            
            //清理数据
            foreach (Cell cell in cells)
                cell.isVisited = false;
            Queue<Cell> workList = _workList;
            workList.Clear();
            Cell origin = cells[originCell];
            workList.Enqueue(origin);
            // The origin goes into result without a CanPass check.
            origin.isVisited = true;
            while (workList.Count > 0)
            {
                Cell current = workList.Dequeue();
                result.Add(current.index); //result 中存放的是 public int 位置ID
                List<Cell> neighbours = current.neighbours;
                for (int i = 0; i < neighbours.Count; i++)
                {
                    Cell neighbout = neighbours[i];
                    if (neighbout.isVisited)
                        continue;
                    // Marked before the pass test, so a blocked cell is tested only once and never
                    // enters result.
                    neighbout.isVisited = true;
                    if (!PathFinder.CanPass(neighbout.index, checkUnit))
                        continue;
                    workList.Enqueue(neighbout);
                }
            }
        }
    }
}
