/*
 * Runs a vehicle's skill, stop and wait-remove states. On enter, the skill state takes the unit's
 * positive skill handle and builds one CharacterSkillAction per logic entry, rebinding ids through
 * ReferIds. It then applies setup chosen by SkillActionId, such as rotating or picking enemy
 * targets, and may show a ground highlight. Each running tick advances the actions with passTime,
 * drops triggered ones, and finishes to Idle when none remain or readySkillEnd is set; a shield at
 * or below zero sends the skill and stop states to Destroy instead. Exit undoes the enter work:
 * cover, ground effect, skill-end and buff hooks, then an exit event.
 */
using System.Collections.Generic;
using DG.Tweening;
using Framework.EventManager;
using Frame;
using Frame.Audio;
using Gameplay.Area;
using Gameplay.Attribute;
using Gameplay.Attribute.Buff;
using Gameplay.Battle.Damage;
using Gameplay.Battle.Hit;
using Gameplay.Battle.Path;
using AlnoLor;
using Gameplay.Character;
using Gameplay.Character.Data;
using Gameplay.Character.Helper;
using Gameplay.Character.Impl;
using Gameplay.Character.Skill;
using Gameplay.Config;
using Gameplay.Level;
using Gameplay.Unit;
using Gameplay.Vehicle.Impl;
using RenterelSDK;
using UnityEngine;
using Object = UnityEngine.Object;
using Gameplay.Skill;
using cfg.LevelCfg;

namespace Gameplay.Vehicle.State
{

    /// <summary>
    /// Skill state of a NormalVehicle. Each action it builds gets skill = this, so the action can
    /// read the handle, action id and cached targets through ISkillState.
    /// </summary>
    public class VehicleStateSkill : BaseVehicleState, ISkillState
    {
        /// <summary>
        /// Actions still waiting to trigger: filled on enter, shrunk as they trigger, and cleared
        /// on exit.
        /// </summary>
        private readonly List<CharacterSkillAction> _skillActions = new List<CharacterSkillAction>();
        private SkillHandle _skillHandle;
        private int _skillActionId;
        /// <summary>
        /// Filled only by the SkillActionId 2 setup, and may hold the same enemy more than once
        /// when there are fewer enemies than emits.
        /// </summary>
        private List<GameUnit> _cacheEnemys = new List<GameUnit>(); //缓存的敌人 用于某些技能逻辑 避免多次搜索
        private GameObject _cacheGroundEffect; //缓存技能地面effect
        public SkillHandle GetSkillHandle() => _skillHandle;
        public int GetSkillActionId() => _skillActionId;
        public List<GameUnit> GetCacheEnemyUnits() => _cacheEnemys;



        /// <summary>
        /// Reset to 0 only by the SkillActionId 2 setup; other ids keep whatever value was left
        /// before.
        /// </summary>
        public int cacheIndex { get; set; } = 0; //用于常规技能逻辑流程索引 角色调用会有影响

        /// <summary>
        /// Both flags are cleared on enter and read every tick by _OnRunning. readyPauseEnd only
        /// lifts the skill cover while the actions keep running; readySkillEnd also ends the state.
        /// </summary>
        public bool readyPauseEnd { get; set; } = false;
        public bool readySkillEnd { get; set; } = false;

        public GameUnit GetOwner() => owner;

        public VehicleStateSkill(NormalVehicle owner) : base(owner, EVehicleState.Skill)
        {
        }

        protected override void _OnEnter(NBaseState exitState, object param)
        {
            base._OnEnter(exitState, param);
            // Paired with TriggerAfterUseSkill in _OnExit.
            owner.buffManager.TriggerUseSkill();
            // A selected unit is deselected when it starts a skill.
            if (Singlenton<LevelManager>.Instance.CurrentLevel.selectUnit == owner) Singlenton<LevelManager>.Instance.CurrentLevel.UnSelectUnit();
            //准备数据
            readyPauseEnd = false;
            readySkillEnd = false;
            owner.statusData.isInSkilling = true;
            //添加技能遮罩 (怪物默认全体技能)
            if (owner.commonData.troopId == ETroopsId.Self)
            {
                owner.statusData.needSkillCover = true;
                SkillManager.instance.screenEffect.highLightManager.Add(owner, ESkillHighLightType.FromSkill , owner);
            }
            //根据技能数据走对应逻辑
            UnitSkillManager unitSkillManager = SkillManager.instance.GetUnitSkillManager(owner);
            // The handle must be set before _PrepareActions and _PlayGroundEffect, because both
            // read its runtimeData.
            _skillHandle = unitSkillManager.positiveSkill;
            _skillActionId = _skillHandle.runtimeData.configData.SkillActionId;
            _PrepareActions();
            //cache index 与checkstate方法强相关 改动时使用全局搜索exetute return重新处理
            
            //播放地面effect
            _PlayGroundEffect();
        }

