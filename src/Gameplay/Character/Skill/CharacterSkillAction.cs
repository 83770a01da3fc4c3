using Gameplay.Skill;

namespace Gameplay.Character.Skill
{
    /// <summary>
    /// One timed action of a skill in use: it fires once when the skill's time reaches its trigger
    /// time. Ending actions end the skill (SKILL_END) or its pause (PAUSE_END); the others are
    /// logged by their owner.
    /// </summary>
    public class CharacterSkillAction
    {
        public SkillLogicActionData actionData;
        public ISkillState skill;
        public float triggerTime;
        public bool isTriggered { get; private set; }

        public virtual void Prepare() => isTriggered = false;

        public void LogicUpdate(float passTime)
        {
            if (isTriggered || passTime < triggerTime) return;
            isTriggered = true;
            _OnTrigger();
        }

        protected virtual void _OnTrigger()
        {
            switch (actionData.actionType)
            {
                case ESkillActionType.SKILL_END: skill.readySkillEnd = true; break;
                case ESkillActionType.PAUSE_END: skill.readyPauseEnd = true; break;
                default: skill.GetOwner().Log($"skill action {SkillLogicActionData.GetActionName(actionData.actionType)} {actionData.id}"); break;
            }
        }
    }
}
