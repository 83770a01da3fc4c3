// A new account's first team, a level's entry refused for want of energy, and the task counters
// that a login and a won level raise, through the client against the game-server stand-in.
using System;
using System.Linq;
using Gameplay;
using Gameplay.FirstTimeFlow;
using Gameplay.Level;
using Framework.EventManager;
using Gameplay.Net;
using NORSANIX;
using UnityEngine;
using Xunit;
using static Game.Tests.BattleScreensTests;

namespace Game.Tests
{
    [Collection("Engine")]
    public class LevelServerTests : IDisposable
    {
        readonly GameManager _boot = new GameObject("Boot").AddComponent<GameManager>();

        public void Dispose() => TearDown(_boot);

        static uint Energy => Actor.Instance.Item.GetItemCount(1003);

        [Fact]
        public void ANewAccountsTeamIsTheFirstFightsAndItsStartEntersTheLevel()
        {
            var server = NetTests.LoggedIn("newcomer");
            var window = JumpToBeforeFight(Level2EditTeamStep.Create());
            Assert.Equal("Team 1", window.Text_TeamName.text);
            Assert.Equal(new uint[] { 1, 2 }, TeamEditManager.Instance.GetSelectTeam().Characters);

            window.Button_FightStart.onClick.Invoke();
            Frames(() => Energy == 94);
            Assert.Equal(1001, LevelManager.Instance.CurrentLevel.ID);
            server.Stop();
        }

        [Fact]
        public void AnEntryShortOfEnergyIsRefusedAndTheLevelLeft()
        {
            var server = NetTests.LoggedIn("tired");
            server.GetAccount(LoginType.Phxh, "tired").Items[1003] = 5;
            uint refused = 0;
            Action<uint> onResult = r => refused = r;
            PhxhSDK.EventManager<EventName>.Instance.Register(EventName.SendOpResult, onResult);
            JumpToBeforeFight(Level2EditTeamStep.Create()).Button_FightStart.onClick.Invoke();
            Frames(() => refused != 0 && LevelManager.Instance.CurrentLevel == null);
            PhxhSDK.EventManager<EventName>.Instance.Unregister(EventName.SendOpResult, onResult);

            Assert.Equal((uint)OpResult.LevelItemNotEnough, refused);
            Assert.Null(LevelManager.Instance.CurrentLevel);
            Assert.Equal(5u, server.GetAccount(LoginType.Phxh, "tired").Items[1003]);
            server.Stop();
        }

        static uint Progress(TaskInfo task)
        {
            TaskManager.Instance.SetTaskRequestCount(task, out var progress, out _);
            return progress;
        }

        /// <summary>Enters level 1001, wins it at once and waits for the server's counters; then leaves it.</summary>
        static void Win(TaskInfo wins, uint count)
        {
            Assert.True(LevelManager.Instance.TryEnterLevel(1001));
            LevelManager.Instance.CurrentLevel.BeginBattle();
            foreach (var enemy in Gameplay.Unit.GameUnitManager.instance.infightUnits.GetListByTroop(1).ToList()) enemy.TakeDamage(null, 100000, 0);
            Frames(() => Progress(wins) == count);
            LevelManager.Instance.ExitLevelDirectly();
        }

        [Fact]
        public void TheDayFirstLoginAndWonLevelsRaiseTheTaskCountersAndTheFirstClearComesOnce()
        {
            var server = NetTests.LoggedIn("busy");
            var daily = TaskManager.Instance.GetTaskMap(FunctionType.DayTask).List;
            Assert.Equal(TaskState.Available, daily.Single(t => t.Cfg.Describe == "Task_Daily_Login").Status);
            var wins = TaskManager.Instance.GetTaskMap(FunctionType.AchievementTask).List.Single(t => t.Cfg.Describe == "Task_Achieve_Win");
            var first = Actor.Instance.RewardItems.Get((int)ItemSource.LevelPassFirst).Ids;

            Win(wins, 1);
            Assert.Equal(new uint[] { 2 }, first);
            Win(wins, 2);
            Assert.Empty(first);
            Assert.Equal(2u, Progress(daily.Single(t => t.Cfg.Describe == "Task_Daily_Battle")));
            Assert.Equal(new uint[] { 3 }, Actor.Instance.RewardItems.Get((int)ItemSource.LevelPassNormal).Ids.Take(1));
            server.Stop();
        }
    }
}
