// The battle screens: the first-time flow's jump opens the team pick, its start enters the level,
// the start window begins the fight with bars over the units, and the end opens the settle or the
// defeat screen; leaving goes back to the main state.
using System;
using System.Linq;
using Gameplay.FirstTimeFlow;
using Gameplay.Level;
using Gameplay.Net;
using NORSANIX;
using Gameplay.Unit;
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another and never in parallel; every test
    /// here drives the same singletons (LevelManager, UIManager, TeamEditManager) and the one
    /// engine loop.
    /// </summary>
    [Collection("Engine")]
    public class BattleScreensTests : IDisposable
    {
        readonly GameManager _boot;

        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test. It first
        /// leaves any level an earlier test left open. It then loads three teams; Reserve lists
        /// only zeros and is the empty team the arrows test needs. Next it boots the GameManager,
        /// runs two frames and gives the player characters.
        /// </summary>
        public BattleScreensTests()
        {
            LevelManager.Instance.ExitLevelDirectly();
            // The player's teams and characters as the server pushes them.
            TeamEditManager.Instance.OnActorTeam(new G_Clt_ActorTeam { IsAll = true, Infos = {
                new MSG_TeamInfo { Index = 1, Name = "Assault", UnitIds = { 1, 2, 3 } },
                new MSG_TeamInfo { Index = 2, Name = "Recon", UnitIds = { 2, 0, 0 } },
                new MSG_TeamInfo { Index = 3, Name = "Reserve", UnitIds = { 0, 0, 0 } } } });
            // Index 0 is the first entry of TeamList, the Assault team that the arrows test
            // expects on open; TeamList[1] is Recon.
            TeamEditManager.Instance.SetSelectTeam(0);
            _boot = new GameObject("Boot").AddComponent<GameManager>();
            // A predicate that is never true makes Frames run exactly its maximum: two frames of
            // 0.05 s each, so 0.1 s of engine time.
            Frames(() => false, 2);
            // Only characters 1 and 2 are given, though Assault lists 1, 2 and 3; the win test
            // expects heads for local ids 1 and 2 alone.
            Actor.Instance.Character.Apply(new G_Clt_ActorCharacter { IsAll = true, Infos = { new MSG_CharacterInfo { Id = 1 }, new MSG_CharacterInfo { Id = 2 } } });
        }

        /// <summary>
        /// xUnit calls Dispose after each test, whether the test passed or threw.
        /// </summary>
        public void Dispose() => TearDown(_boot);

        /// <summary>Leaves the level, closes the windows, the engine and the connection.</summary>
        internal static void TearDown(GameManager boot)
        {
            LevelManager.Instance.ExitLevelDirectly();
            Frames(() => false, 2);
            // Closes the windows from a ToList snapshot, so the loop does not enumerate
            // OpenWindows itself if CloseWindow changes it.
            foreach (var w in UIManager.Instance.OpenWindows.ToList()) w.CloseWindow();
            // Removes the boot object and its components at once through Object.DestroyNow,
            // instead of passing it to EngineLoop.DestroyLater as Destroy does; DestroyTree also
            // takes it off the roots before the next test's constructor runs.
            UnityEngine.Object.DestroyImmediate(boot.gameObject);
            NetManager.Instance.CloseClient();
        }

        /// <summary>
        /// Steps the engine 0.05 s per frame while until() is false, for at most max frames. The
        /// predicate is checked before each frame, so a predicate that is already true runs no
        /// frame. Frames never fails on its own, so callers assert after it. A max of 2000 allows
        /// 100 s of engine time, and a max of 4000 allows 200 s.
        /// </summary>
        internal static void Frames(Func<bool> until, int max = 2000)
        {
            for (int i = 0; i < max && !until(); i++) EngineLoop.Frame(0.05f);
        }

        /// <summary>
        /// Looks the window up by path and casts it with as, so it gives null when the window is
        /// not loaded or has another type; the callers' ?. checks depend on this.
        /// </summary>
        internal static T Window<T>(string name) where T : UIWindow => UIManager.Instance.GetLoadedWindowByPath(name) as T;

        /// <summary>
        /// Runs a first-time flow step, waits up to 2000 frames for the team pick to show, requires
        /// the state to still be the main scene, and returns the window it looked up.
        /// </summary>
        internal static UI_BeforeFightController JumpToBeforeFight(FirstTimeFlowStep step)
        {
            step.Run();
            Frames(() => Window<UI_BeforeFightController>(UINameConst.UI_BeforeFight)?.IsShow() == true);
            Assert.IsType<GameStateMainScene>(GameStateManager.Instance.GetCurState());
            return Window<UI_BeforeFightController>(UINameConst.UI_BeforeFight);
        }

        /// <summary>Starts the picked team's fight and taps the start button once the start window is up.</summary>
        static Level StartFight(UI_BeforeFightController beforeFight)
        {
            beforeFight.Button_FightStart.onClick.Invoke();
            // Waits up to 2000 frames for the start window; by then the team pick must be hidden.
            Frames(() => Window<UI_StartBtn_CMSBtnController>(UINameConst.UI_StartBtn_CMSBtn)?.IsShow() == true);
            Assert.False(beforeFight.IsShow());
            var start = Window<UI_StartBtn_CMSBtnController>(UINameConst.UI_StartBtn_CMSBtn);
            // The unit count may need a few frames to fill in, so up to 5 frames run, and the next
            // line asserts in case they ran out; for example, a fight list of two units must read
            // "2".
            Frames(() => start.Text_UnitsCount.text == TeamManager.Instance.GetFightList().Count.ToString(), 5);
            Assert.Equal(TeamManager.Instance.GetFightList().Count.ToString(), start.Text_UnitsCount.text);
            var level = LevelManager.Instance.CurrentLevel;
            // Tapping fight start leaves the level in its preparing phase; only the start button's
            // tap moves it into battle, and the code waits up to 2000 frames for that.
            Assert.True(level.IsPreparing());
            start.Button_StartBtn.onClick.Invoke();
            Frames(() => level.IsInBattle());
            return level;
        }

        /// <summary>A touch on the grid's cell node, as the player's tap TerrainGridSystem/Cell_&lt;index&gt;.</summary>
        static void TapCell(Level level, int cellIndex) =>
            level.Map.TerrainGridSystem.gameObject.transform.Find("Cell_" + cellIndex).GetComponent<UnityEngine.UI.Button>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData());

        [Fact]
        public void APortraitThenACellTapOrdersThatUnitThere()
        {
            var level = StartFight(JumpToBeforeFight(Level2EditTeamStep.Create()));
            var head = LevelUIManager.Instance.Heads[0];
            head.transform.Find("ButtonCharacterPicRect").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            TapCell(level, 16);
            // The portrait tap selects the first head's unit and the cell tap orders it; the unit
            // gets up to 200 frames, 10 s, to reach cell 16.
            Frames(() => head.unit.transData.cellIndex == 16, 200);

            Assert.Equal(16, head.unit.transData.cellIndex);
        }

        [Fact]
        public void ASkillChargeTapPutsTheSkillAndACellTapCastsIt()
        {
            var level = StartFight(JumpToBeforeFight(Level2EditTeamStep.Create()));
            var head = LevelUIManager.Instance.Heads[0];
            var ready = head.transform.Find("UIHerosHeadIteamCD/ImageBattleReady");
            // The ready marker may take a few frames to show, so up to 5 frames run before it is
            // clicked.
            Frames(() => ready.gameObject.activeSelf, 5);

            ready.GetComponent<UnityEngine.UI.Button>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData());
            var put = Window<UISkillPutController>(UINameConst.UISkillPut);
            Assert.True(put.IsShow());
            Assert.Same(head.unit, level.selectUnit);
            Assert.Equal("Choose a cell for Rifleman's skill", put.Text_Tip.text);
            // No frame runs between this tap and the asserts, so the put window must close and the
            // skill must start at cell 15 within the tap itself.
            TapCell(level, 15);

            Assert.False(put.IsShow());
            Assert.True(head.unit.statusData.isInSkilling);
            Assert.Equal(15, head.unit.controlData.skillCellIndex);
        }

        [Fact]
        public void TheNextFlowStepOpensItsOwnLevelsTeamPick()
        {
            var window = JumpToBeforeFight(Level2EditTeamStep.Create());
            // The later flow step reuses the same team pick instance, and its fight start enters
            // that step's level, FirstTimeFlowFight3Id.
            Assert.Same(window, JumpToBeforeFight(Level3EditTeamStep.Create()));
            window.Button_FightStart.onClick.Invoke();
            Frames(() => LevelManager.Instance.CurrentLevel != null, 5);

            Assert.Equal(TableManager.Instance.Tables.GlobalConfig.FirstTimeFlowFight3Id, LevelManager.Instance.CurrentLevel.ID);
        }

        [Fact]
        public void TheArrowsSwitchTeamsAndAnEmptyTeamIsNotSelected()
        {
            var window = JumpToBeforeFight(Level2EditTeamStep.Create());

            Assert.Equal("Assault", window.Text_TeamName.text);
            Assert.False(window.Button_Left.interactable);
            window.Button_Right.onClick.Invoke();
            Assert.Equal("Recon", window.Text_TeamName.text);
            Assert.Same(TeamEditManager.Instance.TeamList[1], TeamEditManager.Instance.GetSelectTeam());
            // Moving onto Reserve shows its name but leaves the selection on Recon, TeamList[1].
            // At the last team the right arrow is off, and the start button's image is dimmed to a
            // red channel of 0.5.
            window.Button_Right.onClick.Invoke();
            Assert.Equal("Reserve", window.Text_TeamName.text);
            Assert.False(window.Button_Right.interactable);
            Assert.Equal(0.5f, window.Button_FightStart.GetComponent<UnityEngine.UI.Image>().color.r);
            Assert.Same(TeamEditManager.Instance.TeamList[1], TeamEditManager.Instance.GetSelectTeam());

            // With the empty team shown, tapping start and running three frames must enter no
            // level.
            window.Button_FightStart.onClick.Invoke();
            Frames(() => false, 3);
            Assert.Null(LevelManager.Instance.CurrentLevel);
            window.Button_Left.onClick.Invoke();
            Assert.Equal("Recon", window.Text_TeamName.text);
        }

        [Fact]
        public void TheStateBarFollowsItsUnitsHp()
        {
            Assert.True(LevelManager.Instance.TryEnterLevel(1003));
            Frames(() => LevelUIManager.Instance.Bars.Count > 0);
            LevelManager.Instance.CurrentLevel.BeginBattle();
            // First throws if no bar's unit has troopId 0, and the cast throws if that bar is not
            // a UICharacterStateBar.
            var (unit, bar) = LevelUIManager.Instance.Bars.First(p => p.Key.commonData.troopId == 0);
            var characterBar = (UICharacterStateBar)bar;

            // One frame after the hit lets the bar update. The fill must equal currentHp over
            // maxHp and be below 1, so the hit must have lowered hp.
            unit.TakeDamage(null, 25, 0);
            Frames(() => false, 1);

            Assert.Equal((float)unit.aliveData.currentHp / unit.aliveData.maxHp, characterBar.Image_HP.fillAmount);
            Assert.True(characterBar.Image_HP.fillAmount < 1);
        }

        [Fact]
        public void AWinOpensTheSettleScreenWithWhatTheServerGrantedAndContinueLeaves()
        {
            var server = NetTests.LoggedIn("winner");
            // Blocks on the task until the main panel is open.
            var main = UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_MainPanel).GetAwaiter().GetResult();
            Assert.True(NetTests.Pump(() => { EngineLoop.Frame(0.05f); return Actor.Instance.Item.GetItemCount(1002) > 0; })); // the new account's daily sign-in
            // Gold is read after the sign-in grant, so the later gold + 60 counts only what the
            // fight grants.
            uint gold = Actor.Instance.Item.GetItemCount(1002);
            TestKit.Tap(main, "Button_Fight");
            Frames(() => Window<UI_BeforeFightController>(UINameConst.UI_BeforeFight)?.IsShow() == true);
            var level = StartFight(Window<UI_BeforeFightController>(UINameConst.UI_BeforeFight));
            Assert.False(main.IsShow()); // the fight's windows alone
            Assert.NotNull(Window<UIFightTeamController>(UINameConst.UIFightTeam));
            var heads = LevelUIManager.Instance.Heads;
            // Only the owned characters 1 and 2 get heads, in that order, though Assault also
            // lists 3.
            Assert.Equal(new[] { 1, 2 }, heads.Select(h => h.unit.localId));
            heads[1].transform.Find("ButtonCharacterPicRect").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.Same(heads[1].unit, level.selectUnit);
            // No input follows the selection; up to 4000 frames, 200 s, run for the fight to end
            // and the settle screen to show.
            Frames(() => Window<UI_GetItemSettleController>(UINameConst.UI_GetItemSettle)?.IsShow() == true, 4000);

            Assert.True(level.IsWin);
            var settle = Window<UI_GetItemSettleController>(UINameConst.UI_GetItemSettle);
            var content = settle.ScrollView_Reward.content;
            // Joins the count texts of the active reward items in child order and skips inactive
            // items.
            string Counts() => string.Join(",", Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i))
                .Where(t => t.gameObject.activeSelf).Select(t => t.Find("GenericItem/Text_Count").GetComponent<TMP_Text>().text));
            // First clear (yellow) before every clear (blue); the star page comes on Continue.
            Assert.Equal("50,120", Counts());
            Assert.True(content.GetChild(1).Find("ImageYellow").gameObject.activeSelf);
            settle.Button_Continue.onClick.Invoke();
            Assert.Equal("10", Counts());
            // The grants are already in the balances after the first Continue, before the screen
            // closes.
            Assert.Equal(new uint[] { 94, gold + 60, 120 }, new[] { 1003, 1002, 2005 }.Select(id => Actor.Instance.Item.GetItemCount(id)));
            settle.Button_Continue.onClick.Invoke();
            // The second Continue closes the screen and leaves the level, back to the main state.
            // The main panel returns within 5 frames, and no state bars remain.
            Frames(() => !settle.IsShow());

            Assert.Null(LevelManager.Instance.CurrentLevel);
            Assert.IsType<GameStateMainScene>(GameStateManager.Instance.GetCurState());
            Frames(() => main.IsShow(), 5);
            Assert.True(main.IsShow());
            Assert.Empty(LevelUIManager.Instance.Bars);
            server.Stop();
        }

        [Fact]
        public void ALossOpensTheDefeatScreen()
        {
            // Level3's fight is started and then left alone, with up to 4000 frames for the defeat
            // screen to show.
            var beforeFight = JumpToBeforeFight(Level3EditTeamStep.Create());
            var level = StartFight(beforeFight);
            Frames(() => Window<UI_FightFailureController>(UINameConst.UI_FightFailure)?.IsShow() == true, 4000);

            Assert.False(level.IsWin);
            var failure = Window<UI_FightFailureController>(UINameConst.UI_FightFailure);
            // The fight time text is LevelTime as formatted by CommonUtils.GetMinSecond, read
            // after the fight has ended.
            Assert.Equal(CommonUtils.GetMinSecond(level.LevelTime), failure.GetComponent<TMP_Text>("Image_FailedBG/Text_FightTime/Text_Time").text);
            Assert.Equal("8", failure.GetComponent<TMP_Text>("Image_FailedBG/Image_PhysicalPower/Text_PPNum").text);
            // Range(1, 3) gives 1, 2 and 3, so the description must be the localised text of one
            // of battle_failed_tips_1 to battle_failed_tips_3.
            var tips = Enumerable.Range(1, 3).Select(i => CommonUtils.GetLocalizeText("battle_failed_tips_" + i));
            Assert.Contains(failure.GetComponent<TMP_Text>("Image_FailedBG/Text_FailedDescribe0").text, tips);
            Assert.Equal("We fall back, commander.", failure.GetComponent<TMP_Text>("Image_FailedBG/UI_Subtitles/Text_Content").text);
            // The voice line is in the sounds while the screen is open, and must be gone once
            // Continue is tapped and the level is left.
            Assert.Contains(RenterelSDK.AudioManager.Instance.Sounds, s => s.Key == "VO_Rifleman_Lost");

            failure.GetComponent<UnityEngine.UI.Button>("Image_FailedBG/Button_Continue").onClick.Invoke();
            Frames(() => !failure.IsShow(), 5);
            Assert.Null(LevelManager.Instance.CurrentLevel);
            Assert.DoesNotContain(RenterelSDK.AudioManager.Instance.Sounds, s => s.Key == "VO_Rifleman_Lost");
        }

        [Fact]
        public void ACommanderSkillDraggedOnACellAndReleasedSendsTheSquadThere()
        {
            var level = StartFight(JumpToBeforeFight(Level2EditTeamStep.Create()));
            var start = Window<UI_StartBtn_CMSBtnController>(UINameConst.UI_StartBtn_CMSBtn);
            // Beginning a drag on skill 0's node enters skill-put mode and shows the cancel
            // control.
            var node = start.transform.Find("UICMSBtn/Skill0/UICommandSkillNode").GetComponent<UICommandSkillNode>();
            node.Button_CMSkillPress.OnBeginDrag(new UnityEngine.EventSystems.PointerEventData());
            Assert.True(FightSkillPutManager.Instance.CheckIsSkillPutWindowActive());
            Assert.True(start.GoCancelSkill.activeSelf);
            // The cell's position is scaled by ScreenUnitsPerCell, and its x and z serve as screen
            // x and y, so the click lands on cell 28.
            var cell = AIUtils.GetCellPosFromIndex(28) * BaseLevelStateOnMap.ScreenUnitsPerCell;
            Input.mousePosition = new Vector3(cell.x, cell.z);
            level.CurrentState.ClickFromScreen(Input.mousePosition);
            // Lifting the finger and running one frame release the drag: put mode ends and the
            // first controllable unit targets cell 28.
            Input.LiftFinger();
            Frames(() => false, 1);

            Assert.False(FightSkillPutManager.Instance.CheckIsSkillPutWindowActive());
            Assert.Equal(28, GameUnitManager.instance.canControlUnits.unitList[0].controlData.targetCellIndex);
            // Tapping the main press afterwards hides the node, and this level opens no countdown
            // tip.
            start.Button_CMSkillMainPress.onClick.Invoke();
            Assert.False(node.gameObject.activeSelf);
            Assert.Null(Window<UI_CountDownTipController>(UINameConst.UI_CountDownTip));
        }

        [Fact]
        public void TheActiveAttackSkillHoldsTheSquadsFireUntilTheLevelIsLeft()
        {
            var level = StartFight(JumpToBeforeFight(Level2EditTeamStep.Create()));
            var start = Window<UI_StartBtn_CMSBtnController>(UINameConst.UI_StartBtn_CMSBtn);
            Assert.False(start.GoCancelSkill.activeSelf);
            start.transform.Find("UICMSBtn/Skill1/UICommandSkillNode").GetComponent<UICommandSkillNode>().Button_CMSkillPress.OnBeginDrag(new UnityEngine.EventSystems.PointerEventData());
            TapCell(level, 20);
            // The finger moves to the screen centre before it lifts, and the cancel control must
            // be hidden after the one frame.
            Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f);
            Input.LiftFinger();
            Frames(() => false, 1);
            Assert.False(start.GoCancelSkill.activeSelf);
            // Sums shotCount over the fight list; the sum must not change over 200 frames, 10 s.
            int Shots() => TeamManager.Instance.GetFightList().Sum(u => u.statisticData.shotCount);
            int shots = Shots();
            Frames(() => false, 200);
            Assert.Equal(shots, Shots());

            // Waits up to 4000 frames for the defeat screen and leaves through Continue; once the
            // level is gone, skill 914 in the common skill manager must no longer be executing.
            Frames(() => Window<UI_FightFailureController>(UINameConst.UI_FightFailure)?.IsShow() == true, 4000);
            Window<UI_FightFailureController>(UINameConst.UI_FightFailure).GetComponent<UnityEngine.UI.Button>("Image_FailedBG/Button_Continue").onClick.Invoke();
            Frames(() => LevelManager.Instance.CurrentLevel == null, 5);
            Assert.False(TeamManager.Instance.CommonSkillMgr.GetSkill(914).IsExecuting);
        }

        [Fact]
        public void ASurviveLevelsFightOpensTheCountDownOfTheSecondsLeft()
        {
            // Level 1002 is entered directly, and its battle begins without the team pick.
            Assert.True(LevelManager.Instance.TryEnterLevel(1002));
            Frames(() => Window<UI_StartBtn_CMSBtnController>(UINameConst.UI_StartBtn_CMSBtn)?.IsShow() == true);
            LevelManager.Instance.CurrentLevel.BeginBattle();
            // Runs until LevelTime reaches 12.5 s; because the check comes before each frame, it
            // stops at the first frame where that holds.
            Frames(() => LevelManager.Instance.CurrentLevel.LevelTime >= 12.5f);
            var tip = Window<UI_CountDownTipController>(UINameConst.UI_CountDownTip);
            Assert.True(tip.IsShow());

            // The second space-separated word of the success task's condition is 60. The tip shows
            // 60 minus LevelTime cut to an int, so a LevelTime of 12.5 gives 47.5 and the text
            // "47".
            Assert.Equal("60", LevelManager.Instance.CurrentLevel.SuccessTask.TaskCondition.Split(' ')[1]);
            Assert.Equal(((int)(60 - LevelManager.Instance.CurrentLevel.LevelTime)).ToString(), tip.Text_TickTime.text);
        }
    }
}
