using System.Collections.Generic;
using cfg.BuffCfg;
using GamePlay.Fight.Weapon;
using Gameplay.Unit;

namespace Gameplay.Buff
{
    /// <summary>A lasting effect on a unit: applied when added, undone when removed, gone when its time runs out (a duration of 0 lasts until removed).</summary>
    public abstract class BaseBuff
    {
        public GameUnit owner;
        public GameUnit creator;
        /// <summary>The buff's row in the Buff table (null for buffs made in code, like the retreat).</summary>
        public DataBuff configData;
        public virtual EBuffType buffType => configData != null ? configData.BuffType : EBuffType.None;
        public float duration;
        public float passTime;

        protected BaseBuff() { }

        protected BaseBuff(GameUnit creator, float duration)
        {
            this.creator = creator;
            this.duration = duration;
        }

        /// <summary>Takes the buff's config row: its duration and parameters.</summary>
        internal void Init(GameUnit creator, DataBuff config)
        {
            this.creator = creator;
            configData = config;
            duration = config.Duration;
            _OnInit();
        }

        internal void Add(GameUnit unit) { owner = unit; _OnAdd(); }
        internal void Remove() => _OnRemove();
        protected virtual void _OnInit() { }
        /// <summary>The config's float parameter at index, 0 when the config has none there.</summary>
        protected float _TryGetFloatParam(int index) =>
            configData != null && index >= 0 && index < configData.FloatParams.Count ? configData.FloatParams[index] : 0f;
        protected virtual void _OnAdd() { }
        protected virtual void _OnRemove() { }
        public virtual void OnRetreat() { }
        public virtual void OnUseSkill() { }
        public virtual void OnAfterUseSkill() { }
        public virtual void OnMoveSpeedUp() { }
    }

    /// <summary>Makes the buffs of the Buff table's rows, by their kind.</summary>
    public class BuffManager
    {
        public static readonly BuffManager instance = new BuffManager();

        /// <summary>A new buff from the row, its creator the weapon's owner (none for a null weapon); null when the row or its kind is unknown.</summary>
        public BaseBuff CreateBuffById(UnitWeaponData creatorWeapon, int buffId)
        {
            var config = TableManager.Instance.Tables.Buff.GetOrDefault(buffId);
            BaseBuff buff = config?.BuffType switch
            {
                EBuffType.PropChange => new BuffChangeProp(),
                EBuffType.AddCriticalRateFromContinueAttack => new BuffAddCriticalRateFromContinueAttack(),
                EBuffType.AddFinalDamageFromContinueAttack => new BuffAddFinalDamageFromContinueAttack(),
                _ => null,
            };
            if (buff == null) { DebugUtil.LogError("no buff {0}", buffId); return null; }
            buff.Init(creatorWeapon?.owner, config);
            return buff;
        }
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
            if (buff.configData != null) _owner.Log($"gets buff {buff.configData.ID} ({buff.buffType})");
        }

        public void RemoveBuff(BaseBuff buff)
        {
            if (!_buffs.Remove(buff)) return;
            buff.Remove();
            if (buff.configData != null) _owner.Log($"loses buff {buff.configData.ID} ({buff.buffType})");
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
        public void TriggerBuffSetMoveSpeedUp() { foreach (var buff in _buffs.ToArray()) buff.OnMoveSpeedUp(); }

        /// <summary>Adds the buff of the Buff table's row; false when there is no such row.</summary>
        public bool AddBuffById(int buffId)
        {
            var buff = BuffManager.instance.CreateBuffById(null, buffId);
            if (buff == null) return false;
            AddBuff(buff);
            return true;
        }

        /// <summary>Removes the first buff made from the row (every one of them with removeAll).</summary>
        public void RemoveBuffById(int buffId, bool removeAll)
        {
            foreach (var buff in _buffs.FindAll(b => b.configData != null && b.configData.ID == buffId))
            {
                RemoveBuff(buff);
                if (!removeAll) return;
            }
        }

        public bool CheckHasBuffId(int buffId) => _buffs.Exists(b => b.configData != null && b.configData.ID == buffId);
    }
}
