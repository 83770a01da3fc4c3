using cfg.LevelCfg;
using Gameplay.Unit;

namespace Gameplay.Building
{
    /// <summary>A building on the map: it stands on its cell and can be shot at, and does nothing of its own.</summary>
    public class UnitBuild : GameUnit
    {
        public UnitBuild(string name) : base(EGameUnitType.Build, name) { }

        public override void LogicUpdate(float dt)
        {
            if (aliveData.currentHp <= 0) Die();
        }
    }
}
