using System;
using cfg.LevelCfg;
using Framework.EventManager;
using Newtonsoft.Json;
using PhxhSDK;
using UnityEngine;

namespace Gameplay.Level
{
    /// <summary>A level's config row, as the level screens read it.</summary>
    public partial class LevelInfo
    {
        public DataLevel Cfg { get; }
        public LevelInfo(DataLevel cfg) { Cfg = cfg; }
    }

    /// <summary>
    /// The level in play, if any: enters a level from the Level table (its map and data files),
    /// runs it each frame, passes its result on when it ends (the LevelFightEnd event, with the
    /// level), and leaves it.
    /// </summary>
    public partial class LevelManager : Singlenton<LevelManager>, IUpdatable
    {
        public bool IsInLevel { get; private set; }
        public Level CurrentLevel { get; private set; }
        public LevelInfo CurrLevelInfo { get; private set; }
        /// <summary>The result of the last level that ended: true for a win.</summary>
        public bool? LastResult { get; private set; }

        public bool IsInBattle => CurrentLevel != null && CurrentLevel.IsInBattle();

        public bool TryGetLevelInfoByID(int levelId, out LevelInfo levelInfo)
        {
            var cfg = TableManager.Instance.Tables.Level.GetOrDefault(levelId);
            levelInfo = cfg == null ? null : new LevelInfo(cfg);
            return levelInfo != null;
        }

        /// <summary>Loads the level and puts it in preparation; false when a level is already in play or the level or its files are missing.</summary>
        public bool TryEnterLevel(int levelId, Action onFinished = null)
        {
            if (IsInLevel || !TryGetLevelInfoByID(levelId, out var info)) return false;
            var mapData = MapData.Load(info.Cfg.Map);
            var dataAsset = Resources.Load<TextAsset>("Level/" + info.Cfg.Data);
            if (mapData == null || dataAsset == null)
            {
                DebugUtil.LogError("level {0}: map {1} or data {2} missing", levelId, info.Cfg.Map, info.Cfg.Data);
                return false;
            }
            CurrLevelInfo = info;
            CurrentLevel = new Level(info.Cfg, new Map(mapData), JsonConvert.DeserializeObject<LevelData>(dataAsset.text));
            IsInLevel = true;
            CurrentLevel.Enter();
            _SendEnter(CurrentLevel);
            DebugUtil.Log("enter level {0} {1}", levelId, info.Cfg.Name);
            onFinished?.Invoke();
            return true;
        }

        /// <summary>Leaves the level unless its fight is still running.</summary>
        public bool TryExitLevel()
        {
            if (!IsInLevel || IsInBattle) return false;
            ExitLevelDirectly();
            return true;
        }

        public void ExitLevelDirectly()
        {
            if (!IsInLevel) return;
            Singlenton<EventManager<EventName>>.Instance.Send(EventName.LevelExit, CurrentLevel);
            CurrentLevel.Dispose();
            CurrentLevel = null;
            CurrLevelInfo = null;
            IsInLevel = false;
        }

        internal void OnLevelEnd(Level level)
        {
            LastResult = level.IsWin;
            _SendExit(level);
            DebugUtil.Log("level {0} ends: {1} after {2:0.0}s", level.ID, level.IsWin == true ? "win" : "loss", level.LevelTime);
            Singlenton<EventManager<EventName>>.Instance.Send(EventName.LevelFightEnd, level);
        }

        public void Update(float deltaTime)
        {
            if (CurrentLevel != null && !CurrentLevel.IsPause()) CurrentLevel.LogicUpdate(deltaTime);
        }
    }
}
