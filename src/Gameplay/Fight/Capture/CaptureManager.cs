/*
 * Owns the capture areas built from the current level's capture points and keeps each area's set
 * of units up to date. Cell changes, vehicle entry and exit, event list changes and deaths only
 * set a dirty flag. On the next LogicUpdate the units are filtered once and the same list goes to
 * every area, and then each area ticks with dt. Updates are skipped while the skill manager needs
 * skill cover. Call CreateInstance first, then Init; Dispose unregisters the events, disposes the
 * areas, destroys the root object and clears the instance.
 */
using System.Collections.Generic;
using cfg.LevelCfg;
using Gameplay.Fight.Capture;
using Gameplay.Level;
using Gameplay.Skill;
using PhxhSDK;
using PhxhSDK.Message;
using UnityEngine;
using Gameplay.Unit;
using Gameplay.Common;

namespace Gameplay.Fight.Capture
{
    public class CaptureManager 
    {
        public static CaptureManager instance { get; private set; }
        /// <summary>
        /// Empty scene object created in Init and destroyed in Dispose.
        /// </summary>
        public Transform parentTransform { get; private set; }

        private bool _needUpdate = false;
        /// <summary>
        /// Unlike the other managers here, this replaces any existing instance without disposing
        /// it.
        /// </summary>
        public static void CreateInstance()
        {
            instance = new CaptureManager();
        }
        public List<CaptureArea> captureAreas = new List<CaptureArea>();
        private CaptureManager()
        {
        }
        
        public void Init()
        {
            GameObject obj = new GameObject("CaptureManager");
            this.parentTransform = obj.transform;
            
            // Starts dirty so the first LogicUpdate fills every area even before any event has
            // fired.
            _needUpdate = true;
            
            _RegisterEvents();
            // Events are registered before the areas are built; an event that fires in between
            // only sets the flag.
            _InitCaptureAreas();
        }

        private void _InitCaptureAreas()
        {
            var levelData = Singlenton<LevelManager>.Instance.CurrentLevel.GetLevelData();
            var infos = levelData.CapturePoints;
            for (int i = 0; i < infos.Count; i++)
            {
                var info = infos[i];
                CaptureArea area = new CaptureArea(info, this);
                this.captureAreas.Add(area);
            }
        }

        private void _RegisterEvents()
        {
            Singlenton<PhxhSDK.EventManager<Framework.EventManager.EventName>>.Instance.Register<GameUnit>(
                Framework.EventManager.EventName.GameUnit_ChangeCell, _OnAnyCellIndexChange);
            Singlenton<PhxhSDK.EventManager<Framework.EventManager.EventName>>.Instance.Register<EDExitUnitContainer>(
                Framework.EventManager.EventName.Unit_Exit_Vehicle, _OnUnitExitContainer);
            Singlenton<PhxhSDK.EventManager<Framework.EventManager.EventName>>.Instance.Register<GameUnit>(
                Framework.EventManager.EventName.Unit_Up_Vehicle, _OnUnitEnterContainer);
            Singlenton<PhxhSDK.EventManager<Framework.EventManager.EventName>>.Instance.Register<GameUnit>(
                Framework.EventManager.EventName.EVENT_APPEND, _OnEventChange);
            Singlenton<PhxhSDK.EventManager<Framework.EventManager.EventName>>.Instance.Register<GameUnit>(
                Framework.EventManager.EventName.EVENT_REMOVE, _OnEventChange);
            Singlenton<PhxhSDK.EventManager<Framework.EventManager.EventName>>.Instance.Register<GameUnit>(
                Framework.EventManager.EventName.EVENT_CLEAR, _OnEventChange);
            Singlenton<PhxhSDK.EventManager<Framework.EventManager.EventName>>.Instance.Register<GameUnit>(
                Framework.EventManager.EventName.GameUnit_Dead, _OnUnitExitBattle);
        }

