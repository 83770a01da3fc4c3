/*
 * Decides from a unit's alive data whether it should die.
 */
using Luban;
using FrameWork;
using cfg.LevelCfg;

namespace Gameplay.Unit
{
    public static class GameUnitHelper
    {
        public static bool CheckShouldDead(GameUnit checkUnit)
        {
            // GuardBattle units die when their shield is zero or less, whatever their hit points.
            if (checkUnit.gameunitType == EGameUnitType.GuardBattle)
                return checkUnit.aliveData.currentShield <= 0;

            return checkUnit.aliveData.currentHp <= 0;
        }
    }
}
