using System.Collections.Generic;

namespace cfg
{
    public partial class Tables
    {
        public Table<int, SkillCfg.DataSkill> Skill { get; } = new Table<int, SkillCfg.DataSkill>("Skill", r => r.ID);
        public Table<int, Gameplay.Skill.SkillLogicData> SkillLogic { get; } = new Table<int, Gameplay.Skill.SkillLogicData>("SkillLogic", r => r.skillId);
        public Table<int, Gameplay.Skill.EmitBulletConfigData> EmitBullet { get; } = new Table<int, Gameplay.Skill.EmitBulletConfigData>("EmitBullet", r => r.id);
        public Table<int, Gameplay.Skill.PlayAudioConfigData> PlayAudio { get; } = new Table<int, Gameplay.Skill.PlayAudioConfigData>("PlayAudio", r => r.id);
        public Table<int, Gameplay.Skill.PlayEffectConfigData> PlayEffect { get; } = new Table<int, Gameplay.Skill.PlayEffectConfigData>("PlayEffect", r => r.id);
        public Table<int, SkillCfg.DataBullet> Bullet { get; } = new Table<int, SkillCfg.DataBullet>("Bullet", r => r.ID);
        public Table<int, BuffCfg.DataBuff> Buff { get; } = new Table<int, BuffCfg.DataBuff>("Buff", r => r.ID);
        public Table<int, FightCfg.DataEnvironment> EnviormentConfig { get; } = new Table<int, FightCfg.DataEnvironment>("EnviormentConfig", r => r.ID);
        public Table<int, FightCfg.DataEnvironment> WeatherConfig { get; } = new Table<int, FightCfg.DataEnvironment>("WeatherConfig", r => r.ID);
        public Table<int, FightCfg.DataEnvironment> DayNightProp { get; } = new Table<int, FightCfg.DataEnvironment>("DayNightProp", r => r.ID);
    }
}

namespace cfg.SkillCfg
{
    /// <summary>What refills a charged skill.</summary>
    public enum EChargeType { None, Time, NormalAttack, BeAttack }

    /// <summary>What a skill's bullet does to each unit it hits: damage, morale damage, a buff; HitArea widens the hit to the cells around the target (0: the target only).</summary>
    public class DataBullet
    {
        public int ID;
        public int Damage;
        public int MoraleDamage;
        public int BuffId;
        public int HitArea;
    }
}

namespace cfg.BuffCfg
{
    /// <summary>A buff: its kind, how long it lasts (0: until removed), and for PropChange the stats it changes with their values.</summary>
    public class DataBuff
    {
        /// <summary>How the buff is shown: its icon and its name picture (empty: none).</summary>
        public string BuffDisplayIcon = "", BuffDesc = "";
        public int ID;
        public EBuffType BuffType;
        public float Duration;
        public List<EPropType> PorpParams = new List<EPropType>();
        public List<float> FloatParams = new List<float>();
    }

    /// <summary>The unit stats a PropChange buff changes ("Scale" kinds are fractions of the base value).</summary>
    public enum EPropType
    {
        None, MoveSpeed, MoveSpeedScale, BeDamageScale, DamageScale, NormalMoraleScale, BeMoraleScale, Attack, AttackScale,
        Defense, DefenseScale, NormalShootCdScale, MoveAndShoot, NormalAttackDistanceScale, NormalAttackDistanceAdd,
        SkillDistanceScale, ReloadScale, MoraleRecoverScale, DamageScaleForVehicle, IgnoreShieldRate, IgnoreDebuffRate,
        MaxBulletCountAdd, MaxBulletCountScale, LastBulletDamageScale, DamageScaleForHuman, SkillCdReduceScale,
        MoraleAttackAdd, MoraleAttackScale, AttackEndTime, AttackEndTimeScale, HitRateScale, HitRateValue, HitRateValueScale,
        ComboScale, DodgeRateScale, BattleTurnSpeedAdd, BattleTurnSpeedScale, CoverStrengthAdd, CoverStrengthScale,
        BeCureScaleAdd, BeCureScaleScale, ShieldAdd, ShieldScale, MoveAttackScaleAdd, MoveAttackScaleScale, CriticalRate,
        CriticalDamageScale, SearchDistanceAdd, SearchDistanceScale, WeaponRaiseAndTrunSpeed, WeaponRaiseAndTrunSpeedScale,
        LightUpDistance, DamageScaleForShield, AttackIgnoreDefensePercent, UnitStandDamageScale, NormalDamageFinalScale,
        AutoRecoverShieldScale,
    }
}

namespace cfg.FightCfg
{
    public enum ELevelTerrainType { Plain = 0, Desert = 1, Snow = 2, Sea = 3 }
    public enum WeatherType { Sunny = 0, Rain = 1, Fog = 2, Sandstorm = 3 }
    public enum DayNightType { Day = 0, Dusk = 1, Night = 2 }

    /// <summary>A terrain, weather or time of day: the buffs every unit gets in it.</summary>
    public class DataEnvironment
    {
        public int ID;
        public string Name;
        public List<int> BuffIds = new List<int>();
    }
}
