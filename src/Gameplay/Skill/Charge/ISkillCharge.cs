using cfg.SkillCfg;
using Gameplay.Pause;

namespace Gameplay.Skill.Charge
{
    /// <summary>
    /// Charge contract with several triggers that add charge (time, normal attack, being attacked)
    /// and one that spends it (TriggerUse).
    /// </summary>
    public interface ISkillCharge
    {
        /// <summary>
        /// Current stored charges. InitCount overrides it directly.
        /// </summary>
        public int nowStoreCount { get; }

        /// <summary>
        /// 充能进度 采用新机制后暂时不使用
        /// </summary>
        public float chargeProgress { get; }

        /// <summary>
        /// EChargeType comes from the generated cfg.SkillCfg config types.
        /// </summary>
        public EChargeType chargeType { get; }

        /// <summary>
        /// 使用了一次蓄力技能
        /// </summary>
        public void TriggerUse();

        /// <summary>
        /// 计时变化充能进度
        /// </summary>
        /// <param name="dt"></param>
        public void TriggerTimeChange(float dt);

        /// <summary>
        /// 普攻触发充能
        /// </summary>
        public void TriggerNormalAttack();

        /// <summary>
        /// 被攻击充能
        /// </summary>
        public void TriggerBeAttack();

        /// <summary>
        /// 强制初始化次数
        /// </summary>
        /// <param name="setCount"></param>
        public void InitCount(int setCount);
    }
}
