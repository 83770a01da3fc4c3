/*
 * Plays a character's positive skill as a list of timed actions. On entry it deselects the unit
 * and sets skill flags. For Self troop units it adds a highlight and may show a ground marker for
 * the skill area. It then builds each action from the skill's logic data, remapping config ids,
 * and runs the setup chosen by `SkillActionId`. Each tick it updates every action with the elapsed
 * time and drops those that fired. It ends to `Idle` when none are left or `readySkillEnd` is set,
 * and `_OnExit` undoes the flags, effect and animation settings.
 */
using System.Collections.Generic;
using cfg.LevelCfg;
using Framework.EventManager;
using Gameplay.Area;
using Gameplay.Character.Helper;
using Gameplay.Character.Skill;
using Gameplay.Level;
using Gameplay.Skill;
using Gameplay.Unit;
using LTGame;
using PhxhSDK;
using UnityEngine;

namespace Gameplay.Character
{
    public class FullStateSkill : BaseCharacterState,ISkillState
    {
        /// <summary>
        /// Reset to 0 when targets are picked in `_HandleSpecialLogic2`.
        /// </summary>
        public int cacheIndex { get;  set; }
        public bool readyPauseEnd { get; set; }
        public bool readySkillEnd { get; set; }

        /// <summary>
        /// Actions still waiting to fire; `_OnRunning` removes each one once it has triggered.
        /// </summary>
        private readonly List<CharacterSkillAction> _skillActions;
        
        private SkillHandle _skillHandle;
        private int _skillActionId;
        /// <summary>
        /// Targets chosen by `_HandleSpecialLogic2`, returned to actions through
        /// `GetCacheEnemyUnits`. It may hold the same unit more than once.
        /// </summary>
        private List<GameUnit> _cacheEnemys;
        /// <summary>
        /// Ground highlight object created on entry, destroyed and cleared on exit.
        /// </summary>
        private GameObject _cacheGroundEffect;
        
        public GameUnit GetOwner()
        {
            return owner;
        }
        
        public SkillHandle GetSkillHandle()
        {
            return _skillHandle;
        }
        
        public int GetSkillActionId()
        {
            return _skillActionId;
        }

        public List<GameUnit> GetCacheEnemyUnits()
        {
            return _cacheEnemys;
        }
        public FullStateSkill(UnitCharacter owner) : base(owner, EFullStateType.Skill)
        {
            _skillActions = new List<CharacterSkillAction>();
            _cacheEnemys = new List<GameUnit>();
        }

        protected override void _OnEnter(NBaseState exitState, object param)
        {
            base._OnEnter(exitState, param);

            owner.buffManager.TriggerUseSkill();

            LevelManager manager = Singlenton<LevelManager>.Instance;

            // A unit casting a skill cannot stay selected.
            if (manager.CurrentLevel.selectUnit == owner)
            {
                manager.CurrentLevel.UnSelectUnit();
            }
            
            readyPauseEnd = false;
            readySkillEnd = false;
            
            owner.statusData.isInSkilling = true;

            // Only Self troop units get the skill cover and highlight, and `_PlayGroundEffect`
            // depends on that flag, so the order matters.
            if (owner.commonData.troopId == ETroopsId.Self)
            {
                owner.statusData.needSkillCover = true;
                SkillManager.instance.screenEffect.highLightManager.Add(owner, ESkillHighLightType.FromSkill, owner);
            }
            
            if (owner.cAnim != null)
            {
                owner.cAnim.targetFullAnim = "skill";
                owner.cAnim.noFade = true;
            }

            UnitSkillManager skillManager = SkillManager.instance.GetUnitSkillManager(owner);
            
            // The skill used is always the unit's positive skill; its `SkillActionId` picks the
            // setup branch in `_PrepareActions`.
            _skillHandle = skillManager.positiveSkill;

            _skillActionId = _skillHandle.runtimeData.configData.SkillActionId;
            
            _PrepareActions();
            _PlayGroundEffect();
        }

