using System.Collections.Generic;

namespace cfg
{
    public partial class Tables
    {
        public Table<int, LevelCfg.DataChapter> Chapter { get; } = new Table<int, LevelCfg.DataChapter>("Chapter", r => r.Id);
        public Table<int, DataTeam> Team { get; } = new Table<int, DataTeam>("Team", r => r.Id);
        public Table<int, DataPlayerSkill> PlayerSkillConfig { get; } = new Table<int, DataPlayerSkill>("PlayerSkill", r => r.ID);
        public Table<int, DialogueCfg.DataDialogue> Dialogue { get; } = new Table<int, DialogueCfg.DataDialogue>("Dialogue", r => r.Id);
        public Table<int, CharacterCfg.DataJobAttri> JobAttri { get; } = new Table<int, CharacterCfg.DataJobAttri>("JobAttri", r => r.ID);
        public Table<int, CharacterCfg.DataCharacterAttri> CharacterAttri { get; } = new Table<int, CharacterCfg.DataCharacterAttri>("CharacterAttri", r => r.ID);
        public Table<int, FightCfg.DataFightNPC> FightNPCConfig { get; } = new Table<int, FightCfg.DataFightNPC>("FightNPC", r => r.ID);
        public Table<int, DataCharacterName> CharacterName { get; } = new Table<int, DataCharacterName>("CharacterName", r => r.Id);
        readonly Table<int, DataGlobalConfig> _globalConfig = new Table<int, DataGlobalConfig>("GlobalConfig", r => 0);
        /// <summary>The one row of game-wide settings.</summary>
        public DataGlobalConfig GlobalConfig => _globalConfig.DataList[0];
    }

    /// <summary>A starting team: its name and its members (unit ids of the levels' own troop).</summary>
    public class DataTeam
    {
        public int Id;
        public string Name;
        public List<uint> Characters = new List<uint>();
    }

    /// <summary>A commander skill of the fight HUD.</summary>
    public class DataPlayerSkill
    {
        public int ID;
        public string IconPath;
    }

    public class DataCharacterName
    {
        public int Id;
        public string Name;
    }

    public class DataGlobalConfig
    {
        public int FirstTimeFlowFight2Id, FirstTimeFlowFight3Id, FirstTimeFlowFight4Id;
        /// <summary>The commander skills on the fight HUD (0: an empty slot).</summary>
        public int[] CommandSkillIDs = new int[3];
    }

    /// <summary>Where a jump leads.</summary>
    public enum JumpFuncType { None, FightLevel2 }
}

namespace cfg.CharacterCfg
{
    /// <summary>A job: its icon (IconPath has a {0} slot for the size), name and description keys.</summary>
    public class DataJobAttri
    {
        public int ID;
        public string IconPath;
        public string DisplayName;
        public string Desc;
    }

    /// <summary>A character: the role it belongs to and its job.</summary>
    public class DataCharacterAttri
    {
        public int ID;
        public uint RoleID;
        public Ejob Job;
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

namespace cfg.item
{
    public class ItemCounts
    {
        public int Id;
        public int Count;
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
