// The battle: a level entered through LevelManager runs on the hex grid to its end.
using System;
using Framework.EventManager;
using Gameplay.Level;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Engine")]
    public class BattleTests : IDisposable
    {
        public BattleTests() => LevelManager.Instance.ExitLevelDirectly();
        public void Dispose() => LevelManager.Instance.ExitLevelDirectly();

        [Fact]
        public void LevelEnteredFromTheClientStartRunsToAWin()
        {
            var boot = new GameObject("Boot").AddComponent<GameManager>();
            EngineLoop.Frame(0.02f);
            Level ended = null;
            Action<Level> onEnd = level => ended = level;
            PhxhSDK.Singlenton<PhxhSDK.EventManager<EventName>>.Instance.Register(EventName.LevelFightEnd, onEnd);

            Assert.True(LevelManager.Instance.TryEnterLevel(1001));
            Assert.True(LevelManager.Instance.CurrentLevel.IsPreparing());
            LevelManager.Instance.CurrentLevel.BeginBattle();
            for (int i = 0; i < 3000 && ended == null; i++) EngineLoop.Frame(0.05f);

            PhxhSDK.Singlenton<PhxhSDK.EventManager<EventName>>.Instance.Unregister(EventName.LevelFightEnd, onEnd);
            UnityEngine.Object.DestroyImmediate(boot.gameObject);
            Assert.NotNull(ended);
            Assert.True(ended.IsWin);
            Assert.True(LevelManager.Instance.LastResult);
        }
    }
}
