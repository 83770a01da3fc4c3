namespace cfg
{
    public partial class Tables
    {
        public Table<int, CharacterCfg.DataJobAttri> JobAttri { get; } = new Table<int, CharacterCfg.DataJobAttri>("JobAttri", r => (int)r.Job);
        public Table<int, CharacterCfg.DataCharacterAttri> CharacterAttri { get; } = new Table<int, CharacterCfg.DataCharacterAttri>("CharacterAttri", r => r.Id);
    }
}

namespace cfg.CharacterCfg
{
    /// <summary>A job: its icon (a path with a {0} slot for the icon set), name and description keys.</summary>
    public class DataJobAttri
    {
        public Ejob Job;
        public string IconPath;
        public string DisplayName;
        public string Desc;
    }

    /// <summary>A character: the role it belongs to (a character row too) and that role's job.</summary>
    public class DataCharacterAttri
    {
        public int Id;
        public int RoleID;
        public Ejob Job;
    }
}
