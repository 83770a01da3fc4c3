using cfg.LevelCfg;
using Gameplay.Unit;

namespace Gameplay.Summon
{
    /// <summary>A summoned unit: of type Summon, standing for the kind it was summoned as.</summary>
    public class BaseSummon : GameUnit
    {
        public readonly EGameUnitType subUnitType;

        public BaseSummon(string name, EGameUnitType subUnitType) : base(EGameUnitType.Summon, name) { this.subUnitType = subUnitType; }

        public override void LogicUpdate(float dt)
        {
            if (aliveData.currentHp <= 0) Die();
        }
    }
}
