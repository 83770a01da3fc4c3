using cfg.LevelCfg;
using Gameplay.Unit;

namespace Gameplay.Vehicle
{
    /// <summary>A unit that drives; its life is its shield (armour).</summary>
    public abstract class UnitVehicle : GameUnit
    {
        protected UnitVehicle(string name) : base(EGameUnitType.Vehicle, name) { }
    }
}
