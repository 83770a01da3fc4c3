namespace cfg
{
    public partial class Tables
    {
        public Table<int, LevelCfg.DataFiringRange> FiringRangeConfig { get; } = new Table<int, LevelCfg.DataFiringRange>("FiringRangeConfig", r => r.ID);
    }
}

namespace cfg.LevelCfg
{
    /// <summary>A firing range: its levels' player levels and, at the same positions, their level ids.</summary>
    public class DataFiringRange
    {
        public int ID;
        public int[] ListLevel = new int[0];
        public int[] ListlevelId = new int[0];
    }
}
