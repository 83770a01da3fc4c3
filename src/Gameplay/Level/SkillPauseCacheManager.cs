/*
 * Caches skill uses sent through OnCacheSkill, one per casting unit, and replays them when the
 * pause state changes. A new OnCacheSkill event replaces any skill already cached for that caster
 * and points the caster's movement targets at the cell it occupies. A Pause or Resume event then
 * resends every cached skill as OnUseSkill and clears the cache, unless the level speed is
 * Level_0. Init must run before events can be cached, and Dispose unregisters the handlers and
 * clears the static instance so CreateInstance can build a new one.
 */
using System;
using System.Collections.Generic;
using Framework;
using Gameplay.Skill;
using Gameplay.Unit;
using PhxhSDK;

namespace Gameplay.Level {
    //暂停时需要缓存的技能管理
    public sealed class SkillPauseCacheManager : IDisposable {
        private static SkillPauseCacheManager ins;

        public static SkillPauseCacheManager Ins {
            get {
                return ins;
            }
        }

        public static void CreateInstance() {
            // A second call logs an error and keeps the existing instance.
            if (ins != null) {
                DebugUtil.LogError("请勿重复创建SkillPauseCacheManager");
                return;
            }
            ins = new SkillPauseCacheManager();
        }

        private Level curLevel;

        // 技能缓存字典，用于存储需要在暂停时缓存的技能Key是技能发出者，Value是技能释放与目标数据
        private Dictionary<GameUnit, EventDataUseSkill> dicCacheSkill;
        private UIWindow skillPutWindow;
        /// <summary>
        /// True when the skill manager asks for a cover or the skill put window is showing; before
        /// Init has opened the window, only needSkillCover counts.
        /// </summary>
        public bool IsCover {
            get {
                return SkillManager.instance.needSkillCover || (skillPutWindow != null && skillPutWindow.IsShow());
            }
        }
        // 初始化方法，设置当前关卡并注册相关事件
        public async void Init(Level level) {
            curLevel = level;
            dicCacheSkill = new Dictionary<GameUnit, EventDataUseSkill>();
            // Init is async void: the window is opened, closed again at once, and the handlers are
            // registered only after this await finishes, so events sent before then are not
            // cached.
            skillPutWindow = await UISkillPutController.Open();
            skillPutWindow.CloseWindow(false);
            Singlenton<EventManager<EventManager.EventName>>.Instance.Register<EventDataUseSkill>(EventManager.EventName.OnCacheSkill, OnCacheSkill);
            Singlenton<EventManager<EventManager.EventName>>.Instance.Register(EventManager.EventName.Pause, OnPauseStateChange);
            Singlenton<EventManager<EventManager.EventName>>.Instance.Register(EventManager.EventName.Resume, OnPauseStateChange);
            Singlenton<EventManager<EventManager.EventName>>.Instance.Register<GameUnit>(EventManager.EventName.OnClearSkillCache,OnClearSkillCache);
        }

        public void Dispose()
        {
            Singlenton<EventManager<EventManager.EventName>>.Instance.Unregister<GameUnit>(EventManager.EventName.OnClearSkillCache, OnClearSkillCache);
            Singlenton<EventManager<EventManager.EventName>>.Instance.Unregister(EventManager.EventName.Resume, OnPauseStateChange);
            Singlenton<EventManager<EventManager.EventName>>.Instance.Unregister(EventManager.EventName.Pause, OnPauseStateChange);
            Singlenton<EventManager<EventManager.EventName>>.Instance.Unregister<EventDataUseSkill>(EventManager.EventName.OnCacheSkill, OnCacheSkill);
            if (dicCacheSkill != null)
            {
                dicCacheSkill.Clear();
                dicCacheSkill = null;
            }
            ins = null;
        }

        // 尝试获取缓存的技能数据
        public bool TryGetChcheSkillData(GameUnit gameUnit, out EventDataUseSkill eventDataUseSkill) {
            return dicCacheSkill.TryGetValue(gameUnit, out eventDataUseSkill);
        }

        // 处理技能缓存的逻辑
        private void OnCacheSkill(EventDataUseSkill eventDataUseSkill) {
            dicCacheSkill[eventDataUseSkill.sender] = eventDataUseSkill;
            // Both targets are set to the cell the caster already stands on, so its movement
            // targets do not lead elsewhere while the skill waits.
            eventDataUseSkill.sender.controlData.targetCellIndex = eventDataUseSkill.sender.transData.cellIndex;
            eventDataUseSkill.sender.controlData.moveTargetCellIndex = eventDataUseSkill.sender.transData.cellIndex;
            if (eventDataUseSkill.sender.gameunitType == cfg.LevelCfg.EGameUnitType.TEAM_PLAYER) {
                Singlenton<DialogueManager>.Instance.OnFightUseSkill(eventDataUseSkill.sender);
            }
        }

        // 处理暂停状态变化的逻辑
        private void OnPauseStateChange() {
            // At speed Level_0 the cache is kept; otherwise every cached skill is sent, the cache
            // is emptied, and OnCheckTeamFight follows.
            if (ELevelSpeed.Level_0 == curLevel.GetSpeed()) {
                return;
            }
            foreach (var item in dicCacheSkill.Values) {
                Singlenton<EventManager<EventManager.EventName>>.Instance.Send(EventManager.EventName.OnUseSkill, item);
            }
            dicCacheSkill.Clear();
            Singlenton<EventManager<EventManager.EventName>>.Instance.Send(EventManager.EventName.OnCheckTeamFight);
        }

        // 清理角色的技能缓存
        private void OnClearSkillCache(GameUnit gameUnit) {
            // Removing a unit that has no cached skill does nothing.
            dicCacheSkill.Remove(gameUnit);
        }
    }
}
