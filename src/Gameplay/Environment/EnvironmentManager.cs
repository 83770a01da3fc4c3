/*
 * Collects the current battle's environment buffs from the terrain, weather and day/night config
 * tables, along with the level's own buff lists for self and enemy, and applies them to units as
 * they become ready. Call CreateInstance first, then Init. Init fills the lists through _InitData
 * and subscribes to the unit-ready and scene-damage events, and Dispose unsubscribes them. When
 * GAME_UNIT_READY fires, each DEFAULT or SHIP unit receives every environment buff plus the global
 * list for its troop. Global buffs added or removed later are pushed at once to the in-fight units
 * of that troop. The scene-damage event plays a gas effect on the main camera at most once per
 * Init and opens a warning panel.
 */
using System;
using System.Collections.Generic;
using cfg.LevelCfg;
using Cysharp.Threading.Tasks;
using Framework;
using Framework.EventManager;
using Gameplay.Buff;
using Gameplay.Character;
using Gameplay.Common;
using Gameplay.Effect;
using Gameplay.Level;
using Gameplay.Unit;
using PhxhSDK;
using UnityEngine;

namespace Gameplay.Environment
{
    // 在战斗开始时,处理场景的环境buff添加
    public class EnvironmentManager
    {
        // 昼夜bufflist
        // 天气bufflist
        // 地图信息表
        private static EnvironmentManager _instance;
        /// <summary>
        /// Stays null until CreateInstance runs; Dispose sets it back to null, so the next
        /// CreateInstance builds a fresh manager.
        /// </summary>
        public static EnvironmentManager instance
        {
            get
            {
                return _instance;
            }
        }

        public static void CreateInstance()
        {
            if (_instance != null)
                return;
            _instance = new EnvironmentManager();
        }

        /// <summary>
        /// Guards _CreateGasEffect so the gas effect plays at most once until the next _InitData
        /// resets the flag.
        /// </summary>
        private bool _isGasCreated = false;
        
        private EnvironmentManager()
        {
        }

        /// <summary>
        /// Integer value of the terrain enum read in _InitData; it is also the key looked up in
        /// EnviormentConfig.
        /// </summary>
        public int currentLevelTerrainId { get; private set; }
        /// <summary>
        /// Integer value of the weather enum read in _InitData; it is also the key looked up in
        /// WeatherConfig.
        /// </summary>
        public int currentWeatherId { get; private set; }

        /// <summary>
        /// Buffs from the terrain, weather and day/night tables, given to every ready DEFAULT or
        /// SHIP unit whatever its troop. The three tables are appended without checks, so an id can
        /// appear more than once.
        /// </summary>
        private List<int> _enviormentBuffIds = new List<int>();
        // 关卡添加的环境buff
        private List<int> _globalBuffIdsForSelf = new List<int>();
        /// <summary>
        /// Level buffs for the units that GetListByTroop returns for troop 1 and for units whose
        /// troop is ETroopsId.Enemy.
        /// </summary>
        private List<int> _globalBuffIdsForEnemy = new List<int>();




        /// <summary>
        /// The lists are filled before the handlers are subscribed, so any unit reported ready
        /// afterwards sees the full buff set.
        /// </summary>
        public void Init()
        {
            _InitData();

            Singlenton<PhxhSDK.EventManager<EventName>>.Instance.Register<GameUnit>(EventName.GAME_UNIT_READY, _OnUnitReady);
            Singlenton<PhxhSDK.EventManager<EventName>>.Instance.Register(EventName.PVP_START_SCENE_DAMAGE, _OnPVPStartSceneDamage);
            // Both _OnPVPStartSceneDamage and _OnForceEnd listen on PVP_START_SCENE_DAMAGE, so one
            // raise plays the gas effect and opens the warning panel.
            Singlenton<PhxhSDK.EventManager<EventName>>.Instance.Register(EventName.PVP_START_SCENE_DAMAGE, _OnForceEnd);
        }

