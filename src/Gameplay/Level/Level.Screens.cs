using System.Globalization;
using cfg.LevelCfg;

namespace Gameplay.Level
{
    /// <summary>A task of a level: its condition as a condition name and its numbers ("ConditionDefenceTime 60").</summary>
    public class LevelTask
    {
        public string TaskCondition;
    }

    public partial class Level
    {
        /// <summary>What troop 0 must do to win, as a condition.</summary>
        public LevelTask SuccessTask
        {
            get
            {
                var data = GetLevelData();
                switch (data.winType)
                {
                    case LevelData.EWinType.Survive: return new LevelTask { TaskCondition = "ConditionDefenceTime " + data.winTime.ToString(CultureInfo.InvariantCulture) };
                    case LevelData.EWinType.Reach: return new LevelTask { TaskCondition = "ConditionReachCell " + data.winCell };
                    default: return new LevelTask { TaskCondition = "ConditionKillAll" };
                }
            }
        }

        /// <summary>Seconds the fight has been held.</summary>
        public float defenseTime => LevelTime;
    }

    /// <summary>A chapter of levels, and the energy spent on it this week.</summary>
    public class ChapterInfo
    {
        public DataChapter Cfg { get; }
        public int WeeklyEnergyCount;
        public ChapterInfo(DataChapter cfg) { Cfg = cfg; }
    }

    public partial class LevelInfo
    {
        ChapterInfo _chapter;
        public ChapterInfo ChapterInfo => _chapter ??= new ChapterInfo(TableManager.Instance.Tables.Chapter.GetOrDefault(Cfg.ChapterId) ?? new DataChapter { Id = Cfg.ChapterId });
    }
}
