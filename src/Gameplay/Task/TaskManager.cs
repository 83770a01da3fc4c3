using System.Collections.Generic;
using System.Linq;
using cfg;
using cfg.ActorCfg;
using cfg.item;
using Gameplay.Common;
using Gameplay.Net;
using NORSANIX;

namespace Gameplay
{
    public enum FunctionType { DayTask = 1, WeekTask = 2, AchievementTask = 3, Achievement = 4 }
    public enum TaskSubType { None = 0, Battle = 1, Growth = 2, Collection = 3, 五一庆典 = 4 }
    public enum TaskActivityType { None = 0, DayChallenge = 1, WeekChallenge = 2, AchievementChallenge = 3 }

    /// <summary>One reward of a task: the item and how many.</summary>
    public class RewardItem
    {
        public int ID;
        public int Count;
        public DataItem Data;
    }

    /// <summary>A task as the server reports it: its row, its state and its rewards.</summary>
    public class TaskInfo
    {
        public int TaskID;
        public TaskState Status;
        public DataTask Cfg;
        public List<RewardItem> ItemList = new List<RewardItem>();
    }

    /// <summary>The tasks of one list (daily, weekly, achievements), in the order of the table.</summary>
    public class TaskMap
    {
        public FunctionType Key;
        public List<TaskInfo> List = new List<TaskInfo>();
        public int Count() => List.Count;
    }

    /// <summary>
    /// The player's tasks, kept from the server's G_Clt_ActorTask: their states, the counters their
    /// progress is read from, one red point per list (the tasks that can be claimed), the activity
    /// milestones, and the claim requests.
    /// </summary>
    public class TaskManager : Singlenton<TaskManager>
    {
        readonly Dictionary<uint, uint> _counts = new Dictionary<uint, uint>();
        public Dictionary<FunctionType, TaskMap> TaskDic { get; } = new Dictionary<FunctionType, TaskMap>();
        public Dictionary<FunctionType, RedPointNode> RedPointNodes { get; } = new Dictionary<FunctionType, RedPointNode>();

        TaskManager()
        {
            foreach (FunctionType type in System.Enum.GetValues(typeof(FunctionType)))
            {
                TaskDic[type] = new TaskMap { Key = type };
                RedPointNodes[type] = new RedPointNodeTask(type);
            }
        }

        public TaskMap GetTaskMap(FunctionType type) => TaskDic.TryGetValue(type, out var map) ? map : null;

        /// <summary>Applies the server's task push, then recounts the red points and tells the windows.</summary>
        public void OnActorTask(G_Clt_ActorTask pb)
        {
            if (pb.IsAll)
            {
                _counts.Clear();
                foreach (var map in TaskDic.Values) map.List.Clear();
            }
            foreach (var count in pb.Counts) _counts[count.Id] = count.Count;
            foreach (var info in pb.Infos)
            {
                var row = TableManager.Instance.Tables.Task.GetOrDefault((int)info.Id);
                if (row == null) { DebugUtil.LogError("TaskManager: no task {0}", info.Id); continue; }
                var map = TaskDic[row.Type];
                var task = map.List.Find(t => t.TaskID == row.ID);
                if (task == null)
                {
                    task = new TaskInfo { TaskID = row.ID, Cfg = row };
                    foreach (var reward in row.Rewards)
                        task.ItemList.Add(new RewardItem { ID = reward.Id, Count = reward.Count, Data = TableManager.Instance.Tables.Item.GetOrDefault(reward.Id) });
                    map.List.Add(task);
                    map.List.Sort((a, b) => a.TaskID.CompareTo(b.TaskID));
                }
                task.Status = (TaskState)info.Status;
            }
            foreach (var node in RedPointNodes.Values) node.Refresh();
            EventManager.Instance.Send(EventManager.EventName.SdTaskUpdateEnd);
        }

        /// <summary>A task's progress (its counter) and target (its first check parameter).</summary>
        public void SetTaskRequestCount(TaskInfo task, out uint progress, out uint target)
        {
            target = (uint)task.Cfg.CheckParam1;
            progress = task.Status >= TaskState.Available ? target : (_counts.TryGetValue((uint)task.Cfg.CountID, out var c) ? c : 0);
        }

        public bool CheckCanGetAll(FunctionType type) => GetTaskMap(type)?.List.Exists(t => t.Status == TaskState.Available) == true;

        public void ClaimTaskReward(int taskId) => NetHelper.ClaimTask((uint)taskId);

        /// <summary>Claims every finished task of the lists that have one, in one request.</summary>
        public void ClaimTaskTypeRewards(params FunctionType[] types)
        {
            var due = types.Where(CheckCanGetAll).ToList();
            if (due.Count > 0) NetHelper.ClaimAllTasks(due.Select(t => (uint)t));
        }

        public List<TaskInfo> GetActivityAchieveList() => TaskDic[FunctionType.Achievement].List;

        /// <summary>The milestones of an activity, by score.</summary>
        public List<DataTaskActivity> GetActivityList(TaskActivityType type) =>
            TableManager.Instance.Tables.TaskActivity.DataList.Where(a => a.Type == type).OrderBy(a => a.Score).ToList();

        /// <summary>The activity points gathered: the count of the activity's item.</summary>
        public int GetCurTaskActivity(TaskActivityType type)
        {
            var data = GLConfig.Inst.data;
            int item = type == TaskActivityType.DayChallenge ? data.DailyTaskActivityItem : type == TaskActivityType.WeekChallenge ? data.WeeklyTaskActivityItem : 0;
            return item == 0 ? 0 : (int)Actor.Instance.Item.GetItemCount(item);
        }

        public int GetMaxTaskActivity(TaskActivityType type, int index) => GetActivityList(type)[index].Score;
        public ItemCounts GetTaskActivityRewardItem(TaskActivityType type, int index) => GetActivityList(type)[index].Reward;
        public int GetActivityID(TaskActivityType type, int index) => GetActivityList(type)[index].ID;
    }

    /// <summary>A task list's red point: the tasks that can be claimed.</summary>
    public class RedPointNodeTask : RedPointNode
    {
        readonly FunctionType _type;
        public RedPointNodeTask(FunctionType type) : base(30000 + (int)type) => _type = type;
        protected override int GetCount() => TaskManager.Instance.GetTaskMap(_type)?.List.Count(t => t.Status == TaskState.Available) ?? 0;
    }
}

namespace cfg
{
    /// <summary>A task: its list, its kind, its text and the counter and target its progress is read from.</summary>
    public class DataTask
    {
        public int ID;
        public Gameplay.FunctionType Type;
        public Gameplay.TaskSubType SubType;
        public string Describe;
        public int CountID;
        public int CheckParam1, CheckParam2, CheckParam3;
        public List<ItemCounts> Rewards = new List<ItemCounts>();
    }

    /// <summary>An activity milestone: the score it is reached at and its reward.</summary>
    public class DataTaskActivity
    {
        public int ID;
        public Gameplay.TaskActivityType Type;
        public int Score;
        public ItemCounts Reward;
    }
}
