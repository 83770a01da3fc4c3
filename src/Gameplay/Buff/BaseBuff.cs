using System.Collections.Generic;
using cfg.BuffCfg;
using Gameplay.Unit;

namespace Gameplay.Buff
{
    /// <summary>A lasting effect on a unit: applied when added, undone when removed, gone when its time runs out (a duration of 0 lasts until removed).</summary>
    public abstract class BaseBuff
    {
        public GameUnit owner;
        public GameUnit creator;
        public abstract EBuffType buffType { get; }
        public float duration;
        public float passTime;
        public DataBuff configData = new DataBuff();

        protected BaseBuff(GameUnit creator, float duration)
        {
            this.creator = creator;
            this.duration = duration;
        }

        internal void Add(GameUnit unit) { owner = unit; _OnAdd(); }
        internal void Remove() => _OnRemove();
        protected virtual void _OnAdd() { }
        protected virtual void _OnRemove() { }
        public virtual void OnRetreat() { }
        public virtual void OnUseSkill() { }
        public virtual void OnAfterUseSkill() { }
    }

    /// <summary>Morale broken: the unit retreats toward its retreat cell while the buff lasts, and comes back with half its morale.</summary>
    public class StatusBuffRetreat : BaseBuff
    {
        /// <summary>Set once the unit has settled (stayed, been ordered or boarded): retreating again does not make it flee.</summary>
        public bool needNoMove;
        public override EBuffType buffType => EBuffType.Retreat;

        public StatusBuffRetreat(GameUnit creator, float duration) : base(creator, duration) { }

        protected override void _OnAdd()
        {
            owner.statusData.isInRetreat = true;
            owner.controlData.targetEnemy = null;
            owner.Log("retreats");
        }

        protected override void _OnRemove()
        {
            owner.statusData.isInRetreat = false;
            owner.aliveData.currentMorale = owner.aliveData.maxMorale / 2;
            owner.Log("rallies");
        }
    }

    /// <summary>The buffs on a unit.</summary>
    public class UnitBuffManager
    {
        readonly GameUnit _owner;
        readonly List<BaseBuff> _buffs = new List<BaseBuff>();

        public UnitBuffManager(GameUnit owner) { _owner = owner; }

        public void AddBuff(BaseBuff buff)
        {
            _buffs.Add(buff);
            buff.Add(_owner);
        }

        public void RemoveBuff(BaseBuff buff)
        {
            if (_buffs.Remove(buff)) buff.Remove();
        }

        public BaseBuff GetBuffByType(EBuffType type) => _buffs.Find(b => b.buffType == type);

        public void LogicUpdate(float dt)
        {
            foreach (var buff in _buffs.ToArray())
            {
                buff.passTime += dt;
                if (buff.duration > 0 && buff.passTime >= buff.duration) RemoveBuff(buff);
            }
        }

        public void TriggerOnRetreat() { foreach (var buff in _buffs.ToArray()) buff.OnRetreat(); }
        public void TriggerUseSkill() { foreach (var buff in _buffs.ToArray()) buff.OnUseSkill(); }
        public void TriggerAfterUseSkill() { foreach (var buff in _buffs.ToArray()) buff.OnAfterUseSkill(); }
    }
}
