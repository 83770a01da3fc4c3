using System.Collections.Generic;
using Gameplay.Unit;

namespace Gameplay.Skill
{
    /// <summary>A unit's skill: its config and logic, and its owner.</summary>
    public class SkillHandle
    {
        public readonly GameUnit owner;
        public readonly SkillRuntimeData runtimeData;

        public SkillHandle(GameUnit owner, SkillRuntimeData runtimeData)
        {
            this.owner = owner;
            this.runtimeData = runtimeData;
        }

        /// <summary>The skill's state is over (whether it ran out or was cut short).</summary>
        public void TriggerSkillEnd() => owner.Log($"ends skill {runtimeData.configData.ID}");
    }

    /// <summary>The skills of one unit: positiveSkill is the one the player or AI uses.</summary>
    public class UnitSkillManager
    {
        public SkillHandle positiveSkill;
    }

    /// <summary>The screen effects of skills in use.</summary>
    public class SkillScreenEffect
    {
        public readonly SkillHighLightManager highLightManager = new SkillHighLightManager();
    }

    /// <summary>The skills of every unit in the fight, and the screen effects they make.</summary>
    public class SkillManager
    {
        public static readonly SkillManager instance = new SkillManager();
        public readonly SkillScreenEffect screenEffect = new SkillScreenEffect();
        readonly Dictionary<GameUnit, UnitSkillManager> _units = new Dictionary<GameUnit, UnitSkillManager>();

        public UnitSkillManager GetUnitSkillManager(GameUnit unit)
        {
            if (!_units.TryGetValue(unit, out var manager)) _units[unit] = manager = new UnitSkillManager();
            return manager;
        }
    }
}
