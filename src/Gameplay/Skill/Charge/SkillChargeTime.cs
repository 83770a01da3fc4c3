using System;
using cfg.SkillCfg;
using Gameplay.Unit;

namespace Gameplay.Skill.Charge
{
    /// <summary>
    /// A skill charged by time: one charge fills over the skill's cool-down (less the owner's
    /// reduction) and up to maxStoreCount charges are stored; a use spends one. It starts full.
    /// </summary>
    public class SkillChargeTime : ISkillCharge
    {
        readonly GameUnit _owner;
        readonly float _cd;
        readonly int _maxStoreCount;
        float _progress;

        public SkillChargeTime(GameUnit owner, float cd, int maxStoreCount = 1)
        {
            _owner = owner;
            _cd = cd;
            _maxStoreCount = maxStoreCount;
            nowStoreCount = maxStoreCount;
        }

        public int nowStoreCount { get; private set; }
        public float chargeProgress => nowStoreCount >= _maxStoreCount ? 1f : _progress;
        public EChargeType chargeType => EChargeType.Time;

        public void TriggerUse()
        {
            if (nowStoreCount > 0) nowStoreCount--;
        }

        public void TriggerTimeChange(float dt)
        {
            if (nowStoreCount >= _maxStoreCount) return;
            float cycle = _cd * Math.Max(0f, 1f - _owner.fightData.skillCdReduceScale);
            _progress = cycle <= 0 ? 1f : _progress + dt / cycle;
            if (_progress < 1f) return;
            nowStoreCount++;
            _progress = 0;
        }

        /// <summary>Time charge only: attacks do not fill it.</summary>
        public void TriggerNormalAttack() { }

        public void TriggerBeAttack() { }

        public void InitCount(int setCount) => nowStoreCount = Math.Clamp(setCount, 0, _maxStoreCount);
    }
}
