/*
 * Record of one unit or effect object highlighted for a skill, with the unit's previous layer, the
 * highlight type and the skill's user.
 */
using Gameplay.Unit;
using UnityEngine;

namespace Gameplay.Skill
{
    public class SkillHighLightData
    {
        public GameUnit referUnit; //关联单位
        public GameObject referObj; //关联特效(如雷达特效,预警区域特效)

        public int oldLayer; //关联单位原始层级

        public ESkillHighLightType highLightType; //高亮类型

        public GameUnit skillOwner; //所属技能使用者
    }
}
