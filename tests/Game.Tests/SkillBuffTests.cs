// Skills, buffs, the environment and capture points in a running level.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using cfg.BuffCfg;
using Gameplay.Area;
using Gameplay.Buff;
using Gameplay.Character;
using Gameplay.Environment;
using Gameplay.Fight.Capture;
using Gameplay.Level;
using Gameplay.Skill;
using Gameplay.Story;
using Gameplay.Story.Cmp.Anim;
using Gameplay.Unit;
using Gameplay.Vehicle.Impl;
using UnityEngine;
using UnityEngine.Timeline;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    /// <summary>
    /// Shares the engine collection, because every test enters levels through the shared managers.
    /// </summary>
    [Collection("Engine")]
    public class SkillBuffTests : IDisposable
    {
        readonly ITestOutputHelper _out;
        /// <summary>
        /// Exits any level left by an earlier test before this one enters its own.
        /// </summary>
        public SkillBuffTests(ITestOutputHelper output) { _out = output; LevelManager.Instance.ExitLevelDirectly(); }
        public void Dispose()
        {
            LevelManager.Instance.ExitLevelDirectly();
            // Works on a snapshot so that windows removed on close don't disturb the loop.
            foreach (var window in UIManager.Instance.OpenWindows.ToArray()) window.CloseWindow();
            // One frame lets the exits and closes take effect before the next test.
            EngineLoop.Frame(0.01f);
        }

        /// <summary>
        /// Looks in the living units first, then the dead ones, so a unit killed during a test is
        /// still found by its local id.
        /// </summary>
        static GameUnit Unit(int localId) => GameUnitManager.instance.infightUnits.SearchByLocalId(localId) ?? GameUnitManager.instance.deadUnits.SearchByLocalId(localId);

        /// <summary>
        /// Enters level 1004 and starts the battle. A refused entry fails the test at once.
        /// </summary>
        static Level Fight()
        {
            Assert.True(LevelManager.Instance.TryEnterLevel(1004));
            LevelManager.Instance.CurrentLevel.BeginBattle();
            return LevelManager.Instance.CurrentLevel;
        }

        /// <summary>
        /// Steps in 0.05 s frames until seconds have passed or done returns true, checking done
        /// before each step; Run(0.5f) is 10 steps. With no GameManager in the scene the level is
        /// updated by hand each step; with one, only the frame advances it.
        /// </summary>
        static void Run(float seconds, Func<bool> done = null)
        {
            bool booted = UnityEngine.Object.FindObjectOfType<GameManager>() != null;
            for (float t = 0; t < seconds && !(done?.Invoke() ?? false); t += 0.05f)
            {
                if (!booted) LevelManager.Instance.Update(0.05f);
                EngineLoop.Frame(0.05f);
            }
        }

        [Fact]
        public void LevelFromTheClientStartCastsBuffsAndCaptures()
        {
            // A GameManager in the scene starts the client as the game would, and the frame after
            // it lets that start run.
            var boot = new GameObject("Boot").AddComponent<GameManager>();
            EngineLoop.Frame(0.02f);
            var level = Fight();
            var grenadier = Unit(1);
            var guard = Unit(11);
            _out.WriteLine($"weather {(cfg.FightCfg.WeatherType)EnvironmentManager.instance.currentWeatherId}, terrain {(cfg.FightCfg.ELevelTerrainType)EnvironmentManager.instance.currentLevelTerrainId}, speed {grenadier.fightData.moveSpeed}");
            // The grenadier's start speed, checked to 3 decimals, together with the start buffs
            // below, reflects the level's weather, terrain and starting buffs.
            Assert.Equal(1.6f, grenadier.fightData.moveSpeed, 3);
            Assert.True(grenadier.buffManager.CheckHasBuffId(202) && grenadier.buffManager.CheckHasBuffId(204) && grenadier.buffManager.CheckHasBuffId(205));
            Assert.True(guard.buffManager.CheckHasBuffId(206) && !guard.buffManager.CheckHasBuffId(205));

            SkillManager.instance.UseSkill(grenadier, 30);
            Run(0.5f);
            _out.WriteLine($"grenade: guards at {guard.aliveData.currentHp}/{Unit(12).aliveData.currentHp} hp, damage taken x{guard.fightData.beDamageScale}");
            // The grenade leaves both guards at 20 hp.
            Assert.Equal(new[] { 20, 20 }, new[] { guard.aliveData.currentHp, Unit(12).aliveData.currentHp });
            // The 1.25 damage-taken scale lasts while buff 102 is on the guard and falls back to 1
            // once it leaves.
            Assert.Equal(1.25f, guard.fightData.beDamageScale);
            // Right after use the skill cannot be released again.
            Assert.False(SkillManager.instance.GetUnitSkillManager(grenadier).positiveSkill.canRelease);
            Run(3.5f, () => !guard.buffManager.CheckHasBuffId(102));
            _out.WriteLine($"buff over: damage taken x{guard.fightData.beDamageScale}");
            Assert.Equal(1f, guard.fightData.beDamageScale);

            var area = CaptureManager.instance.captureAreas[0];
            // Capture area 0 starts with troop 1. Moving unit 3 to cell 34 must hand it to troop 0
            // within 6 seconds.
            Assert.Equal(1, area.ownerTroop);
            Unit(3).MoveTo(34);
            Run(6, () => area.ownerTroop == 0);
            _out.WriteLine($"capture point {area.info.id} held by troop {area.ownerTroop}");
            Assert.Equal(0, area.ownerTroop);

            var jeep = (NormalVehicle)Unit(2);
            SkillManager.instance.UseSkill(Unit(4), 41);
            // Waits until someone is aboard and the shield exceeds 100. The exact value checked
            // next is 150.
            Run(6, () => jeep.containsUnits.Count > 0 && jeep.aliveData.currentShield > 100);
            _out.WriteLine($"driver aboard, jeep shield {jeep.aliveData.currentShield}/{jeep.fightData.maxShield}");
            Assert.Equal(150, jeep.aliveData.currentShield);
            Assert.True(level.IsInBattle());
            // Removing the GameManager means later tests' Run calls drive the level by hand again.
            UnityEngine.Object.DestroyImmediate(boot.gameObject);
        }

        /// <summary>Every number of the unit's stats (fight, weapon, alive, character and turret data).</summary>
        static List<float> Stats(GameUnit unit)
        {
            // Gathers every public float, int and float-array field of each part in reflection
            // order, so two calls on the same unit line up index by index.
            var values = new List<float>();
            var parts = new List<object> { unit.fightData, unit.fightData.mainWeaponData, unit.aliveData };
            if (unit is UnitCharacter c) parts.Add(c.runtimeData);
            if (unit is NormalVehicle v) parts.Add(v.mainBattery.runtimeData);
            foreach (var part in parts)
                foreach (var f in part.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    if (f.GetValue(part) is float[] array) values.AddRange(array);
                    else if (f.FieldType == typeof(float) || f.FieldType == typeof(int)) values.Add(Convert.ToSingle(f.GetValue(part)));
            return values;
        }

        /// <summary>
        /// Equal when the lengths match and each pair differs by at most 0.0001.
        /// </summary>
        static bool Same(List<float> a, List<float> b) => a.Count == b.Count && !a.Where((x, i) => Math.Abs(x - b[i]) > 0.0001f).Any();

        /// <summary>
        /// Gives floats 2, ints 3 and float arrays 2, so every stat has a nonzero base; a base of
        /// zero scaled by 1.5 would stay zero and hide the change.
        /// </summary>
        static void SetAll(object part)
        {
            foreach (var f in part.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (f.FieldType == typeof(float)) f.SetValue(part, 2f);
                else if (f.FieldType == typeof(int)) f.SetValue(part, 3);
                else if (f.GetValue(part) is float[] array) Array.Fill(array, 2f);
        }

        [Fact]
        public void EveryStatKindReturnsToItsBaseAfterAddAndRemove()
        {
            Fight();
            var units = new GameUnit[] { Unit(1), Unit(2) };
            foreach (var unit in units)
            {
                SetAll(unit.fightData);
                SetAll(unit.fightData.mainWeaponData);
                // Directional defence is switched on only for the character, so kinds that depend
                // on it can act on that unit.
                unit.fightData.supportDirectionalDefense = unit is UnitCharacter;
                // A shield of 1 gives shield-related kinds a nonzero value to change.
                unit.aliveData.currentShield = 1;
            }
            foreach (EPropType kind in Enum.GetValues(typeof(EPropType)))
            {
                if (kind == EPropType.None) continue;
                // Each kind gets its own buff id, 9000 plus the kind's value, written into the
                // buff table below.
                int id = 9000 + (int)kind;
                TableManager.Instance.Tables.Buff.DataMap[id] = new DataBuff { ID = id, BuffType = EBuffType.PropChange, PorpParams = { kind, EPropType.Attack }, FloatParams = { 1.5f, 1 } };
                bool changed = false;
                foreach (var unit in units)
                {
                    var before = Stats(unit);
                    Assert.True(unit.buffManager.AddBuffById(id));
                    // Collected across both units, so a kind passes if it changes a stat on at
                    // least one of them.
                    changed |= !Same(Stats(unit), before);
                    unit.buffManager.RemoveBuffById(id, false);
                    // After removal every stat must be back at its recorded base, within the
                    // tolerance of Same.
                    Assert.True(Same(Stats(unit), before), $"{kind} on {unit.GetDescString()}");
                }
                Assert.True(changed, kind + " changed nothing");
            }
        }

        [Fact]
        public void HitStreakBuffsGrowWithTheStreakUpToTheirCap()
        {
            Fight();
            var rifle = Unit(3);
            var weapon = rifle.fightData.mainWeaponData;
            // Buff 301 adds 0.05 critical rate per hit up to 0.15. Buff 302 adds 0.1 per hit to
            // the final damage scale above 1, up to 0.25.
            foreach (var (buffId, value, perHit, cap) in new (int, Func<float>, float, float)[] { (301, () => weapon.criticalRate, 0.05f, 0.15f), (302, () => weapon.finalDamageScale - 1, 0.1f, 0.25f) })
                foreach (int hits in new[] { 2, 5 })
                {
                    // The streak is reset so that each round counts only its own shots.
                    rifle.controlData.continueAttackData.continueHitCount = 0;
                    // The shots alternate between units 11 and 12, and each one still counts
                    // toward the streak.
                    for (int i = 0; i < hits; i++) rifle.Shoot(Unit(11 + i % 2));
                    Assert.Equal(hits, rifle.controlData.continueAttackData.continueHitCount);
                    rifle.buffManager.AddBuffById(buffId);
                    Assert.Equal(Math.Min(perHit * hits, cap), value(), 4);
                    rifle.buffManager.RemoveBuffById(buffId, true);
                    // After removal the value falls back to 0: no critical rate, and a final
                    // damage scale of exactly 1.
                    Assert.Equal(0, value(), 4);
                }
            rifle.Shoot(Unit(11));
            // One more shot after the last round leaves the streak at 1, not 6.
            Assert.Equal(1, rifle.controlData.continueAttackData.continueHitCount);
        }

        [Fact]
        public void SkillUsedWhilePausedIsCachedAndSentOnResume()
        {
            var level = Fight();
            var sergeant = Unit(3);
            // Level_0 pauses the level, so the skill is cached instead of started.
            level.SetSpeed(ELevelSpeed.Level_0);
            SkillManager.instance.UseSkill(sergeant, 40);
            // While paused the sergeant is not sent anywhere: its target cell stays its own cell.
            Assert.Equal(sergeant.transData.cellIndex, sergeant.controlData.targetCellIndex);
            Run(0.5f);
            Assert.False(sergeant.statusData.isInSkilling);
            // The cache holds the skill with point cell 40. The method name is spelled as
            // declared.
            Assert.True(SkillPauseCacheManager.Ins.TryGetChcheSkillData(sergeant, out var cached));
            Assert.Equal(40, cached.pointCellIndex);

            // Resuming starts the cached skill at once and empties the cache.
            level.SetSpeed(ELevelSpeed.Level_1);
            Assert.True(sergeant.statusData.isInSkilling);
            Assert.False(SkillPauseCacheManager.Ins.TryGetChcheSkillData(sergeant, out _));
            Run(1, () => sergeant.buffManager.CheckHasBuffId(101));
            // Buff 101 from the skill reaches both the sergeant and unit 1.
            Assert.True(Unit(1).buffManager.CheckHasBuffId(101));
        }

        [Fact]
        public void ReachableCellsStopAtBlockedCells()
        {
            Fight();
            var cells = new List<int>();
            // Fills the list with the cells unit 4 can reach.
            MoveAreaHelper.GetCanMoveCellList(cells, Unit(4));
            // 48 cells less 6 walls, cell 18 that they ring, and the 5 other units' cells.
            Assert.DoesNotContain(18, cells);
            Assert.Empty(cells.FindAll(c => new[] { 9, 10, 17, 19, 25, 26, 30, 32 }.Contains(c)));
            Assert.Contains(21, cells);
            Assert.Equal(36, cells.Count);
            // The same list is reused. The checks below only hold if the call refills the list
            // rather than appending to it.
            MoveAreaHelper.GetCanMoveCellList(cells, Unit(2));
            Assert.DoesNotContain(21, cells);
            Assert.DoesNotContain(29, cells);
        }

        [Fact]
        public void StoryTrackPlaysItsClipsAndBlendsIntoTheNext()
        {
            var model = new GameObject("Model");
            var arm = new GameObject("Arm").transform;
            arm.SetParent(model.transform, false);
            // Each clip moves Arm's local x in a straight line from x to x + 1 over one second.
            AnimationClip Clip(float x)
            {
                var clip = new AnimationClip();
                clip.SetCurve("Arm", typeof(Transform), "localPosition.x", new AnimationCurve(new Keyframe(0, x), new Keyframe(1, x + 1)));
                return clip;
            }
            var pose = new LTAnimation(model);
            // The start pose cached here is the one SampleToStart returns Arm to, x = 0.
            pose.CacheStartTransInfo();
            pose.Sample(Clip(10), 0.3f, 0.6f);
            Assert.Equal(5.15f, arm.localPosition.x, 3);
            pose.CacheOldTransInfo();
            pose.SampleToStart(1);
            Assert.Equal(0f, arm.localPosition.x);

            var track = new AnimationTrack();
            track.CreateClip(Clip(0));
            track.CreateClip(Clip(10)).start = 0.5;
            var timeline = new WrapAnimTimeline(new TimelineTrackWrapper<AnimationTrack>(track), model.transform);
            timeline.Sample(0.1f);
            EngineLoop.Frame(0.25f);
            // 0.25 is where the first clip's curve stands at 0.25 s, before the second clip begins
            // at 0.5 s.
            Assert.Equal(0.25f, arm.localPosition.x, 3);
            timeline.Sample(0.6f);
            EngineLoop.Frame(0.25f);
            // Halfway through the 0.5 s overlap: between the first clip (0.5) and the second (10.25).
            Assert.Equal(5.375f, arm.localPosition.x, 3);
            // Disposes the timeline, then destroys the model so no objects are left for later
            // tests.
            timeline.Dispose();
            UnityEngine.Object.DestroyImmediate(model);
        }
    }
}
