namespace cfg
{
    public partial class Tables
    {
        public Table<int, LevelCfg.DataLevel> Level { get; } = new Table<int, LevelCfg.DataLevel>("Level", r => r.Id);
    }
}

namespace cfg.LevelCfg
{
    /// <summary>A level: its map file (Resources/Map) and its data file (Resources/Level).</summary>
    public partial class DataLevel
    {
        public int Id;
        public string Name;
        public string Map;
        public string Data;
        public bool KeepEscape;
        public bool IsPvP;
        public System.Collections.Generic.List<int> LevelBuffSelf = new System.Collections.Generic.List<int>(), LevelBuffEnemy = new System.Collections.Generic.List<int>();
        public cfg.FightCfg.WeatherType LevelWeather;
        public cfg.FightCfg.DayNightType LevelTime;
    }

    /// <summary>Kinds of unit; several names stand for one kind.</summary>
    public enum EGameUnitType
    {
        Character = 1, CHARACTOR = Character, DEFAULT = Character, Enum_Player = Character, TEAM_PLAYER = Character,
        Vehicle = 2, VEHICLE = Vehicle, SHIP = Vehicle,
        Build = 3, Enum_Castle = Build,
        Summon = 4,
        GuardBattle = 5,
        skill = 6,
    }

    public enum EGameUnitTroopType { Self = 0, Enemy = 1, Neutral = 2, Passerby = 3 }
}

namespace cfg.CharacterCfg
{
    public enum Ejob { None = 0, Player = 1, Monster = 2, Scout = 3 }
}

namespace cfg.BuffCfg
{
    public enum EBuffType { None = 0, Retreat = 1,
        PropChange = 2, AddCriticalRateFromContinueAttack = 3, AddFinalDamageFromContinueAttack = 4 }
}

namespace cfg.SkillCfg
{
    /// <summary>A skill: how its state runs (SkillActionId), its areas, and the ids its actions refer to.</summary>
    public class DataSkill
    {
        public int ID;
        public int SkillActionId;
        public bool IsEmitToFloor;
        public int ShowAreaId;
        public int InfluenceAreaId;
        /// <summary>Seconds before the skill can be used again.</summary>
        public float CD;
        public System.Collections.Generic.List<int> ReferIds = new System.Collections.Generic.List<int>();
        public ETargetType TargetType;
        public float ReleaseArea;
    }
}