        private void _PlayGroundEffect()
        {
            // needSkillCover is set on enter only for troop Self, so units of other troops never
            // get a ground highlight.
            if (!owner.statusData.needSkillCover) return;
            var skillConfigData = _skillHandle.runtimeData.configData;
            if (!skillConfigData.IsEmitToFloor) return;
            int showAreaId = skillConfigData.ShowAreaId;
            if (showAreaId == 0) return;
            //搜索cellindex范围
            List<int> cellIndexs = AreaManager.instance.GetCellIndexs(owner.controlData.skillCellIndex, showAreaId);
            // Kept so _OnExit can destroy it.
            _cacheGroundEffect = CharacterSkillHelper.CreateSkillGroundHighLight(cellIndexs);
        }

        private void _PrepareActions()
        {
            _skillActions.Clear();
            SkillLogicData logicData = _skillHandle.runtimeData.logicData;
            // Without logic data no actions exist and the switch below is skipped as well, so the
            // first running tick ends the state to Idle.
            if (logicData == null) return;
            int emitCount = 0;
            for (int i = 0; i < logicData.actionList.Count; i++)
            {
                SkillLogicActionData data = logicData.actionList[i];
                //创建sa
                CharacterSkillAction csa = CharacterSkillHelper.CreateAction(data);
                if (csa == null)
                {
                    DebugUtil.LogError("未找到对应的action:" + data.actionType);
                    continue;
                }

                // The rebinding below writes to this Clone() result, not to the entry held in
                // logicData.
                csa.actionData = data.Clone();
                csa.skill = this;
                csa.triggerTime = data.triggerTime;
                //获取id
                if (CharacterSkillHelper.CheckNeedAddEmitCount(csa.actionData.actionType))
                {
                    // Emit actions both count and rebind. For example, three emit actions give
                    // emitCount 3, which SkillActionId 2 uses as its number of targets.
                    emitCount++; //用于logicid 2的动态数量 例如攻击次数
                    _RebindId(csa);
                }
                else if (CharacterSkillHelper.CheckNeedRebindId(csa.actionData.actionType))
                {
                    _RebindId(csa);
                }
                //提前设置数据 也给基础项设置数据
                csa.Prepare();
                _skillActions.Add(csa);
            }

            // Runs only after every action is built, since it works over the whole list.
            CharacterSkillHelper.ResetCSA_Pause(_skillActions,this);// 对于暂停机会 替换成对应idIndex

            // An unknown id only logs; its actions are still kept and run.
            switch (_skillActionId)
            {
                case 1:
                    CharacterSkillHelper.RotateToTargetCell(owner);
                    _RotateBattery();
                    break;
                case 2:
                    _HandleSpecialLogic2(emitCount);
                    break;
                default:
                    DebugUtil.LogError("暂未处理的logicActionId:" + _skillActionId);
                    break;
            }
        }
        
        /// <summary>
        ///  配置表的主炮转向需要设置
        /// </summary>
        private void _RotateBattery()
        {
            int skillCellIndex = owner.controlData.skillCellIndex;
            // Nothing is cleared when the skill targets the vehicle's own cell.
            if (skillCellIndex == owner.transData.cellIndex) return;
            owner.mainBattery.ClearRotate();
        }

        //处理logicid2特俗id2  会设置并拿取对应技能组 设置到csa上
        private void _HandleSpecialLogic2(int emitCount)
        {
            cacheIndex = 0;
            _cacheEnemys.Clear();
            int influenceAreaId = _skillHandle.runtimeData.configData.InfluenceAreaId;
            List<int> cellIndexs = AreaManager.instance.GetCellIndexs(owner.controlData.skillCellIndex, influenceAreaId);
            List<GameUnit> allEnemys = _SearchEnemysByCellIndexs(cellIndexs);
            // With more enemies than emits, emitCount of them are picked at random; with an exact
            // match, all of them are taken in search order.
            if (allEnemys.Count > emitCount)
            {
                _cacheEnemys = allEnemys.GetRandomItems(emitCount);
            }
            else if (allEnemys.Count == emitCount)
            {
                // The cache becomes the new search list itself, so any reference read before entry
                // no longer points at the current targets.
                _cacheEnemys = allEnemys;
            }
            else if (allEnemys.Count > 0)
            {
                // Fewer enemies than emits: each enemy is used once, then random repeats fill the
                // rest; for example 2 enemies and 5 emits give 2 plus 3 repeats. With no enemy no
                // target is chosen.
                _cacheEnemys.AddRange(allEnemys);
                int getTarget = emitCount - allEnemys.Count;
                for (int i = 0; i < getTarget; i++)
                {
                    GameUnit target = allEnemys.GetRandomItem();
                    _cacheEnemys.Add(target);
                }
            }
            // The vehicle turns toward the first chosen target; with no target, no rotation is
            // requested.
            if (_cacheEnemys.Count > 0)
            {
                CharacterSkillHelper.RotateToTargetEnemy(owner, _cacheEnemys[0]);
            }
        }

