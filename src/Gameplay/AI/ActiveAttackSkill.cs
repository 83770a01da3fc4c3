/*
 * Stops the automatic attack AI of the units from GetSelfUnits while the skill runs, and turns it
 * back on when the skill stops.
 */
using Gameplay.Unit;

namespace Gameplay.AI
{
    /// <summary>
    /// 主动攻击技能类
    /// </summary>
    public class ActiveAttackSkill : CommanderSkillBase
    {
        public ActiveAttackSkill(Gameplay.CommanderSkill.CommanderSkillInfo commanderSkillInfo) : base(commanderSkillInfo)
        {
            // With no pre-execute phase and no immediate end, the flag stays cleared for as long
            // as the skill is executing. OnStop queries the units again, so any unit returned at
            // that point gets its flag set back to true.
            CanPreExecuting = false;
            IsImmediatelyEnd = false;
        }

        public override string SkillName => "切换攻击";

        /// <summary>
        /// 执行技能
        /// </summary>
        /// <param name="skillParams">技能参数</param>
        protected override void DoExecute(CommanderSkillParams skillParams)
        {
            var units = GetSelfUnits();
            foreach (var unit in units)
            {
                unit.statusData.isAllowAttackAI = false;
            }
        }

        protected override void OnStop()
        {
            var units = GetSelfUnits();
            foreach (var unit in units)
            {
                unit.statusData.isAllowAttackAI = true;
            }
        }

    }
}
