/*
 * Supplies the current battle's terrain, weather and day/night types to EnvironmentManager.
 * Terrain comes from the current map's data, and weather and time come from the level config. When
 * the fight debug mode flag is set, all three come from the static DEBUG fields instead.
 */
using cfg.FightCfg;
using cfg.LevelCfg;
using Gameplay.Common;
using Gameplay.Level;
using PhxhSDK;

namespace Gameplay.Environment
{
    public static class EnvironmentWrapper
    {
        public static ELevelTerrainType terrainType
        {
            get
            {
                if (CodeDefine.Fight.DEBUG_MODE)
                { 
                    return DEBUG.debug_terrainType;
                }
                return Singlenton<LevelManager>.Instance.CurrentLevel.Map.MapData.environmentType;
            }
        }

        public static WeatherType weatherType
        {
            get
            {
                if (CodeDefine.Fight.DEBUG_MODE)
                { 
                    return DEBUG.debug_weatherType;
                }
                return Singlenton<LevelManager>.Instance.CurrLevelInfo.Cfg.LevelWeather;
               
            }
        }
        
        public static DayNightType dayNightType
        {
            get
            {
                if (CodeDefine.Fight.DEBUG_MODE)
                { 
                    return DEBUG.debug_dayNightType;
                }
                return Singlenton<LevelManager>.Instance.CurrLevelInfo.Cfg.LevelTime;
            }
        }

        /// <summary>
        /// These fields replace level data only while CodeDefine.Fight.DEBUG_MODE is true; a field
        /// left unset reads as its enum's default value.
        /// </summary>
        public static class DEBUG
        {
            public static ELevelTerrainType debug_terrainType; // 地图环境类型
            public static WeatherType debug_weatherType;// 天气类型
            public static DayNightType debug_dayNightType; // 昼夜类型
        }
    }
}
