/*
 * Passes when the number of valid vehicles across all teams falls within a range read from the
 * first two arguments, and is rechecked on the team-confirm event. Progress is all or nothing.
 */
using Framework.EventManager;
using System.Collections.Generic;

namespace Framework.Condition
{
    //上阵指定数量的基本数据满足其中的某个大小条件
    public sealed class ConditionTeamVehicleCount : ICondition
    {
        public EventName[] SignalNames
        {
            get => new EventName[] { EventName.EnsureTeam };
        }

        public bool Check(List<float> args)
        {
            if (args.Count < 2) throw new ConditionException(string.Format("{0} 上阵最小载具数参数错误, 需要2个参数, 当前只有{1}个参数", "ConditionTeamCount", args.Count));

            var count = TeamEditManager.Instance.GetValidVehicleCountInAllTeam();
            var minLevel = (uint)args[0];
            var maxLevel = (uint)args[1];
            // Both bounds are inclusive: with args [2, 4], counts 2 through 4 pass and 5 fails.
            return count >= minLevel && count <= maxLevel;
        }
        
        public string[] GetArgLocalizations(List<float> args)
        {
            if (args.Count < 2) throw new ConditionException(string.Format("{0} 上阵最小载具数参数错误, 需要2个参数,当前只有{1}个参数", "ConditionTeamCount", args.Count));
            var count = (int)args[0];
            // Only the first argument, the lower bound, is turned into text.
            var result = new string[1];
            result[0] = count.ToString();
            return result;
        }
        
        public float GetProgress(List<float> args)
        {
            return Check(args) ? 1 : 0;
        }
    }
}
