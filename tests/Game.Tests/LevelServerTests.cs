// A new account's first team and a level's entry refused for want of energy, through the client
// against the game-server stand-in.
using System;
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
    /// <summary>
    /// Shares the engine collection, since it boots the game manager and uses the network
    /// singletons.
    /// </summary>
    [Collection("Engine")]
    public class LevelServerTests : IDisposable
    {
        /// <summary>
        /// Each test gets a freshly booted GameManager; Dispose tears it down through the
        /// statically imported TearDown.
        /// </summary>
        readonly GameManager _boot = new GameObject("Boot").AddComponent<GameManager>();

        public void Dispose() => TearDown(_boot);

        /// <summary>
        /// Counts the actor's energy, held as an item.
        /// </summary>
        static uint Energy => Actor.Instance.Item.GetItemCount(1003);

        [Fact]
        public void ANewAccountsTeamIsTheFirstFightsAndItsStartEntersTheLevel()
        {
            var server = NetTests.LoggedIn("newcomer");
            // Jumps the flow's edit-team step to the before-fight window.
            var window = JumpToBeforeFight(Level2EditTeamStep.Create());
            Assert.Equal("Team 1", window.Text_TeamName.text);
            // The selected team holds characters 1 and 2, the same pair that the login's full push
            // brings.
            Assert.Equal(new uint[] { 1, 2 }, TeamEditManager.Instance.GetSelectTeam().Characters);

            window.Button_FightStart.onClick.Invoke();
            // Frames run until energy reads 94, which shows the entry was charged; the level check
            // then follows.
            Frames(() => Energy == 94);
            Assert.Equal(1001, LevelManager.Instance.CurrentLevel.ID);
            server.Stop();
        }

        [Fact]
        public void AnEntryShortOfEnergyIsRefusedAndTheLevelLeft()
        {
            var server = NetTests.LoggedIn("tired");
            // Drops the account's energy on the server side only, so the client's entry is made
            // and then refused by the server.
            server.GetAccount(LoginType.Phxh, "tired").Items[1003] = 5;
            uint refused = 0;
            Action<uint> onResult = r => refused = r;
            PhxhSDK.EventManager<EventName>.Instance.Register(EventName.SendOpResult, onResult);
            JumpToBeforeFight(Level2EditTeamStep.Create()).Button_FightStart.onClick.Invoke();
            // Waits for both the refusal and the level being left, so that neither check below
            // races its own push.
            Frames(() => refused != 0 && LevelManager.Instance.CurrentLevel == null);
            PhxhSDK.EventManager<EventName>.Instance.Unregister(EventName.SendOpResult, onResult);

            Assert.Equal((uint)OpResult.LevelItemNotEnough, refused);
            Assert.Null(LevelManager.Instance.CurrentLevel);
            server.Stop();
        }
    }
}
