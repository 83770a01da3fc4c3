using cfg.LevelCfg;
using Gameplay.Unit;

namespace Gameplay.Building
{
    /// <summary>How far a building's gun turns either way from the building's facing (degrees).</summary>
    public class DataBuildWeapon
    {
        public float MinRotateAngle = -180;
        public float MaxRotateAngle = 180;
    }

    /// <summary>A building's gun; one that needs a handling unit fires only with a unit inside.</summary>
    public class BuildWeapon
    {
        public bool needHandleUnit;
        public DataBuildWeapon rawConfig = new DataBuildWeapon();
    }

    /// <summary>A building on the map: it stands on its cell and can be shot at, and does nothing of its own.</summary>
    public class UnitBuild : GameUnit
    {
        public readonly BuildWeapon buildWeapon = new BuildWeapon();
        public readonly BuildConfigData configData = new BuildConfigData();

        public UnitBuild(string name) : base(EGameUnitType.Build, name) { }

        public override void LogicUpdate(float dt)
        {
            if (aliveData.currentHp <= 0) Die();
        }
    }
}
