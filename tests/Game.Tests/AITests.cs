// The battle's behaviour-tree AI: each NPC of a level runs the tree of its AI type.
using System;
using System.Collections.Generic;
using System.Linq;
using Gameplay.AI;
using Gameplay.BT.Variables;
using Gameplay.Character;
using Gameplay.CommanderSkill;
using Gameplay.Skill;
using Gameplay.Level;
using Gameplay.Unit;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Engine")]
    public class AITests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of this class for each test, so every test starts with no
        /// level entered, whatever the previous test left behind.
        /// </summary>
        public AITests() => LevelManager.Instance.ExitLevelDirectly();
        public void Dispose()
        {
            LevelManager.Instance.ExitLevelDirectly();
            // After leaving the level, one short 0.01 s frame lets the engine's per-frame work run
            // before the next test in the collection begins.
            EngineLoop.Frame(0.01f);
        }

        /// <summary>
        /// Looks a local id up among the fighting units, then the dead, then the reserve, so a unit
        /// is found whatever its state. It yields null only if no list holds it.
        /// </summary>
        static GameUnit Unit(int localId) =>
            GameUnitManager.instance.infightUnits.SearchByLocalId(localId) ?? GameUnitManager.instance.deadUnits.SearchByLocalId(localId)
            ?? GameUnitManager.instance.reserveUnits.SearchByLocalId(localId);

        /// <summary>Runs frames of the Player's step (1/30 s); records for each unit the cells it is ordered to, in turn.</summary>
        static void Frames(int count, Dictionary<GameUnit, List<int>> orders, Func<bool> until = null)
        {
            // The stop condition is checked before each frame. A null condition never stops the
            // loop early. A condition that is already true runs no frames at all.
            for (int i = 0; i < count && until?.Invoke() != true; i++)
            {
                EngineLoop.Frame(1f / 30);
                foreach (var (unit, list) in orders)
                {
                    int cell = unit.controlData.targetCellIndex;
                    // Records a cell only when it is set (not negative) and differs from the last
                    // one recorded. For example, targets 21, 21, -1, 21, 23, 21 record [21, 23,
                    // 21]: repeats in a row collapse, but a return to an earlier cell is kept.
                    if (cell >= 0 && (list.Count == 0 || list[^1] != cell)) list.Add(cell);
                }
            }
        }

        /// <summary>
        /// Builds an empty order list per unit. Each id must name a unit that exists at the call,
        /// because a null key makes the dictionary throw. A repeated id keeps just one list.
        /// </summary>
        static Dictionary<GameUnit, List<int>> Watch(params int[] localIds)
        {
            var orders = new Dictionary<GameUnit, List<int>>();
            foreach (int id in localIds) orders[Unit(id)] = new List<int>();
            return orders;
        }

        static void Print(Dictionary<GameUnit, List<int>> orders)
        {
            foreach (var (unit, list) in orders)
            {
                // A unit without battle info prints empty tree and target fields, through the
                // null-conditionals, instead of failing.
                var info = AIManager.Instance.GetBattleInfo(unit);
                Console.WriteLine($"{unit.GetDescString()} tree {info?.AIName}: target {info?.targetID}, orders {string.Join(" ", list)}");
            }
        }

        /// <summary>Runs the body with the client started (its managers, the AI among them, live).</summary>
        static void WithClient(Action body)
        {
            // Adding GameManager starts the client. One 0.02 s frame then gives its startup a
            // frame to run in before the body.
            var boot = new GameObject("Boot").AddComponent<GameManager>();
            EngineLoop.Frame(0.02f);
            // The finally destroys the boot object even when an assertion in the body throws, so
            // the next test does not find a second GameManager.
            try { body(); }
            finally { UnityEngine.Object.DestroyImmediate(boot.gameObject); }
        }

        /// <summary>Takes in a flag once (the way a hit is answered once).</summary>
        public class TakeFlag : BehaviorDesigner.Runtime.Tasks.Conditional
        {
            /// <summary>
            /// The flag is shared with the test through the tree's "flag" variable (see SetVariable
            /// below).
            /// </summary>
            public Flag flag;
            public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
            {
                if (!flag.Value) return BehaviorDesigner.Runtime.Tasks.TaskStatus.Failure;
                // Clearing the flag on success means that each time the flag is raised, this
                // condition succeeds only once.
                flag.Value = false;
                return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
            }
        }

        [Fact]
        public void AbortGoesOnFromTheConditionThatChangedWithoutRunningItAgain()
        {
            Work.Log.Clear();
            var flag = new Flag();
            var tree = new GameObject("ai").AddComponent<BehaviorDesigner.Runtime.BehaviorTree>();
            // A selector over two children. The first is a sequence guarded by TakeFlag that may
            // abort lower-priority work. The second is a nine-tick patrol that runs while the flag
            // is down.
            tree.Parse("Selector\n  Sequence abort=LowerPriority\n    TakeFlag\n    Work tag=hit ticks=1\n  Work tag=patrol ticks=9");
            tree.SetVariable("flag", flag);
            tree.EnableBehavior();
            // First tick: TakeFlag fails on the lowered flag, so the selector starts the patrol.
            tree.Tick();
            flag.Value = true;
            // Second tick: the abort re-checks TakeFlag, which consumes the flag. This ends the
            // patrol and runs the one-tick hit. If TakeFlag were evaluated again after the abort,
            // it would now fail and the hit would never start.
            tree.Tick();
            Assert.Equal(new[] { "patrol:start", "patrol:end", "hit:start", "hit:end" }, Work.Log);
            UnityEngine.Object.DestroyImmediate(tree.gameObject);
        }

        [Fact]
        public void LevelFromTheClientStartRunsItsDefenderPatrolAndOutflanker() => WithClient(() =>
        {
            // Every AI test first asserts that the level was entered, so a bad level id fails here
            // rather than in a later lookup.
            Assert.True(LevelManager.Instance.TryEnterLevel(1101));
            var scout = Unit(1);
            var orders = Watch(11, 12, 13);
            foreach (var unit in orders.Keys)
            {
                var type = AIManager.Instance.GetBattleInfo(unit).AIName;
                // Prints each watched unit's tree text, loaded from Resources under AI/ plus its
                // AI type name, to help read a failure.
                Console.WriteLine($"{unit.GetDescString()} runs AI/{type}:\n{Resources.Load<TextAsset>("AI/" + type).text}");
            }
            LevelManager.Instance.CurrentLevel.BeginBattle();
            // 900 frames of 1/30 s is 30 seconds of play.
            Frames(900, orders);
            Print(orders);

            // The guard, hit by the scout from beyond its sight, turns on it.
            Assert.Equal(scout.GetID(), AIManager.Instance.GetBattleInfo(Unit(11)).targetID);
            Assert.Equal(scout.transData.cellIndex, orders[Unit(11)][0]);
            // The sentry loops its patrol from the nearest point.
            Assert.Equal(new[] { 21, 23, 45, 21, 23 }, orders[Unit(12)].GetRange(0, 5));
            // The flanker goes to the cell off the scout's far corner, then at the scout.
            Assert.Equal(new[] { 72, scout.transData.cellIndex }, orders[Unit(13)].GetRange(0, 2));
        });

        [Fact]
        public void SentryDrawnOffItsPatrolByAChaseGoesBackToPatrolling() => WithClient(() =>
        {
            Assert.True(LevelManager.Instance.TryEnterLevel(1101));
            // Local ids 12 and 2 in level 1101: the sentry and the player's rifle unit.
            var (sentry, rifle) = (Unit(12), Unit(2));
            LevelManager.Instance.CurrentLevel.BeginBattle();
            var orders = Watch(12);
            // Two seconds of patrol (60 frames) before the hit, so the sentry is already on its
            // route.
            Frames(60, orders);
            sentry.TakeDamage(rifle, 1, 0);
            Frames(90, orders);
            Assert.Equal(rifle.GetID(), AIManager.Instance.GetBattleInfo(sentry).targetID);
            // Damage equal to the rifle's current hit points, so the sentry's target dies (checked
            // below).
            rifle.TakeDamage(sentry, rifle.aliveData.currentHp, 0);
            // Clearing the list keeps only the orders given after the kill.
            orders[sentry].Clear();
            Frames(600, orders);
            Print(orders);
            Assert.True(rifle.statusData.isDead);
            // Cells 21, 23 and 45 are the sentry's patrol points, as seen in the previous test.
            Assert.Contains(orders[sentry], cell => cell is 21 or 23 or 45);
        });

        /// <summary>An NPC four steps from an enemy that never shoots (a friendly truck near): its personality's tree decides what it does, hit or not.</summary>
        [Theory]
        [InlineData("BASIC", true, new[] { 50 })]
        [InlineData("BASIC", false, new int[0])]
        [InlineData("DEFENSE", false, new[] { 50 })]
        [InlineData("STUPIDDEFENSE", false, new int[0])]
        [InlineData("STUPIDDEFENSE", true, new[] { 50 })]
        [InlineData("OUTFLANK", false, new[] { 51 })]
        [InlineData("FALLBACK", true, new int[0])]
        public void EachPersonalityTreeTakesItsBranch(string aiType, bool hit, int[] firstOrders) => WithClient(() =>
        {
            Assert.True(LevelManager.Instance.TryEnterLevel(1102));
            var npc = Unit(11);
            // Swaps the NPC's tree for the one of the personality under test and sets its AIName
            // to match. Enum.Parse throws if the name is not a LevelData.AIType.
            AIManager.Instance.GetTree(npc).LoadTree("AI/" + aiType);
            AIManager.Instance.GetBattleInfo(npc).AIName = Enum.Parse<LevelData.AIType>(aiType);
            LevelManager.Instance.CurrentLevel.BeginBattle();
            // The hit lands before any frame runs, so the tree sees it on its first tick.
            if (hit) npc.TakeDamage(Unit(1), 1, 0);
            var orders = Watch(11);
            Frames(240, orders);
            Print(orders);
            // Compares only a prefix of the recorded orders, as long as the expected list or as
            // long as the recording, whichever is shorter. For example, expected {50} against
            // recorded [50, 51] compares [50]. With nothing recorded, [] is compared with {50} and
            // fails.
            Assert.Equal(firstOrders, orders[npc].GetRange(0, Math.Min(firstOrders.Length, orders[npc].Count)));
            // Of these personalities, only FALLBACK is expected to end up in a vehicle.
            Assert.Equal(aiType == "FALLBACK", npc.statusData.isInVehicle);
        });

        /// <summary>The unit's skill: cast at its enemy within 3 cells, over after half a second.</summary>
        static void GiveSkill(GameUnit unit, cfg.SkillCfg.ETargetType targetType = cfg.SkillCfg.ETargetType.AssignObject)
        {
            // The skill's logic holds one action, which ends the skill 0.5 s after the cast.
            var logic = new SkillLogicData { actionList = new List<SkillLogicActionData> { new SkillLogicActionData { actionType = ESkillActionType.SKILL_END, triggerTime = 0.5f } } };
            var config = new cfg.SkillCfg.DataSkill { ID = 7, SkillActionId = 1, TargetType = targetType, ReleaseArea = 3 };
            var manager = SkillManager.instance.GetUnitSkillManager(unit);
            // The handle is registered under id 7 and also as the unit's positive skill.
            manager.handleDict[7] = manager.positiveSkill = new SkillHandle(unit, new SkillRuntimeData(config) { logicData = logic });
            ((UnitCharacter)unit).runtimeData.configData.skillId = 7;
        }

        [Fact]
        public void RaidFromTheClientStartBringsFriendsInCastsCallsTheReserveAndMovesTheSquad() => WithClient(() =>
        {
            Assert.True(LevelManager.Instance.TryEnterLevel(1103));
            var (scout, caller, buddy) = (Unit(1), Unit(11), Unit(12));
            GiveSkill(caller);
            var orders = Watch(1, 2, 3, 11, 12, 13);
            bool cast = false;
            LevelManager.Instance.CurrentLevel.BeginBattle();
            // The reserve is looked up only after the battle begins. Unit() also searches the
            // reserve list, so it is found before it enters.
            var reserve = Unit(14);
            Frames(660, orders, () =>
            {
                // Runs every frame as the stop check. It latches true if, on any frame, the caller
                // is skilling and is the SkillManager's AI caster.
                cast |= caller.statusData.isInSkilling && SkillManager.instance.inSkillingUnitAI == caller;
                // Starts watching the reserve once it has a cell. TryAdd keeps the existing list
                // on later frames. This runs in the loop condition, outside Frames' foreach over
                // the dictionary, so adding a key does not break that enumeration.
                if (reserve.transData.cellIndex >= 0) orders.TryAdd(reserve, new List<int>());
                // Never stops early, so all 660 frames (22 s) run.
                return false;
            });

            // The caller, hit by the scout, calls its friend in sight: the buddy takes on the scout.
            Assert.Equal(scout.GetID(), AIManager.Instance.GetBattleInfo(buddy).targetID);
            Assert.Equal(scout.transData.cellIndex, orders[buddy][0]);
            Assert.True(cast);
            // The guard, hurt, brings the reserve in at the head of its road, and it walks the road.
            Assert.Contains(reserve, GameUnitManager.instance.infightUnits.unitList);
            Assert.Equal(new[] { 35, 59 }, orders[reserve].GetRange(0, 2));

            var squad = new[] { scout, Unit(2), Unit(3) };
            // Only orders given after the commander skill starts count for the squad.
            foreach (var unit in squad) orders[unit].Clear();
            var skill = new MultiPointMoveSkill(new CommanderSkillInfo((int)CommanderSkillID.MultiPointMove));
            Assert.True(skill.CanExecute(60));
            skill.Execute(new CommanderSkillParams { CellIndices = { 60, 12 } });
            // Up to 60 s, ending as soon as the skill stops executing.
            Frames(1800, orders, () => !skill.IsExecuting);
            Print(orders);
            // This tells a finished skill apart from one that was cut off by the frame limit.
            Assert.False(skill.IsExecuting);
            // Filtering to visits of 60 and 12 keeps their order. For example, [40, 60, 33, 12]
            // becomes [60, 12], and the first two must be 60 then 12.
            foreach (var unit in squad) Assert.Equal(new[] { 60, 12 }, orders[unit].FindAll(c => c == 60 || c == 12).GetRange(0, 2));
        });

        [Fact]
        public void StoppedTreeNoLongerAnswersCalls() => WithClient(() =>
        {
            Assert.True(LevelManager.Instance.TryEnterLevel(1102));
            var (npc, target) = (Unit(11), Unit(1));
            // A caller built on the spot, in troop 1. Its node's game object is destroyed at the
            // end of the test.
            var caller = new UnitCharacter("Caller") { commonData = { troopId = 1 } };
            // A chain call from that caller naming the NPC as a friend in sight and the player
            // unit as the target.
            var call = new EventDataSpecialAI { owner = caller, friendsInOwnerSight = { npc }, target = target.GetID() };
            LevelManager.Instance.CurrentLevel.BeginBattle();
            Frames(2, new Dictionary<GameUnit, List<int>>());
            // The assertions follow the Send with no frame in between, so the NPC answers within
            // the event's dispatch.
            PhxhSDK.Singlenton<EventManager>.Instance.Send(EventManager.EventName.EVENT_CHAIN_CALL, call);
            Assert.True(npc.statusData.isAttackActive);
            Assert.Equal(target.GetID(), AIManager.Instance.GetBattleInfo(npc).targetID);

            // Lowered by hand so that a second answer would show up as true again.
            npc.statusData.isAttackActive = false;
            AIManager.Instance.GetTree(npc).DisableBehavior();
            PhxhSDK.Singlenton<EventManager>.Instance.Send(EventManager.EventName.EVENT_CHAIN_CALL, call);
            UnityEngine.Object.DestroyImmediate(caller.Node.GameObject);
            // With the tree disabled, the same call leaves the flag down.
            Assert.False(npc.statusData.isAttackActive);
        });

        [Theory]
        [InlineData(cfg.SkillCfg.ETargetType.AssignObject)]
        [InlineData(cfg.SkillCfg.ETargetType.EnemyUnitsInRange)]
        public void CastAtTheEnemyInReachPutsTheNpcInItsSkill(cfg.SkillCfg.ETargetType targetType) => WithClient(() =>
        {
            Assert.True(LevelManager.Instance.TryEnterLevel(1102));
            var npc = Unit(11);
            GiveSkill(npc, targetType);
            // Moves the NPC onto cell 51 before the battle, within reach of its enemy for the
            // skill.
            npc.transData.pos = AIUtils.GetCellPosFromIndex(51);
            AIManager.Instance.GetTree(npc).Parse("Sequence\n  BT_HasPower\n  BT_CanCastSpell\n  BT_CastSpell");
            LevelManager.Instance.CurrentLevel.BeginBattle();
            // Three frames are enough for the sequence's power check, reach check and cast.
            Frames(3, new Dictionary<GameUnit, List<int>>());
            Assert.True(npc.statusData.isInSkilling);
            Assert.Same(npc, SkillManager.instance.inSkillingUnitAI);
            Assert.Equal(50, npc.controlData.skillCellIndex);
        });

        [Fact]
        public void ACallForHelpToTheCellOfAnEarlierCallIsAnsweredAgain() => WithClient(() =>
        {
            Assert.True(LevelManager.Instance.TryEnterLevel(1102));
            var npc = Unit(11);
            // The help target is the cell just below home in index order.
            int home = npc.transData.cellIndex, cell = home - 1;
            AIManager.Instance.GetTree(npc).Parse("BT_MoveToHelp");
            LevelManager.Instance.CurrentLevel.BeginBattle();
            for (int call = 0; call < 2; call++)
            {
                AIUtils.MoveToOtherCell(npc, home, MoveCommandParam.MoveType.WorkingAI);
                // Brings the NPC back home each round and waits until it has stopped there.
                Frames(300, new Dictionary<GameUnit, List<int>>(), () => !npc.statusData.isMoving && npc.transData.cellIndex == home);
                npc.unitLevelData.CellHelpTargetPosition = cell;
                // Waits for the tree to clear the help target, which it sets to -1 once answered.
                Frames(300, new Dictionary<GameUnit, List<int>>(), () => npc.unitLevelData.CellHelpTargetPosition == -1);
                // The round number is part of the tuple, so a failure shows which call was not
                // answered. Round 1 asks for the same cell as round 0.
                Assert.Equal((call, -1, cell), (call, npc.unitLevelData.CellHelpTargetPosition, npc.transData.cellIndex));
            }
        });

        [Fact]
        public void SlotZeroIsTheOwnerAndAMissingSlotFailsItsCondition() => WithClient(() =>
        {
            // Work.Log is shared by all tests, so it is emptied before this one writes to it.
            Work.Log.Clear();
            Assert.True(LevelManager.Instance.TryEnterLevel(1105));
            AIManager.Instance.GetTree(Unit(20)).Parse("Sequence\n  BT_IsVehicleFull\n  Work tag=full ticks=1");
            // Slot 99 is absent, so BT_IsType fails and the selector falls through to the
            // "missing" work.
            AIManager.Instance.GetTree(Unit(11)).Parse("Selector\n  BT_IsType SlotID=99 Job=Player\n  Work tag=missing ticks=1");
            LevelManager.Instance.CurrentLevel.BeginBattle();
            // Stops once both starts are logged. Otherwise the assertions below fail after the 600
            // frames.
            Frames(600, new Dictionary<GameUnit, List<int>>(), () => Work.Log.Contains("full:start") && Work.Log.Contains("missing:start"));
            Assert.Contains("full:start", Work.Log);
            Assert.Contains("missing:start", Work.Log);
        });

        [Fact]
        public void AttackArriveTargetsTheEnemyOnItsCellOrSpreadsTheSquadRoundAnEmptyOne() => WithClient(() =>
        {
            Assert.True(LevelManager.Instance.TryEnterLevel(1102));
            var squad = new[] { Unit(1), Unit(2), Unit(3) };
            var skill = new AttackArriveSkill(new CommanderSkillInfo((int)CommanderSkillID.AttackMove));
            // Aiming at an occupied cell makes each squad member target the unit standing on it.
            skill.Execute(Unit(11).transData.cellIndex);
            Assert.All(squad, unit => Assert.Same(Unit(11), unit.controlData.targetEnemy));

            // Aiming at an empty cell sends the first unit there and spreads the others to cells
            // at distance 0 or 1. Three distinct cells mean no two units share one.
            skill.Execute(62);
            var cells = Array.ConvertAll(squad, unit => unit.controlData.targetCellIndex);
            Assert.Equal(62, cells[0]);
            Assert.All(cells, cell => Assert.InRange(AIUtils.GetDistance(62, cell), 0, 1));
            Assert.Equal(3, new HashSet<int>(cells).Count);
            // The order is given at once, so the skill is no longer executing right after Execute.
            Assert.False(skill.IsExecuting);
            // On the top row too, each unit gets a cell of its own.
            skill.Execute(5);
            cells = Array.ConvertAll(squad, unit => unit.controlData.targetCellIndex);
            Assert.Equal(5, cells[0]);
            Assert.Equal(3, new HashSet<int>(cells).Count);

            var hold = new ActiveAttackSkill(new CommanderSkillInfo((int)CommanderSkillID.ActiveAttack));
            // Holding fire turns attack AI off for each squad unit. Stop turns it back on.
            hold.Execute(-1);
            Assert.All(squad, unit => Assert.False(unit.statusData.isAllowAttackAI));
            hold.Stop();
            Assert.All(squad, unit => Assert.True(unit.statusData.isAllowAttackAI));
        });

        [Fact]
        public void MultiPointMoveEndsWhenTheSquadHasPassedEveryPoint() => WithClient(() =>
        {
            Assert.True(LevelManager.Instance.TryEnterLevel(1102));
            LevelManager.Instance.CurrentLevel.BeginBattle();
            var skill = new MultiPointMoveSkill(new CommanderSkillInfo((int)CommanderSkillID.MultiPointMove));
            // Reports whether the path's marker for a cell is active. It throws if the path object
            // is missing.
            static bool Shown(int cell) => GameObject.Find("[MultiPointPath]").transform.Find("Marker" + cell).gameObject.activeSelf;
            Assert.True(skill.CanExecute(48));
            skill.Execute(new CommanderSkillParams { CellIndices = { 48, 26 } });
            bool firstPassed = false;
            var orders = Watch(1, 2, 3);
            // |= evaluates its right side every frame, but the && there reaches Shown only while
            // the skill runs, while the path object still exists. The run stops once the first
            // point was seen passed and the skill has ended.
            Frames(1800, orders, () => (firstPassed |= skill.IsExecuting && !Shown(48) && Shown(26)) && !skill.IsExecuting);
            Print(orders);
            Assert.True(firstPassed);
            Assert.False(skill.IsExecuting);
            Assert.Null(GameObject.Find("[MultiPointPath]"));
            // The squad's running player skill id is reset to 0 when the skill ends.
            Assert.Equal(0, Unit(1).unitLevelData.IsExecutePlayerSkillID);
        });

        /// <summary>A tap on a window's button, then a frame, as the Player does.</summary>
        static UIWindow Tap(string window, string path)
        {
            var shown = UIManager.Instance.GetLoadedWindowByPath(window);
            // A window that is not loaded makes IsShow() null, and the assertion fails with the
            // window's name as its message.
            Assert.True(shown?.IsShow(), window);
            TestKit.Tap(shown, path);
            // One frame after the tap lets its effects run, as they would for a player.
            Frames(1, new Dictionary<GameUnit, List<int>>());
            return shown;
        }

        /// <summary>Enters a firing-range level as the player does (the main screen's firing range, its plus once per level up the list, enter, the team pick's start, the fight's start) and runs its fight, noting each frame the facts that hold.</summary>
        static HashSet<string> Fight(int levelId, int frames, int[] watch, Func<Dictionary<GameUnit, List<int>>, (string, bool)[]> facts)
        {
            // Blocks on the open so the panel is up before its first tap.
            UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_MainPanel).GetAwaiter().GetResult();
            Tap(UINameConst.UI_MainPanel, "Button_UI_FiringRangeSelect");
            // One plus per level above 1101. For example, 1104 takes three taps
            // (1101→1102→1103→1104).
            for (int id = 1101; id < levelId; id++) Tap(UINameConst.UI_FiringRangeSelect, "Right/UI_LevelPlusAndMinus/Button_Plus");
            Tap(UINameConst.UI_FiringRangeSelect, "Button_Enter");
            var pick = Tap(UINameConst.UI_TeamAndSkillSelect, "Button_FightStart");
            Assert.Equal(levelId, LevelManager.Instance.CurrentLevel.ID);
            // The team pick window has closed once the fight starts.
            Assert.False(pick.IsShow());
            var orders = Watch(watch);
            var seen = new HashSet<string>();
            Tap(UINameConst.UI_StartBtn_CMSBtn, "UIStartBtn/Button_StartBtn");
            Frames(frames, orders, () =>
            {
                // Each frame, any fact that holds is added to the set, so a fact counts if it held
                // at least once.
                foreach (var (fact, holds) in facts(orders)) if (holds) seen.Add(fact);
                return false;
            });
            Print(orders);
            // Walks a copy made by ToList, so the loop is unaffected if closing a window changes
            // OpenWindows.
            foreach (var w in UIManager.Instance.OpenWindows.ToList()) w.CloseWindow();
            return seen;
        }

        /// <summary>
        /// An empty BattleInfoData stands in when a unit has no battle info, so facts read zero ids
        /// instead of throwing.
        /// </summary>
        static BattleInfoData Info(int localId) => AIManager.Instance.GetBattleInfo(Unit(localId)) ?? new BattleInfoData();

        [Fact]
        public void HuntersTargetChaseAndDropAndTheRunnerWalksItsRoadRegionAndPatrol() => WithClient(() =>
        {
            var seen = Fight(1104, 1800, new[] { 11, 13, 14 }, orders => new[]
            {
                ("threat locked", Info(11).specialTargetID != 0),
                ("tracker holds without searching", Unit(12).unitLevelData.StopMove && Info(12).stopGetTarget),
                ("stalker hunts a player", Info(14).targetID != 0 && orders[Unit(14)].Count > 0),
                ("hunter moves round its target", new HashSet<int>(orders[Unit(11)]).Count >= 3),
                ("road line shown", Unit(13).unitLevelData.needShowRoadLine),
                ("road walked", orders[Unit(13)].IndexOf(93) == 0),
                ("region reached", Unit(13).unitLevelData.RegionCellIndex.Contains(Unit(13).transData.cellIndex)),
                ("patrol walked", orders[Unit(13)].Contains(21)),
                ("fear run", Unit(13).statusData.isFear),
            });
            // Comparing a sorted set makes the check independent of the order in which facts first
            // held. Every one of the nine must have held.
            Assert.Equal(new[] { "fear run", "hunter moves round its target", "patrol walked", "region reached", "road line shown", "road walked", "stalker hunts a player", "threat locked", "tracker holds without searching" }, new SortedSet<string>(seen));
            // The runner's fear must have ended by the close of the fight.
            Assert.False(Unit(13).statusData.isFear);
        });

        [Fact]
        public void CommanderScriptsHelpersCallAndDropTheTruckLetsItsRiderOffAndHolderAndReturnerKeepTheirCells() => WithClient(() =>
        {
            // Latches that persist across frames. The array is evaluated in order, so "answered"
            // is updated before the drop fact reads it. "boarded" has to be true before the rider
            // is seen out of the truck.
            bool boarded = false, answered = false;
            var seen = Fight(1105, 1800, new[] { 20, 23 }, orders => new[]
            {
                ("commander rallies and casts", Unit(11).statusData.isInSkilling && Unit(11).buffManager.CheckHasBuffId(103)),
                ("aide wounded", Unit(17).aliveData.currentHp <= 40),
                ("grouper called to the linker", Unit(19).unitLevelData.CellHelpTargetPosition == Unit(18).transData.cellIndex),
                ("group call answered", answered |= Info(19).targetID != 0),
                ("grouper drops the call's target beyond its tracking range", answered && Info(19).targetID == 0),
                ("linker locks a threat", Info(18).specialTargetID != 0),
                ("truck, hit, lets its rider off", (boarded |= Unit(21).statusData.isInVehicle) && !Unit(21).statusData.isInVehicle && !Unit(20).statusData.isDead),
                ("truck drives to its region", orders[Unit(20)].Contains(86)),
                ("holder takes on the enemy in its range", Info(22).targetID == Unit(1).GetID()),
                ("returner walks back to its born cell", orders[Unit(23)].IndexOf(Unit(23).transData.bornCellIndex) > 0),
            });
            Assert.Equal(new[] { "aide wounded", "commander rallies and casts", "group call answered", "grouper called to the linker", "grouper drops the call's target beyond its tracking range", "holder takes on the enemy in its range", "linker locks a threat", "returner walks back to its born cell", "truck drives to its region", "truck, hit, lets its rider off" }, new SortedSet<string>(seen));
            // Hurt, the commander fell, and its reserves came in: one on its own born cell, one beside the commander.
            Assert.Contains(Unit(11), GameUnitManager.instance.deadUnits.unitList);
            // The reserves' born cells, 2 and 27.
            Assert.Equal((2, 27), (Unit(15).transData.bornCellIndex, Unit(16).transData.bornCellIndex));
            // Both reserves have left the reserve list.
            Assert.Empty(GameUnitManager.instance.reserveUnits.unitList);
        });
    }
}
