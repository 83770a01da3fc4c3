using System;
using System.Collections.Generic;
using Framework.EventManager;
using Gameplay.Character;
using Gameplay.Level;
using Gameplay.Unit;
using PhxhSDK;

namespace Gameplay.Skill
{
    /// <summary>A unit's skill: its config and logic, its owner and its cool-down.</summary>
    public class SkillHandle
    {
        public readonly GameUnit owner;
        public readonly SkillRuntimeData runtimeData;
        /// <summary>Seconds left before the skill can be used again.</summary>
        public float remainTime { get; private set; }
        /// <summary>The skill's charge (what the HUD's charge display shows): filled over the cool-down.</summary>
        public readonly Charge.ISkillCharge chargeLogic;

        public SkillHandle(GameUnit owner, SkillRuntimeData runtimeData)
        {
            this.owner = owner;
            this.runtimeData = runtimeData;
            chargeLogic = new Charge.SkillChargeTime(owner, runtimeData.configData.CD);
        }

        /// <summary>Cooled down, and the owner alive and free to act (not in a skill, stunned, retreating or aboard).</summary>
        public bool canRelease =>
            remainTime <= 0 && !owner.statusData.isDead && !owner.statusData.isInSkilling && !owner.statusData.isStun
            && !owner.statusData.isInRetreat && !owner.statusData.isInVehicle;

        /// <summary>Casts the skill at a cell: the owner's state machine takes it up on its next tick, and the cool-down (less the owner's reduction) starts.</summary>
        public void Use(int cellIndex)
        {
            owner.controlData.skillCellIndex = cellIndex;
            owner.statusData.isInSkilling = true;
            remainTime = runtimeData.configData.CD * Math.Max(0f, 1f - owner.fightData.skillCdReduceScale);
            chargeLogic.TriggerUse();
            owner.Log($"uses skill {runtimeData.configData.ID} at cell {cellIndex}");
        }

        public void LogicUpdate(float dt)
        {
            if (remainTime > 0) remainTime = Math.Max(0f, remainTime - dt);
            chargeLogic.TriggerTimeChange(dt);
        }

        /// <summary>The skill's state is over (whether it ran out or was cut short): its highlight goes.</summary>
        public void TriggerSkillEnd()
        {
            SkillManager.instance.screenEffect.highLightManager.Remove(ESkillHighLightType.FromSkill, owner);
            owner.Log($"ends skill {runtimeData.configData.ID}");
        }
    }

    /// <summary>The skills of one unit by id: positiveSkill is the one the player or AI uses.</summary>
    public class UnitSkillManager
    {
        public SkillHandle positiveSkill;
        public readonly Dictionary<int, SkillHandle> handleDict = new Dictionary<int, SkillHandle>();
    }

    /// <summary>The screen effects of skills in use: the highlighted units and the cover that dims the rest while troop 0 casts.</summary>
    public class SkillScreenEffect
    {
        public const float CoverFadeTime = 0.2f, CoverAlpha = 0.6f;
        public readonly SkillHighLightManager highLightManager = new SkillHighLightManager();
        SkillCover _cover;
        bool _covered;

        public void LogicUpdate(float dt, bool needCover)
        {
            if (needCover != _covered)
            {
                _covered = needCover;
                _cover ??= new SkillCover();
                if (needCover) _cover.FadeIn(CoverFadeTime, CoverAlpha);
                else _cover.FadeOut(CoverFadeTime);
            }
            _cover?.LogicUpdate(dt);
        }

        public void Clear()
        {
            highLightManager.Clear();
            if (_covered) _cover.FadeOut(0);
            _covered = false;
        }
    }

    /// <summary>
    /// The skills of every unit in the fight and the screen effects they make. A skill is used
    /// through UseSkill: while the level is paused the use is cached (OnCacheSkill) and sent
    /// again on resume; otherwise it goes out as OnUseSkill, which casts it when it can be
    /// released.
    /// </summary>
    public class SkillManager
    {
        public static readonly SkillManager instance = new SkillManager();
        public readonly SkillScreenEffect screenEffect = new SkillScreenEffect();
        readonly Dictionary<GameUnit, UnitSkillManager> _units = new Dictionary<GameUnit, UnitSkillManager>();
        Level.Level _level;
        /// <summary>The unit whose AI cast the skill in use (cleared by the AI once that unit's skill is over).</summary>
        public GameUnit inSkillingUnitAI;

        /// <summary>A unit of the fight is casting under the skill cover.</summary>
        public bool needSkillCover => GameUnitManager.instance.infightUnits.unitList.Exists(u => u.statusData.needSkillCover);

        public UnitSkillManager GetUnitSkillManager(GameUnit unit)
        {
            if (!_units.TryGetValue(unit, out var manager)) _units[unit] = manager = new UnitSkillManager();
            return manager;
        }

        /// <summary>Gives the unit the skill of the Skill table's row, with its logic from the SkillLogic table; false for an unknown skill.</summary>
        public bool SetPositiveSkill(GameUnit unit, int skillId)
        {
            var tables = TableManager.Instance.Tables;
            var config = tables.Skill.GetOrDefault(skillId);
            if (config == null) { DebugUtil.LogError("no skill {0}", skillId); return false; }
            var runtime = new SkillRuntimeData(config) { logicData = tables.SkillLogic.GetOrDefault(skillId) };
            var manager = GetUnitSkillManager(unit);
            manager.handleDict[skillId] = manager.positiveSkill = new SkillHandle(unit, runtime);
            if (unit is UnitCharacter character) character.runtimeData.configData.skillId = skillId;
            return true;
        }

        public void Init(Level.Level level)
        {
            _level = level;
            Singlenton<EventManager<EventManager.EventName>>.Instance.Register<EventDataUseSkill>(EventManager.EventName.OnUseSkill, _OnUseSkill);
        }

        public void Dispose()
        {
            Singlenton<EventManager<EventManager.EventName>>.Instance.Unregister<EventDataUseSkill>(EventManager.EventName.OnUseSkill, _OnUseSkill);
            screenEffect.Clear();
            _units.Clear();
            _level = null;
            inSkillingUnitAI = null;
        }

        /// <summary>The player's or AI's order to use the unit's skill at a cell.</summary>
        public void UseSkill(GameUnit unit, int cellIndex)
        {
            var data = new EventDataUseSkill { sender = unit, pointCellIndex = cellIndex };
            bool paused = _level != null && (_level.IsPause() || _level.GetSpeed() == ELevelSpeed.Level_0);
            Singlenton<EventManager<EventManager.EventName>>.Instance.Send(paused ? EventManager.EventName.OnCacheSkill : EventManager.EventName.OnUseSkill, data);
        }

        void _OnUseSkill(EventDataUseSkill data)
        {
            var skill = GetUnitSkillManager(data.sender).positiveSkill;
            if (skill == null || !skill.canRelease) { data.sender.Log("cannot use its skill now"); return; }
            skill.Use(data.pointCellIndex);
        }

        public void LogicUpdate(float dt)
        {
            foreach (var manager in _units.Values) manager.positiveSkill?.LogicUpdate(dt);
            screenEffect.LogicUpdate(dt, needSkillCover);
        }
    }
}
