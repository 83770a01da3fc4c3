using Gameplay.Area;
using Gameplay.Character;
using Gameplay.Unit;

namespace AOT.PostProcess.BlackArea
{
    /// <summary>
    /// The fog over the battle map: on a level with fog, a cell is lit only within the light-up
    /// distance of a unit of troop 0 standing on the map; without fog every cell is lit.
    /// </summary>
    public class BlackAreaManager
    {
        public static readonly BlackAreaManager instance = new BlackAreaManager();
        public bool isOpen;

        public bool CheckIsInLightArea(int cellIndex)
        {
            if (!isOpen) return true;
            foreach (var unit in GameUnitManager.instance.infightUnits.GetListByTroop(ETroopsId.Self))
                if (unit.statusData.isOnFloor && AreaManager.instance.GetDistance(unit.transData.cellIndex, cellIndex) <= unit.fightData.lightUpDistance)
                    return true;
            return false;
        }
    }
}
