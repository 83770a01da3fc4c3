/*
 * Holds a skill id together with the list of timed logic actions that make up that skill.
 */
using System.Collections.Generic;
using cfg;

namespace Gameplay.Skill
{
    public class SkillLogicData
    {
        public int skillId;

        public List<SkillLogicActionData> actionList;
    }
}
