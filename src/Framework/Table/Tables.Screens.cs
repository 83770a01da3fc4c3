using System.Collections.Generic;

namespace cfg
{
    public partial class Tables
    {
        public Table<int, LevelCfg.DataChapter> Chapter { get; } = new Table<int, LevelCfg.DataChapter>("Chapter", r => r.Id);
        public Table<int, DataPlayerSkill> PlayerSkillConfig { get; } = new Table<int, DataPlayerSkill>("PlayerSkill", r => r.ID);
        public Table<int, DialogueCfg.DataDialogue> Dialogue { get; } = new Table<int, DialogueCfg.DataDialogue>("Dialogue", r => r.Id);
        public Table<int, FightCfg.DataFightNPC> FightNPCConfig { get; } = new Table<int, FightCfg.DataFightNPC>("FightNPC", r => r.ID);
    }

    /// <summary>A commander skill of the fight HUD.</summary>
    public class DataPlayerSkill
    {
        public int ID;
        public string IconPath;
    }

}

namespace cfg.FightCfg
{
    /// <summary>A fighter that is not the player's: its portrait and job.</summary>
    public class DataFightNPC
    {
        public int ID;
        public int ConfigId;
        public CharacterCfg.Ejob Job;
    }
}

namespace cfg.LevelCfg
{
    public enum E_ChapterType { _1 = 1, _2, _3, _4, _5 }

    public class DataChapter
    {
        public int Id;
        public E_ChapterType Type;
        public int EnergyMaxCount;
    }

    public partial class DataLevel
    {
        public int ChapterId;
        public List<item.ItemCounts> CostItems = new List<item.ItemCounts>();
        /// <summary>Rewards of a win: the first clear, every clear, and each star.</summary>
        public List<item.ItemCounts> FirstRewards = new List<item.ItemCounts>();
        public List<item.ItemCounts> NormalRewards = new List<item.ItemCounts>();
        public List<item.ItemCounts> StarRewards = new List<item.ItemCounts>();
    }
}

namespace cfg.DialogueCfg
{
    public enum E_DialogueType { Burn, ActiveTogatherAttack, _22 = 22, _25 = 25 }

    /// <summary>A line a character says: its text and its voice.</summary>
    public class DataDialogue
    {
        public int Id;
        public int CharacterId;
        public E_DialogueType Type;
        public string Text;
        public string AudioKey;
    }
}