        /// <summary>
        /// Shows a ground highlight over the cells of `ShowAreaId` around the skill's target cell.
        /// It does so only for Self troop casts whose skill config has `IsEmitToFloor` and a
        /// nonzero area id.
        /// </summary>
        private void _PlayGroundEffect()
        {
            if (owner.statusData.needSkillCover == false)
            {
                return;
            }
            
            cfg.SkillCfg.DataSkill dataSkill = _skillHandle.runtimeData.configData;
            if (dataSkill.IsEmitToFloor == false)
            {
                return;
            }
            
            int areaId = dataSkill.ShowAreaId;
            if (areaId == 0)
            {
                return;
            }

            var cellIndexs = Gameplay.Area.AreaManager.instance.GetCellIndexs(owner.controlData.skillCellIndex, areaId);
            _cacheGroundEffect = CharacterSkillHelper.CreateSkillGroundHighLight(cellIndexs);
        }
        
        /// <summary>
        /// Builds the action list afresh. If there is no logic data the list stays empty and the
        /// state ends on its first tick.
        /// </summary>
        private void _PrepareActions()
        {
            _skillActions.Clear();

            SkillLogicData logicDatas = _skillHandle.runtimeData.logicData;
            if (logicDatas == null)
            {
                return;
            }

            int emitCount = 0;
            
            for (int i = 0; i < logicDatas.actionList.Count; i++)
            {
                SkillLogicActionData sAction = logicDatas.actionList[i];
                CharacterSkillAction cAction = CharacterSkillHelper.CreateAction(sAction);
                if (cAction == null)
                {
                    DebugUtil.LogError("未找到对应的action:" + sAction.actionType);
                    continue;
                }
                // `id` is remapped below on `actionData`, which is the `Clone()` result rather
                // than `sAction` itself.
                cAction.actionData = sAction.Clone();
                cAction.skill = this;
                cAction.triggerTime = sAction.triggerTime;
                
                // Emit-type actions are counted, since each one will need a target. Both emit-type
                // actions and rebind-type actions have their ids turned into config references.
                if (CharacterSkillHelper.CheckNeedAddEmitCount(cAction.actionData.actionType))
                {
                    emitCount++;
                    _RebindId(cAction);
                }
                else if (CharacterSkillHelper.CheckNeedRebindId(cAction.actionData.actionType))
                {
                    _RebindId(cAction);
                }
                
                _skillActions.Add(cAction);
            }
            
            CharacterSkillHelper.ResetCSA_Pause(_skillActions,this);

            // 1 only turns toward the target cell. 2 also chooses `emitCount` enemy targets. Any
            // other value is logged and gets no setup, but the actions still run.
            switch (_skillActionId)
            {
                case 1:
                    CharacterSkillHelper.RotateToTargetCell(owner);
                    break;
                case 2:
                    _HandleSpecialLogic2(emitCount);
                    break;
                default:
                    DebugUtil.LogError("暂未处理的logicActionId:" + _skillActionId);
                    break;
            }
            
            // `Prepare` runs after the switch, so targets and `cacheIndex` are already set when it
            // is called.
            for (int i = 0; i < _skillActions.Count; i++)
            {
                CharacterSkillAction cAction = _skillActions[i];
                cAction.Prepare();
            }
        }
        
        private void _HandleSpecialLogic2(int emitCount)
        {
            cacheIndex = 0;
            _cacheEnemys.Clear();

            // Targets come from `InfluenceAreaId`, which is separate from the `ShowAreaId` used
            // for the ground highlight.
            int areaId = _skillHandle.runtimeData.configData.InfluenceAreaId;
            var cellIndexs = AreaManager.instance.GetCellIndexs(owner.controlData.skillCellIndex, areaId);
            var enemyUnits = _SearchEnemysByCellIndexs(cellIndexs);
            // Example: emitCount 3 with 5 enemies picks 3 at random; with 2 enemies it takes both,
            // then repeats one at random. With no enemies no target is chosen.
            if (enemyUnits.Count > emitCount)
            {
                _cacheEnemys = enemyUnits.GetRandomItems(emitCount);
            }
            else if (enemyUnits.Count == emitCount)
            {
                _cacheEnemys = enemyUnits;
            }
            else if (enemyUnits.Count > 0)
            {
                _cacheEnemys.AddRange(enemyUnits);
                int num2 = emitCount - enemyUnits.Count;
                for (int i = 0; i < num2; i++)
                {
                    GameUnit randomUnit = enemyUnits.GetRandomItem();
                    _cacheEnemys.Add(randomUnit);
                }
            }

            // The unit turns toward the first chosen target; with no targets it keeps its facing.
            if (_cacheEnemys.Count > 0)
            {
                CharacterSkillHelper.RotateToTargetEnemy(owner, _cacheEnemys[0]);
            }
        }
        
