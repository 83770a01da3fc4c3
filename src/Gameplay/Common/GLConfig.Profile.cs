using System.Collections.Generic;

namespace Gameplay.Common
{
    public partial class GLConfig
    {
        public DataConfig data = new DataConfig();
        public TaskConfig Task = new TaskConfig();

        /// <summary>Item ids of the currencies and of the task activity points.</summary>
        public partial class DataConfig
        {
            public int DiamondItemId = 1001;
            public int GoldItemId = 1002;
            public int DailyTaskActivityItem = 11;
            public int WeeklyTaskActivityItem = 12;
        }

        public partial class TaskConfig
        {
            /// <summary>The tags of the achievement tab; None shows every kind.</summary>
            public List<TaskSubType> DisplayInMissonAchievementTabs = new List<TaskSubType> { TaskSubType.None, TaskSubType.Battle, TaskSubType.Growth, TaskSubType.Collection };
        }
    }
}
