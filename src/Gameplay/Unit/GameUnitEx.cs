/*
 * Resolves a unit's effective type, replacing the Summon type with the summon's own sub-type.
 */
using cfg.LevelCfg;
using Gameplay.Summon;

namespace Gameplay.Unit
{
    public static class GameUnitEx
    {
        public static EGameUnitType GetFinalUnitType(this GameUnit unit)
        {
            if (unit.gameunitType == EGameUnitType.Summon)
            {
                var summon = unit as Summon.BaseSummon;
                // Units tagged Summon that are not a BaseSummon keep the Summon type.
                if (summon != null)
                {
                    return summon.subUnitType;
                }
            }
            return unit.gameunitType;
        }
    }
    
}
