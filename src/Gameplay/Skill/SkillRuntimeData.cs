/*
 * Runtime wrapper for one skill. It holds the config record and the logic data, and logicData must
 * be assigned separately from the constructor. The remaining-cooldown property always returns 0.
 */
using cfg;

namespace Gameplay.Skill
{
    public class SkillRuntimeData
    {
        public readonly cfg.SkillCfg.DataSkill configData;
        public SkillLogicData logicData;

        /// <summary>
        /// 当前剩余CD时间
        /// </summary>
        public float remainCDTime => 0;

        public SkillRuntimeData(cfg.SkillCfg.DataSkill configData)
        {
            this.configData = configData;
        }
    }
}