        private void _UnRegisterEvents()
        {
            Singlenton<PhxhSDK.EventManager<Framework.EventManager.EventName>>.Instance.Unregister<GameUnit>(
                Framework.EventManager.EventName.GameUnit_ChangeCell, _OnAnyCellIndexChange);
            Singlenton<PhxhSDK.EventManager<Framework.EventManager.EventName>>.Instance.Unregister<EDExitUnitContainer>(
                Framework.EventManager.EventName.Unit_Exit_Vehicle, _OnUnitExitContainer);
            Singlenton<PhxhSDK.EventManager<Framework.EventManager.EventName>>.Instance.Unregister<GameUnit>(
                Framework.EventManager.EventName.Unit_Up_Vehicle, _OnUnitEnterContainer);
            Singlenton<PhxhSDK.EventManager<Framework.EventManager.EventName>>.Instance.Unregister<GameUnit>(
                Framework.EventManager.EventName.EVENT_APPEND, _OnEventChange);
            Singlenton<PhxhSDK.EventManager<Framework.EventManager.EventName>>.Instance.Unregister<GameUnit>(
                Framework.EventManager.EventName.EVENT_REMOVE, _OnEventChange);
            Singlenton<PhxhSDK.EventManager<Framework.EventManager.EventName>>.Instance.Unregister<GameUnit>(
                Framework.EventManager.EventName.EVENT_CLEAR, _OnEventChange);
            Singlenton<PhxhSDK.EventManager<Framework.EventManager.EventName>>.Instance.Unregister<GameUnit>(
                Framework.EventManager.EventName.GameUnit_Dead, _OnUnitExitBattle);
        }

        /// <summary>
        /// Every handler only sets the flag, so several events in one frame lead to a single
        /// refilter on the next LogicUpdate.
        /// </summary>
        private void _OnEventChange(GameUnit unit)
        {
            _needUpdate = true;
        }

        private void _OnUnitExitBattle(GameUnit unit)
        {
            _needUpdate = true;
        }
        
        private void _OnUnitEnterContainer(GameUnit unit)
        {
            _needUpdate = true;
        }

        private void _OnUnitExitContainer(EDExitUnitContainer ed)
        {
            _needUpdate = true;
        }

        private void _OnAnyCellIndexChange(GameUnit unit)
        {
            _needUpdate = true;
        }
        
        /// <summary>
        /// 在战斗中的棋子
        /// </summary>
        private List<GameUnit> _FilterUnits()
        {
            // Keeps units that are on the floor and alive. Troop 1 units of any type pass, troop 0
            // units pass only when DEFAULT, and any other troop id is dropped.
            var units = GameUnitManager.instance.infightUnits.unitList;
            // Reuses one cached list, so the returned list is cleared and refilled on the next
            // call; any area that holds on to it will see it change.
            var ret = _cacheSelectUnits;
            ret.Clear();
            for (int i = 0; i < units.Count; i++)
            {
                var unit = units[i];
                if (!unit.statusData.isOnFloor)
                {
                    continue;
                }
                if(unit.statusData.isDead) 
                    continue;
                switch (unit.commonData.troopId)
                {
                    default:
                        continue;
                    case 1:
                        break;
                    // The guarded case is tested first, so a troop 0 ship is skipped while a troop
                    // 0 DEFAULT unit reaches the plain case 0.
                    case 0 when unit.gameunitType != EGameUnitType.DEFAULT:
                        continue;
                    case 0:
                        break;
                }
                ret.Add(unit);
            }

            return ret;
        }

        public void LogicUpdate(float dt)
        {
            // While skill cover is needed, neither the refilter nor the area ticks run, and the
            // dirty flag stays set until cover ends.
            if(SkillManager.instance.needSkillCover)
                return;

            if (this._needUpdate)
            {
                List<GameUnit> filteredUnits = _FilterUnits();
                for (int i = 0; i < this.captureAreas.Count; i++)
                {
                    var captureArea = this.captureAreas[i];
                    captureArea.UpdateInAreaUnits(filteredUnits);
                }

                // Cleared only after every area has received the new list.
                _needUpdate = false;
            }
            // Areas tick on every call, whether or not their unit sets changed.
            for (int i = 0; i < this.captureAreas.Count; i++)
            {
                var captureArea = this.captureAreas[i];
                captureArea.LogicUpdate(dt);
            }
        }
        
        /// <summary>
        /// The capacity of 10 only sizes the first buffer; the list grows as needed.
        /// </summary>
        private List<GameUnit> _cacheSelectUnits = new List<GameUnit>(10);

        public void Dispose()
        {
            _UnRegisterEvents();
            // Events are unregistered before the areas are disposed, so no handler sets the flag
            // during teardown.
            for (int i = 0; i < this.captureAreas.Count; i++)
            {
                var captureArea = this.captureAreas[i];
                captureArea.Dispose();
            }
            this.captureAreas.Clear();
            if (this.parentTransform != null)
            {
                UnityEngine.Object.Destroy(this.parentTransform.gameObject);
                this.parentTransform = null;
            }
            // Clearing the instance means CreateInstance must run again before the next Init.
            instance = null;
        }
    }
}
