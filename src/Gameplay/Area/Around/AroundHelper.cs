using System.Collections.Generic;
using TGS;

namespace Gameplay.Area.Around
{
    public static class AroundHelper
    {
        /// <summary>Adds the cells within range of the cell, the cell itself left out.</summary>
        public static void GetAroundLogic(int cellIndex, int range, List<int> result) =>
            result.AddRange(TerrainGridSystem.instance.CellGetNeighboursWithinRange(cellIndex, 1, range));
    }
}
