/*
 * Passes when enough characters across all teams meet minimum break, awake and character levels,
 * and is rechecked on the team-confirm event. Check reads the required count and three thresholds
 * from the arguments, stores the thresholds in fields and asks the team manager for the matching
 * count. Progress is all or nothing.
 */
using Cfg;
using Framework.EventManager;
using System.Collections.Generic;

namespace Framework.Condition
{
    //角色上阵满足指定培养层级数量条件
    public sealed class ConditionTeamTrainingLevel : ICondition
    {
        /// <summary>
        /// These thresholds are overwritten on each Check call, and CheckIsCorrect compares against
        /// whatever the last call stored.
        /// </summary>
        int breakLevel; //突破等级
        int awakeLevel; //觉醒等级
        int level;      //角色等级
        
        public EventName[] SignalNames
        {
            get => new EventName[] { EventName.EnsureTeam };
        }
        
        public bool Check(List<float> args)
        {
            if (args.Count < 4) throw new ConditionException(string.Format("{0}上阵角色培养等级参数错误, 需要4个参数, 当前只有{1}个参数", "ConditionTeamTrainingLevel", args.Count));

            // The float arguments are truncated toward zero, so 2.9 becomes 2.
            int count = (int)args[0];
            this.breakLevel = (int)args[1];
            this.awakeLevel = (int)args[2];
            this.level = (int)args[3];
            int currCount = TeamEditManager.Instance.GetCharacterCorrectCountInAllTeam(this.breakLevel, this.awakeLevel, this.level); 
            // With args [3, 1, 0, 40], three qualifying characters pass and two fail.
            return currCount >= count;
        }

        public string[] GetArgLocalizations(List<float> args)
        {
            if (args.Count < 4) throw new ConditionException(string.Format("{0}上阵角色培养等级参数错误, 需要4个参数, 当前只有{1}个参数", "ConditionTeamTrainingLevel", args.Count));

            var count = (int)args[0]; 
            var profession = (int)args[1];
            
            // Only the first two arguments become text; args[2] and args[3] are not included.
            var result = new string[2];
            result[0] = count.ToString();
            result[1] = profession.ToString();
            return result;
        }
        
        bool CheckIsCorrect(uint id)
        {
            if (CharacterDataInfoManager.Instance.DataDic.TryGetValue(id, out var info))
            {
                // A character qualifies only when every level reaches its threshold, and an
                // unknown id fails.
                if ((info.BreakLevel < this.breakLevel || info.AwakeLevel < this.awakeLevel) || info.Level < this.level)
                    return false;
                return true;
            }
            return false;
        }
        public float GetProgress(List<float> args)
        {
            return Check(args) ? 1 : 0;
        }
    }
}