        /// <summary>
        /// Appends the ids not already in targetList and logs an error for each one skipped. For
        /// example, adding [5, 7] to [7] gives [7, 5] with one error for 7. A repeat inside
        /// buffList is caught too, because earlier items are already added. buffList must be
        /// non-null here, unlike on the remove path.
        /// </summary>
        private static void _AddBuffsToBuffList(List<int> buffList, List<int> targetList)
        {
            for (int i = 0; i < buffList.Count; i++)
            {
                var bufId = buffList[i];
                if (targetList.Contains(bufId))
                {
                    DebugUtil.LogError($"[EnvironmentManager: _AddBuffsToBuffList] 检测到重复的buffId:{bufId}");
                    continue;
                }

                targetList.Add(bufId);
            }
        }

        /// <summary>
        /// Removes one occurrence per entry with List.Remove and ignores ids that are absent; null
        /// on either side does nothing.
        /// </summary>
        private static void _RemoveBuffsFromBuffList(List<int> buffList, List<int> targetList)
        {
            if(buffList == null || targetList == null) return;
            for (int i = 0; i < buffList.Count; i++)
            {
                targetList.Remove(buffList[i]);
            }
        }

        /// <summary>
        /// Records the ids for units that become ready later, then adds them right away to troop 0
        /// in-fight units. Units receive every id passed in, including ids the list rejected as
        /// duplicates.
        /// </summary>
        public void AddSelfGlobalBuffIds(List<int> buffIds)
        {
            _AddBuffsToBuffList(buffIds, _globalBuffIdsForSelf);
            _ApplyBuffsToTroopUnits(0, buffIds);
        }

        public void AddEnemyGlobalBuffIds(List<int> buffIds)
        {
            _AddBuffsToBuffList(buffIds, _globalBuffIdsForEnemy);
            _ApplyBuffsToTroopUnits(1, buffIds);
        }

        /// <summary>
        /// Each current troop 0 unit gets RemoveBuffById with false for every id; units that become
        /// ready later no longer receive these ids.
        /// </summary>
        public void RemoveSelfGlobalBuffIds(List<int> buffIds)
        {
            _RemoveBuffsFromBuffList(buffIds, _globalBuffIdsForSelf);
            _RemoveBuffsFromTroopUnits(0, buffIds);
        }

        public void RemoveEnemyGlobalBuffIds(List<int> buffIds)
        {
            _RemoveBuffsFromBuffList(buffIds, _globalBuffIdsForEnemy);
            _RemoveBuffsFromTroopUnits(1, buffIds);
        }
        
        /// <summary>
        /// Only DEFAULT and SHIP units are buffed, the same filter as _OnUnitReady; a null or empty
        /// id list returns before the unit list is fetched.
        /// </summary>
        private void _ApplyBuffsToTroopUnits(int troopId, List<int> buffIds)
        {
            if(buffIds == null || buffIds.Count == 0) return;
            var list = GameUnitManager.instance.infightUnits.GetListByTroop(troopId);
            for (int i = 0; i < list.Count; i++)
            {
                var unit = list[i];
                if(unit.gameunitType is not(EGameUnitType.DEFAULT or EGameUnitType.SHIP))
                    continue;
                for (int j = 0; j < buffIds.Count; j++)
                {
                    var buffId = buffIds[j];
                    unit.buffManager.AddBuffById(buffId);
                }
            }
        }

        private void _RemoveBuffsFromTroopUnits(int troopId, List<int> buffIds)
        {
            if(buffIds == null || buffIds.Count == 0) return;
            var list = GameUnitManager.instance.infightUnits.GetListByTroop(troopId);
            for (int i = 0; i < list.Count; i++)
            {
                var unit = list[i];
                if(unit.gameunitType is not(EGameUnitType.DEFAULT or EGameUnitType.SHIP))
                    continue;
                for (int j = 0; j < buffIds.Count; j++)
                {
                    var buffId = buffIds[j];
                    unit.buffManager.RemoveBuffById(buffId, false);
                }
            }
        }
        
