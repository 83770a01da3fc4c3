namespace cfg
{
    public partial class Tables
    {
        public Table<int, CharacterCfg.DataFactionAttri> FactionAttri { get; } = new Table<int, CharacterCfg.DataFactionAttri>("FactionAttri", r => r.Faction);
        public Table<int, CharacterCfg.DataBounds> Bounds { get; } = new Table<int, CharacterCfg.DataBounds>("Bounds", r => r.ID);
    }
}

namespace cfg.CharacterCfg
{
    /// <summary>A faction (region): its flag picture and description key.</summary>
    public class DataFactionAttri
    {
        public int Faction;
        public string FlagPicPath;
        public string Desc;
    }

    /// <summary>A faction bond: active when TriggerCount units of the faction fight together.</summary>
    public class DataBounds
    {
        public int ID;
        public int Faction;
        public int TriggerCount;
    }
}
