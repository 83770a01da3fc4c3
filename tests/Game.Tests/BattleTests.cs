// The battle: a level entered through LevelManager runs on the hex grid to its end.
using System;
using System.Collections.Generic;
using Framework.EventManager;
using Gameplay.Area;
using Gameplay.Character;
using Gameplay.Level;
using Gameplay.Skill;
using Gameplay.Unit;
using Gameplay.Vehicle.Impl;
using Gameplay.Vehicle.State;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Engine")]
    public class BattleTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of this class for every fact, so the constructor exits
        /// whatever level an earlier test left open, and each test starts with no current level.
        /// </summary>
        public BattleTests() => LevelManager.Instance.ExitLevelDirectly();
        public void Dispose()
        {
            // The exit is repeated after each test so that a failed assertion cannot leave its
            // level running for the next test in the shared engine collection.
            LevelManager.Instance.ExitLevelDirectly();
            // One short 0.01 s engine frame runs after the exit, before the next test starts.
            EngineLoop.Frame(0.01f);
        }

        [Fact]
        public void LevelEnteredFromTheClientStartRunsToAWin()
        {
            // Booting runs through a real GameManager component; the 0.02 s frame that follows
            // gives it its first engine frame, where deferred lifecycle calls such as Start run.
            var boot = new GameObject("Boot").AddComponent<GameManager>();
            EngineLoop.Frame(0.02f);
            Level ended = null;
            // The LevelFightEnd listener is registered before the level is entered, so the end
            // event cannot fire unobserved; ended stays null until it does.
            Action<Level> onEnd = level => ended = level;
            PhxhSDK.Singlenton<PhxhSDK.EventManager<EventName>>.Instance.Register(EventName.LevelFightEnd, onEnd);

            Assert.True(LevelManager.Instance.TryEnterLevel(1001));
            // A freshly entered level waits in its preparing phase, and nothing fights until
            // BeginBattle is called.
            Assert.True(LevelManager.Instance.CurrentLevel.IsPreparing());
            LevelManager.Instance.CurrentLevel.BeginBattle();
            // The cap of 3000 frames at 0.05 s bounds the run at 150 s of game time; the loop
            // stops on the first frame after the end event has set ended.
            for (int i = 0; i < 3000 && ended == null; i++) EngineLoop.Frame(0.05f);

            // Cleanup runs before the assertions, so a failing assertion still leaves no listener
            // or boot object behind.
            PhxhSDK.Singlenton<PhxhSDK.EventManager<EventName>>.Instance.Unregister(EventName.LevelFightEnd, onEnd);
            UnityEngine.Object.DestroyImmediate(boot.gameObject);
            Assert.NotNull(ended);
            Assert.True(ended.IsWin);
            Assert.True(LevelManager.Instance.LastResult);
            // Units are looked up among living and dead units alike, so the final cells of units 1
            // and 3 are checked however the fight went for them.
            Assert.Equal(12, Unit(1).transData.cellIndex);
            Assert.Equal(43, Unit(3).transData.cellIndex);
        }

        /// <summary>
        /// Living units are searched first and dead units second, so a unit killed mid-fight is
        /// still found; the result is null only if neither list holds the id.
        /// </summary>
        static GameUnit Unit(int localId) =>
            GameUnitManager.instance.infightUnits.SearchByLocalId(localId) ?? GameUnitManager.instance.deadUnits.SearchByLocalId(localId);

        /// <summary>Enters a level and starts its fight.</summary>
        static Level Fight(int levelId)
        {
            // Entering is asserted here so that a refused level fails at this point rather than as
            // a null CurrentLevel further on.
            Assert.True(LevelManager.Instance.TryEnterLevel(levelId));
            var level = LevelManager.Instance.CurrentLevel;
            level.BeginBattle();
            return level;
        }

        static void RunUntil(Func<bool> done, float seconds = 30)
        {
            // Only LevelManager.Update is stepped, in 0.05 s increments, not the whole engine
            // loop. done is checked before each step, so a condition that is already true runs no
            // step at all, and the default of 30 s allows about 600 steps.
            for (float t = 0; t < seconds && !done(); t += 0.05f) LevelManager.Instance.Update(0.05f);
        }

        [Fact]
        public void WalkGoesAroundTheWallCellByCell()
        {
            Fight(1003);
            var rifle = Unit(1);
            var walls = new[] { 10, 18, 26 };
            // The path starts from the rifle's current cell, 16. The expected path leaves that
            // cell out and ends at the target, 19.
            var path = PathFinder.FindPath(19, rifle);
            Assert.Equal(19, path[^1]);
            Assert.Empty(path.FindAll(c => Array.IndexOf(walls, c) >= 0));
            // from starts at 16 and then takes each earlier path cell, so every consecutive pair,
            // including the first step off the start, must be one hex apart.
            for (int i = 0, from = 16; i < path.Count; from = path[i++]) Assert.Equal(1, AreaManager.instance.GetDistance(from, path[i]));

            var visited = new List<int>();
            rifle.MoveTo(19);
            RunUntil(() => { if (visited.Count == 0 || visited[^1] != rifle.transData.cellIndex) visited.Add(rifle.transData.cellIndex); return rifle.transData.cellIndex == 19 && !rifle.statusData.isMoving; });
            Assert.Equal(path, visited.GetRange(1, visited.Count - 1));
            // Once the unit arrives, its move target is cleared back to -1.
            Assert.Equal(-1, rifle.controlData.targetCellIndex);
        }

        [Fact]
        public void FlowFightsAreWonByOrdersAndLostWhenLeftAlone()
        {
            // Each case is level, unit, target cell, expected win and the latest allowed level
            // time. A cell of -1 gives no order, so the middle case is level 1003 left alone,
            // which must be lost by 61 s.
            foreach (var (levelId, unitId, cell, win, time) in new[] { (1003, 1, 19, true, 10f), (1003, 1, -1, false, 61f), (1005, 2, 40, true, 5f) })
            {
                // The constructor clears only once per test, so each loop pass has to exit the
                // previous pass's level before Fight can enter again.
                LevelManager.Instance.ExitLevelDirectly();
                var level = Fight(levelId);
                if (cell >= 0) Unit(unitId).MoveTo(cell);
                RunUntil(level.IsEnd, 70);
                Assert.Equal(win, level.IsWin);
                // LevelTime must fall between 1 s and the case's limit; a 70 s run cap leaves room
                // for the 61 s case.
                Assert.InRange(level.LevelTime, 1, time);
            }
        }

        [Fact]
        public void ShotsTakeHpUntilDeathAndTheLevelIsLost()
        {
            var level = Fight(1002);
            var scout = Unit(1);
            var hps = new List<int>();
            // Only changes in the scout's HP are recorded, so the list shows the HP values it
            // passes through from the start to the level's end.
            RunUntil(() => { if (hps.Count == 0 || hps[^1] != scout.aliveData.currentHp) hps.Add(scout.aliveData.currentHp); return level.IsEnd(); }, 60);

            Assert.Equal(new[] { 40, 25, 10, 0 }, hps);
            Assert.True(scout.statusData.isDead);
            Assert.Contains(scout, GameUnitManager.instance.deadUnits.unitList);
            // A dead unit leaves the grid, and its cell index becomes -1.
            Assert.Equal(-1, scout.transData.cellIndex);
            Assert.False(level.IsWin);
            Assert.False(LevelManager.Instance.LastResult);
            // While the ended level is still current, entering another level is refused, but
            // exiting succeeds.
            Assert.False(LevelManager.Instance.TryEnterLevel(1001));
            Assert.True(LevelManager.Instance.TryExitLevel());
        }

        [Fact]
        public void DeadUnitIsRemovedAfterItLies()
        {
            var level = Fight(1003);
            var medic = Unit(3);
            // 60 damage from unit 11 is enough to bring the medic to 0 HP at once, without any
            // frames running.
            medic.TakeDamage(Unit(11), 60, 0);
            Assert.Equal(0, medic.aliveData.currentHp);
            // Removal is not immediate: the dead unit stays for a short while, and the test allows
            // up to 3 s of level time before needRemove must be set and its scene object gone.
            RunUntil(() => medic.needRemove, 3);
            Assert.True(medic.needRemove);
            Assert.Null(medic.Node.GameObject);
            Assert.True(level.IsInBattle());
        }

        [Fact]
        public void BrokenMoraleRetreatsHomeStaysAndRallies()
        {
            var level = Fight(1003);
            var rifle = (UnitCharacter)Unit(1);
            var states = new List<int>();
            rifle.MoveTo(20);
            RunUntil(() =>
            {
                int id = rifle.fullFSM.currentState.id;
                if (states.Count == 0 || states[^1] != id) states.Add(id);
                // states.Count > 1 keeps the starting Idle state from ending the wait, so the run
                // stops at the first Idle after some other state has been seen.
                return states.Count > 1 && id == EFullStateType.Idle;
            });
            Assert.Equal(new[] { EFullStateType.Idle, EFullStateType.Retreat, EFullStateType.RetreatStay, EFullStateType.Idle }, states);
            // The retreat ends back on cell 16, the rifle's starting cell, with morale at 15 and
            // one retreat counted.
            Assert.Equal(16, rifle.transData.cellIndex);
            Assert.Equal(15, rifle.aliveData.currentMorale);
            Assert.Equal(1, rifle.statisticData.retreatCount);
            Assert.True(level.IsInBattle());
        }

        [Fact]
        public void StunnedUnitStopsUntilTheStunEnds()
        {
            Fight(1003);
            var medic = (UnitCharacter)Unit(3);
            medic.MoveTo(5);
            // Stun is set only once the medic has reached cell 2 on its way to 5.
            RunUntil(() => medic.transData.cellIndex == 2);
            medic.statusData.isStun = true;
            // A condition that never holds runs exactly one second of level time.
            RunUntil(() => false, 1);
            Assert.Equal(EFullStateType.Stun, medic.fullFSM.currentState.id);
            Assert.Equal(2, medic.transData.cellIndex);
            medic.statusData.isStun = false;
            // Clearing the stun resumes the original move order: without any new MoveTo call, the
            // medic goes on to cell 5.
            RunUntil(() => medic.transData.cellIndex == 5);
            Assert.Equal(EFullStateType.Idle, medic.fullFSM.currentState.id);
            Assert.Equal(5, medic.transData.cellIndex);
        }

        [Fact]
        public void CharacterBoardsRidesAndGetsOutWhenTheVehicleIsLost()
        {
            Fight(1003);
            var rifle = (UnitCharacter)Unit(1);
            var medic = (UnitCharacter)Unit(3);
            var jeep = (NormalVehicle)Unit(2);
            Assert.True(rifle.UpVehicle(jeep));
            // Boarding is not immediate; the rifle reaches the on-vehicle state only after some
            // level updates.
            RunUntil(() => rifle.fullFSM.currentState.id == FsmState.FSM_STATE_3D_ON_VEHICLE);
            Assert.Equal(new[] { rifle }, jeep.containsUnits);
            // A rider leaves the grid, with cell -1, and the jeep's main weapon can no longer
            // target it.
            Assert.Equal(-1, rifle.transData.cellIndex);
            Assert.False(rifle.statusData.CheckCanBeTarget(jeep.fightData.mainWeaponData, 0));
            // While the rifle is aboard, a second character's attempt to board the same jeep is
            // refused.
            Assert.False(medic.UpVehicle(jeep));

            jeep.MoveTo(44);
            // The test waits for Stop first and only then for Idle. Waiting for Idle alone could
            // be satisfied by the state the jeep was in before it set off.
            RunUntil(() => jeep.fsm.currentState.id == VehicleStateType.Stop);
            RunUntil(() => jeep.fsm.currentState.id == VehicleStateType.Idle);
            Assert.Equal(44, jeep.transData.cellIndex);

            // With its shield set to 0, the jeep dies during the next updates, and the rider is
            // put out on the jeep's last cell, 44.
            jeep.aliveData.currentShield = 0;
            RunUntil(() => rifle.fullFSM.currentState.id == EFullStateType.Idle);
            Assert.True(jeep.statusData.isDead);
            Assert.Null(rifle.commonData.belongVehicle);
            Assert.False(rifle.statusData.isInVehicle);
            Assert.Equal(44, rifle.transData.cellIndex);
        }
    
        [Fact]
        public void ScoutedOutlineFollowsTheUnitOnTheHexGrid()
        {
            Fight(1003);
            var rifle = Unit(1);
            // With an investigate range of 1, the rifle sees its own cell and the six around it.
            rifle.fightData.InvestigateRange = 1;
            rifle.MoveTo(33);
            RunUntil(() => rifle.transData.cellIndex == 33 && !rifle.statusData.isMoving);
            // One extra update after arrival lets the outline catch up with the new cell.
            LevelManager.Instance.Update(0.05f);
            var sides = new List<string>();
            foreach (Transform line in GameObject.Find("[InvestigateBoardLines]").transform)
                if (line.gameObject.activeSelf) sides.Add(line.name);
            // The rifleman's seven cells have 18 outer sides; the others see nothing.
            Assert.Equal(18, sides.Count);
            Assert.Contains("Side343", sides);
            // No active line has a name beginning with Side33.
            Assert.DoesNotContain(sides, side => side.StartsWith("Side33"));
        }
    
        [Fact]
        public void SkillStateFiresItsTimedActionsThenHandsBack()
        {
            Fight(1003);
            var rifle = (UnitCharacter)Unit(1);
            // The audio action fires at 0.1 s and the skill ends at 0.5 s, so the check after 0.3
            // s falls between the two.
            var logic = new SkillLogicData { actionList = new List<SkillLogicActionData>
            {
                new SkillLogicActionData { actionType = ESkillActionType.PLAY_AUDIO, triggerTime = 0.1f },
                new SkillLogicActionData { actionType = ESkillActionType.SKILL_END, triggerTime = 0.5f },
            } };
            var skill = new SkillHandle(rifle, new SkillRuntimeData(new cfg.SkillCfg.DataSkill { ID = 7, SkillActionId = 1 }) { logicData = logic });
            // The handle is installed as the unit's positive skill before Use is called.
            SkillManager.instance.GetUnitSkillManager(rifle).positiveSkill = skill;
            skill.Use(24);
            RunUntil(() => false, 0.3f);
            Assert.Equal(EFullStateType.Skill, rifle.fullFSM.currentState.id);
            // While the skill runs, the upper-body state machine sits in Up_Empty.
            Assert.Equal(StateID.Up_Empty, rifle.upFSM.currentState.id);
            RunUntil(() => !rifle.statusData.isInSkilling, 1);
            Assert.Equal(EFullStateType.Idle, rifle.fullFSM.currentState.id);
            // Using the skill on cell 24 turns the rifle to a yaw of 30 degrees; rounding removes
            // float noise from the facing.
            Assert.Equal(30, Mathf.RoundToInt(rifle.transData.yaw));
        }
    }
}