        /// <summary>
        /// Rebuilds the environment list from three config tables keyed by the enum values. A
        /// missing key logs an error and adds no buffs, and the other tables still load. The
        /// level's self and enemy lists are then appended to the global lists.
        /// </summary>
        private void _InitData()
        {
            _isGasCreated = false;
            
            // 清空buff记录
            _enviormentBuffIds.Clear();


            // 地图环境类型
            var terrainType = EnvironmentWrapper.terrainType;
            // The enum value is the table key; for example, a terrain value of 3 looks up row 3 in
            // EnviormentConfig.
            var terrainId = (int)terrainType;
            {
                currentLevelTerrainId = terrainId;
                if (Singlenton<TableManager>.Instance.Tables.EnviormentConfig.DataMap.TryGetValue(terrainId,
                        out var mapData))
                {
                    _enviormentBuffIds.AddRange(mapData.BuffIds);
                    if (DebugUtil.LogEnable)
                    {
                        DebugUtil.Log($"[环境]--识别到关卡环境类型:{mapData.Name},共添加{mapData.BuffIds.Count}个buff");
                    }
                }
                else
                {
                    DebugUtil.LogError("无效的mapTerrainType:{0}", terrainType);
                }
            }
            
            // 天气类别
            var weatherType = EnvironmentWrapper.weatherType;
            var weatherId = (int)weatherType;
            {
                currentWeatherId = weatherId;
                if (Singlenton<TableManager>.Instance.Tables.WeatherConfig.DataMap.TryGetValue(weatherId,
                        out var weatherData))
                {
                    _enviormentBuffIds.AddRange(weatherData.BuffIds);
                    if (DebugUtil.LogEnable)
                    {
                        DebugUtil.Log($"[环境]--识别到关卡天气类型:{weatherData.Name},共添加{weatherData.BuffIds.Count}个buff");
                    }
                }
                else
                {
                    DebugUtil.LogError("无效的weatherType:{0}", weatherId);   
                }
            }

            // 昼夜类别
            var dayNightType = EnvironmentWrapper.dayNightType;
            var dayNightId = (int)dayNightType;
            {
                // Unlike terrain and weather, the day/night id is not kept in a property.
                if (Singlenton<TableManager>.Instance.Tables.DayNightProp.DataMap.TryGetValue(dayNightId,
                        out var dayNightData))
                {
                    _enviormentBuffIds.AddRange(dayNightData.BuffIds);
                    if (DebugUtil.LogEnable)
                    {
                        DebugUtil.Log($"[环境]--识别到关卡昼夜类型:{dayNightData.Name},共添加{dayNightData.BuffIds.Count}个buff");
                    }
                }
                else
                {
                    DebugUtil.LogError("无效的dayNightType:{0}", dayNightId);   
                }
            }

            // 关卡附带的buff
            var lvData = Singlenton<LevelManager>.Instance.CurrLevelInfo.Cfg;
            // These lists are appended directly, without the duplicate check that
            // _AddBuffsToBuffList performs.
            _globalBuffIdsForSelf.AddRange(lvData.LevelBuffSelf);
            _globalBuffIdsForEnemy.AddRange(lvData.LevelBuffEnemy);
            if (DebugUtil.LogEnable)
            {
                DebugUtil.Log($"[环境]--识别到关卡ID:{lvData.Id}," +
                              $"共添加{lvData.LevelBuffSelf.Count}个buff给自己, " +
                              $"{lvData.LevelBuffEnemy.Count}个buff给敌人");
            }
        }