        //__RebindId 主要是设置有emitcount的技能的id 使用idIndex
        private void _RebindId(CharacterSkillAction action)
        {
            // config 的id 代表读取
            int idIndex = action.actionData.id;
            // The configured id is an index into ReferIds and is replaced by the id stored there;
            // for example, ReferIds [501, 502] with index 1 gives 502. An index past the end logs
            // an error and sets the id to 0.
            if (idIndex >= _skillHandle.runtimeData.configData.ReferIds.Count)
            {
                DebugUtil.LogError("技能配置的idIndex越界, skillId:{0}, actionType:{1}, idIndex:{2}",
                    _skillHandle.runtimeData.configData.ID,
                    action.actionData.actionType,
                    idIndex);
                action.actionData.id = 0;
                return;
            }
            action.actionData.id = _skillHandle.runtimeData.configData.ReferIds[idIndex];
        }

        private List<GameUnit> _SearchEnemysByCellIndexs(List<int> cellIndexs)
        {
            List<GameUnit> result = new List<GameUnit>();

            int troopId = owner.commonData.troopId;
            for (int i = 0; i < cellIndexs.Count; i++)
            {
                int index = cellIndexs[i];
                List<GameUnit> cellUnits = AreaManager.instance.GetUnitsByCellIndex(index);
                for (int j = 0; j < cellUnits.Count; j++)
                {
                    GameUnit gameUnit = cellUnits[j];
                    // Only living vehicles of another troop are kept, and no check removes a unit
                    // that appears under more than one cell.
                    if (gameUnit.gameunitType != EGameUnitType.Vehicle) continue;
                    if (gameUnit.statusData.isDead) continue;
                    if (gameUnit.commonData.troopId != troopId)
                    {
                        result.Add(gameUnit);
                    }
                }
            }
            return result;
        }

        protected override void _OnRunning()
        {
            base._OnRunning();
            // A shield at or below zero leaves for Destroy before any action advances this tick.
            if (owner.aliveData.currentShield <= 0)
            {
                isFinished = true;
                nextState = EVehicleState.Destroy;
                return;
            }

            //自身简易计算 已触发的就不进行
            for (int i = 0; i < _skillActions.Count; i++)
            {
                CharacterSkillAction csa = _skillActions[i];
                csa.LogicUpdate(passTime);
                if (csa.isTriggered)
                {
                    _skillActions.RemoveAt(i);
                    // Steps back so the element shifted into slot i is not skipped.
                    i--;
                }
            }

            //逻辑结束处理
            if (_skillActions.Count <= 0 || readyPauseEnd)
            {
                // The cover is lifted either when every action has triggered or early through
                // readyPauseEnd.
                owner.statusData.needSkillCover = false;
            }

            //结束切换idle
            if (_skillActions.Count <= 0 || readySkillEnd)
            {
                // Also reached on the first tick when no actions were built.
                isFinished = true;
                nextState = EVehicleState.Idle;
                return;
            }
        }

        protected override void _OnExit(NBaseState exitState, object param)
        {
            base._OnExit(exitState, param);
            // Runs on every exit, including an interruption to Destroy, so the skilling flag never
            // outlives the state.
            owner.statusData.isInSkilling = false;
            _skillActions.Clear();
            //可能中途打断 这里关闭遮罩
            owner.statusData.needSkillCover = false;
            // Tells the skill handle its cast has ended, whether it completed or was interrupted.
            _skillHandle.TriggerSkillEnd();
            
            //清除地面effect
            if (_cacheGroundEffect != null)
            {
                // Destroying and nulling the highlight keeps the next entry from removing an old
                // object.
                Object.Destroy(_cacheGroundEffect);
                _cacheGroundEffect = null;
            }
            owner.buffManager.TriggerAfterUseSkill();
            
            // Sent last, after the state and buffs are already updated.
            Singlenton<EventManager<EventName>>.Instance.Send(EventName.CharacterSkillExit);
        }
    }

    //停止待机状态
    public class VehicleStateStop : BaseVehicleState
    {
        public VehicleStateStop(NormalVehicle owner) : base(owner, EVehicleState.Stop)
        {
        }

        protected override void _OnEnter(NBaseState exitState, object param)
        {
            base._OnEnter(exitState, param);
            // The vehicle animation is switched to "stop" on entry.
            owner.vAnim.targetAnim = "stop";
        }

        protected override void _OnRunning()
        {
            base._OnRunning();
            if (owner.aliveData.currentShield <= 0)
            {
                isFinished = true;
                nextState = EVehicleState.Destroy;
                return;
            }
            // The state returns to Idle once passTime exceeds 0.867; the shield check above still
            // takes priority within that window.
            if (passTime > 0.867f)
            {
                isFinished = true;
                nextState = EVehicleState.Idle;
            }
        }
    }
    //等待移除（用于下电的战车）
    public class VehicleStateWaitRemove : BaseVehicleState
    {
        public VehicleStateWaitRemove(NormalVehicle vehicle) : base(vehicle, EVehicleState.WaitRemove)
        {
        }

        protected override void _OnEnter(NBaseState exitState, object param)
        {
            base._OnEnter(exitState, param);
            // Only flags the vehicle and announces it with OnVehicleRemove; this class adds no
            // running logic or shield check.
            owner.needRemove = true; 
            Singlenton<EventManager<EventName>>.Instance.Send(EventName.OnVehicleRemove, owner);
        }
    }
}
