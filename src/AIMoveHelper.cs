using System.Collections.Generic;
using Gameplay.Area;
using Gameplay.Unit;

/// <summary>Move orders for the AI: a path is searched first, and no order is given when no way leads nearer.</summary>
public static class AIMoveHelper
{
    /// <summary>Orders the walk to the cell; with checkPath, only when a path leads toward it. False when no order was given.</summary>
    public static bool MoveToCell(GameUnit unit, int cellIndex, bool checkPath = false)
    {
        if (unit == null || unit.statusData.isDead || cellIndex < 0) return false;
        if (cellIndex == unit.transData.cellIndex) return true;
        if (checkPath && PathFinder.FindPath(cellIndex, unit).Count == 0) return false;
        unit.MoveTo(cellIndex);
        return true;
    }

    /// <summary>Walks to the cell, or to the nearest free cell around it when another unit stands there.</summary>
    public static bool SampleMoveToCell(GameUnit unit, int cellIndex, bool checkPath)
    {
        if (cellIndex >= 0 && cellIndex != unit.transData.cellIndex && !PathFinder.CanPass(cellIndex, unit))
        {
            int free = AIUtils.FindCanReachCell(cellIndex, unit, 2);
            if (free >= 0) cellIndex = free;
        }
        return MoveToCell(unit, cellIndex, checkPath);
    }

    /// <summary>Walks a road: the cells already reached at its head are dropped, then the next one is ordered.</summary>
    public static bool MoveToCellWithPath(GameUnit unit, List<int> cells, bool checkPath)
    {
        while (cells.Count > 0 && cells[0] == unit.transData.cellIndex) cells.RemoveAt(0);
        return cells.Count > 0 && MoveToCell(unit, cells[0], checkPath);
    }

    /// <summary>Closes in on the target until its weapon reaches it (inRangeStop), or onto its cell.</summary>
    public static bool MoveToTarget(GameUnit unit, GameUnit target, bool inRangeStop)
    {
        if (target == null) return false;
        if (inRangeStop && unit.CheckTargetInRange(target)) return true;
        return MoveToCell(unit, target.transData.cellIndex, true);
    }
}
