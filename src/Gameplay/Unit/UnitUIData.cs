namespace Gameplay.Unit
{
    /// <summary>How the fight HUD shows a unit: its number in the team (-1: none) and whether it is not the player's.</summary>
    public class UnitUIData
    {
        public int uiIndex = -1;
        public bool isNPC = true;
    }
}

namespace Gameplay.Character
{
    /// <summary>A character's stats as configured (before buffs).</summary>
    public class CharacterConfigData
    {
        public int maxHp, maxShield, maxMorale;
    }
}

namespace cfg.BuffCfg
{
    /// <summary>How a buff is shown: its icon and its name picture (empty: none).</summary>
    public partial class DataBuff
    {
        public string BuffDisplayIcon = "";
        public string BuffDesc = "";
    }
}

namespace Gameplay.Building
{
    /// <summary>A building's config: whether it can be destroyed (only those get a bar).</summary>
    public class BuildConfigData
    {
        public readonly DataBuild rawConfig = new DataBuild();
    }

    public class DataBuild
    {
        public bool CanBeDestroy = true;
    }
}