        /// <summary>
        /// Treats the action's `id` as an index into the skill's `ReferIds` and replaces it with
        /// the value found there. Example: `id` 1 with `ReferIds` [501, 502] becomes 502. An index
        /// at or past the end is logged and set to 0.
        /// </summary>
        private void _RebindId(CharacterSkillAction action)
        {
            int idIndex = action.actionData.id;
            if (idIndex >= _skillHandle.runtimeData.configData.ReferIds.Count)
            {
                DebugUtil.LogError("技能配置的idIndex越界, skillId:{0}, actionType:{1}, idIndex:{2}", _skillHandle.runtimeData.configData.ID, action.actionData.actionType, idIndex);
                action.actionData.id = 0;
                return;
            }
            action.actionData.id = _skillHandle.runtimeData.configData.ReferIds[idIndex];
        }

        /// <summary>
        /// Collects enemies standing in lit cells: units that can be attacked, are alive, and
        /// belong to neither the caster's troop nor passersby. Cells outside the light area are
        /// skipped whole. A unit listed under two cells is added twice.
        /// </summary>
        private List<GameUnit> _SearchEnemysByCellIndexs(List<int> cellIndexs)
        {
            List<GameUnit> ret = new List<GameUnit>();
            int troopId = owner.commonData.troopId;

            for (int i = 0; i < cellIndexs.Count; i++)
            {
                int cellIndex = cellIndexs[i];

                bool isLight = AOT.PostProcess.BlackArea.BlackAreaManager.instance.CheckIsInLightArea(cellIndex);
                if (isLight == false)
                {
                    continue;
                }

                var units = AreaManager.instance.GetUnitsByCellIndex(cellIndex);
                for (int j = 0; j < units.Count; j++)
                {
                    GameUnit unit = units[j];

                    if (unit.statusData.canBeAttack == false)
                    {
                        continue;
                    }

                    if (unit.statusData.isDead)
                    {
                        continue;
                    }

                    if (unit.commonData.troopId != troopId &&
                        unit.commonData.troopId != (int)EGameUnitTroopType.Passerby)
                    {
                        ret.Add(unit);
                    }
                }
            }

            return ret;
        }

        protected override void _OnRunning()
        {
            base._OnRunning();

            if (owner.aliveData.currentHp <= 0)
            {
                isFinished = true;
                nextState = EFullStateType.Dead;
                return;
            }

            for (int i = 0; i < _skillActions.Count; i++)
            {
                CharacterSkillAction action = _skillActions[i];
                // Actions get the total time since entry, not this tick's delta.
                action.LogicUpdate(passTime);

                if (action.isTriggered)
                {
                    // Stepping `i` back keeps the loop from skipping the action that shifts into
                    // the removed slot.
                    _skillActions.RemoveAt(i);
                    i--;
                }
            }

            // The skill cover ends when all actions have fired or a pause end is signalled, even
            // while the state keeps running.
            if (_skillActions.Count <= 0 || readyPauseEnd)
            {
                owner.statusData.needSkillCover = false;
            }
            
            if (_skillActions.Count <= 0 || readySkillEnd)
            {
                isFinished = true;
                nextState = EFullStateType.Idle;
                return;
            }
        }

        /// <summary>
        /// Undoes entry: clears the skill flags, shows the weapon again, ends the skill, restores
        /// animation fading and removes the ground highlight. These run on every exit, including to
        /// `Dead`.
        /// </summary>
        protected override void _OnExit(NBaseState exitState, object param)
        {
            base._OnExit(exitState, param);

            owner.statusData.isInSkilling = false;
            owner.statusData.needSkillCover = false;

            _skillActions.Clear();

            owner.weapon.Show();

            _skillHandle.TriggerSkillEnd();
            
            if (owner.cAnim != null)
            {
                owner.cAnim.noFade = false;
            }

            if (_cacheGroundEffect != null)
            {
                GameObject.Destroy(_cacheGroundEffect);
                _cacheGroundEffect = null;
            }
            
            owner.buffManager.TriggerAfterUseSkill();
            
            Singlenton<EventManager<EventName>>.Instance.Send(EventName.UnitEndSkillShowTime);
        }
    }
}
