namespace Gameplay.Building
{
    /// <summary>A building's config: whether a tap on it orders an attack on it.</summary>
    public class DataBuild
    {
        public bool IsClickBeAttack;
        public bool CanBeDestroy = true;
    }

    public class BuildConfigData
    {
        public DataBuild rawConfig = new DataBuild();
    }
}
