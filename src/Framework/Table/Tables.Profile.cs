using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace cfg
{
    public partial class Tables
    {
        public Table<int, ActorCfg.DataSign> SignCfg { get; } = new Table<int, ActorCfg.DataSign>("Sign", r => r.ID);
        public Table<int, NoticeDataForDisplay> Notice { get; } = new Table<int, NoticeDataForDisplay>("Notice", r => r.NoticeID);
        public Table<int, ActorCfg.DataActorLevel> ActorLevel { get; } = new Table<int, ActorCfg.DataActorLevel>("ActorLevel", r => r.Level);
        public Table<int, DataMedalConfig> MedalConfig { get; } = new Table<int, DataMedalConfig>("MedalConfig", r => r.ID);
        public Table<int, DataHeadIcon> HeadIcon { get; } = new Table<int, DataHeadIcon>("HeadIcon", r => r.ID);
        public Table<int, DataTask> Task { get; } = new Table<int, DataTask>("Task", r => r.ID);
        public Table<int, DataTaskActivity> TaskActivity { get; } = new Table<int, DataTaskActivity>("TaskActivity", r => r.ID);

        DataGlobalConfig _globalConfig;
        /// <summary>The one row of Resources/Config/GlobalConfig.json.</summary>
        public DataGlobalConfig GlobalConfig => _globalConfig ??=
            JsonConvert.DeserializeObject<DataGlobalConfig>(Resources.Load<TextAsset>("Config/GlobalConfig")?.text ?? "{}");
    }

    public class DataGlobalConfig
    {
        /// <summary>How many times each scrolling notice runs.</summary>
        public int NotificationLoopCount;
        public int FirstTimeFlowFight2Id, FirstTimeFlowFight3Id, FirstTimeFlowFight4Id;
        /// <summary>The commander skills on the fight HUD (0: an empty slot).</summary>
        public int[] CommandSkillIDs = new int[3];
    }

    public class DataMedalConfig
    {
        public int ID;
        public int ItemID;
        public bool IsRepeatGet;
        public string IconPath;
    }

    public class DataHeadIcon
    {
        public int ID;
        public string IconPath;
    }
}

namespace cfg
{
    /// <summary>The function locks: each function opens at a player level.</summary>
    public static partial class FunctionLockCfg
    {
        public enum E_Function { SignInDaily = 1, DayTask = 2, WeekTask = 3, AchievementTask = 4 }

        /// <summary>A function (its Id is its E_Function) opens at a player level.</summary>
        public partial class DataFunctionLock
        {
            public int UnlockLevel;
        }
    }
}

namespace cfg.ActorCfg
{
    /// <summary>A round of the daily sign-in: the reward of each day and the logic counter that keeps the last sign-in time.</summary>
    public class DataSign
    {
        public int ID;
        public int TimeID;
        public List<cfg.item.ItemCounts> Rewards = new List<cfg.item.ItemCounts>();
    }

    /// <summary>A player level: the experience to the next one, the energy cap and the leadership it gives.</summary>
    public class DataActorLevel
    {
        public int Level;
        public int Exp;
        public int MaxEnergy;
        public int Leadership;
    }
}
