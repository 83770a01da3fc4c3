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

        /// <summary>Casts the skill at a cell: the owner's state machine takes it up on its next tick.</summary>
        public void Use(int cellIndex)
        {
            owner.controlData.skillCellIndex = cellIndex;
            owner.statusData.isInSkilling = true;
            owner.Log($"uses skill {runtimeData.configData.ID} at cell {cellIndex}");
        }

        /// <summary>The skill's state is over (whether it ran out or was cut short): its highlight goes.</summary>
        public void TriggerSkillEnd()
        {
            SkillManager.instance.screenEffect.highLightManager.Remove(ESkillHighLightType.FromSkill, owner);
            owner.Log($"ends skill {runtimeData.configData.ID}");
        }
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