        /// <summary>
        /// Buffs are added once each time GAME_UNIT_READY is raised for a unit; other unit types
        /// are ignored.
        /// </summary>
        private void _OnUnitReady(GameUnit unit)
        {
            switch (unit.gameunitType)
            {
                case EGameUnitType.DEFAULT:
                case EGameUnitType.SHIP:
                    _AddBuffsToUnit(unit);
                    break;
            }
        }

        private void _AddBuffsToUnit(GameUnit unit)
        {
            // Returns before touching the buff manager when all three lists are empty.
            if(_enviormentBuffIds.Count == 0 && _globalBuffIdsForSelf.Count == 0 && _globalBuffIdsForEnemy.Count == 0) return;
            UnitBuffManager unitBuffManager = unit.buffManager;
            // 环境buff
            for (int j = 0; j < _enviormentBuffIds.Count; j++)
            {
                var buffId = _enviormentBuffIds[j];
                // The debug log records the source before every single add, so it logs once per
                // buff id.
                GamePlay.Fight.Debug.FightDebugLog.instance.RecordAddBuffFromType(GamePlay.Fight.Debug.Data.EBuffAddFromType.Environment);
                unitBuffManager.AddBuffById(buffId);
            }
            
            // 关卡节点携带的buff
            if (unit.commonData.troopId == ETroopsId.Self)
            {
                var list = _globalBuffIdsForSelf;
                for (int j = 0; j < list.Count; j++)
                {
                    var buffId = list[j];
                    GamePlay.Fight.Debug.FightDebugLog.instance.RecordAddBuffFromType(GamePlay.Fight.Debug.Data.EBuffAddFromType.Level);
                    unitBuffManager.AddBuffById(buffId);
                }
            }
            else if (unit.commonData.troopId == ETroopsId.Enemy)
            {
                var list = _globalBuffIdsForEnemy;
                for (int j = 0; j < list.Count; j++)
                {
                    var buffId = list[j];
                    GamePlay.Fight.Debug.FightDebugLog.instance.RecordAddBuffFromType(GamePlay.Fight.Debug.Data.EBuffAddFromType.Level);
                    unitBuffManager.AddBuffById(buffId);
                }
            }
        }
        // 处理船只开始战斗后造毒气
        private void _OnPVPStartSceneDamage()
        {
            _CreateGasEffect();
        }
        
        /// <summary>
        /// With no main camera the method returns with the flag still false, so a later raise can
        /// try again. The effect is parented to the camera transform so that it follows the camera.
        /// </summary>
        private void _CreateGasEffect()
        {
            if(_isGasCreated)
                return;
            int gasId = 282;
            // 播放迷雾特效
            var mainCamera = Singlenton<CameraManager>.Instance.MainCamera;
            if(mainCamera == null) return ;
            EffectManager.instance.PlayEffectById(gasId,mainCamera.transform.position,mainCamera.transform.rotation,mainCamera.transform);
            _isGasCreated = true;
        }
        
        /// <summary>
        /// Opens the warning panel without awaiting it; Forget drops the returned task.
        /// </summary>
        private void _OnForceEnd()
        {
            // 因为开始冒泡泡  客户端锁屏显示警告框
            PVPWarningPanelController.Open().Forget();
        }
        
        /// <summary>
        /// Unregisters the same three handlers Init registered and clears the static instance. The
        /// environment list becomes null, so this object must not be initialized again;
        /// CreateInstance builds a new one.
        /// </summary>
        public void Dispose()
        {
            Singlenton<PhxhSDK.EventManager<EventName>>.Instance.Unregister<GameUnit>(EventName.GAME_UNIT_READY, _OnUnitReady);
            Singlenton<PhxhSDK.EventManager<EventName>>.Instance.Unregister(EventName.PVP_START_SCENE_DAMAGE, _OnPVPStartSceneDamage);
            Singlenton<PhxhSDK.EventManager<EventName>>.Instance.Unregister(EventName.PVP_START_SCENE_DAMAGE, _OnForceEnd);
            _enviormentBuffIds = null;
            _instance = null;
        }
    }
    
}
