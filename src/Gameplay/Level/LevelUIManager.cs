/*
 * Drives the fight's UI from two sources: Update polls LevelManager.CurrentLevel every frame, and
 * the three level events wired up in Init. When a new level appears, _OnLevelEnter builds the HUD
 * canvas and a state bar per unit, and preloads the portrait prefab that _OnFightStart later
 * needs. Fight end plays the transition, then shows the defeat or reward window, and level exit
 * tears everything down through _CloseScreens. The fields _level, _hudRoot, _bars and _heads live
 * from level entry until _CloseScreens resets them. If FightStart arrives before the entry loads
 * finish, no portraits are built.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Framework;
using Framework.EventManager;
using Gameplay.Character;
using Gameplay.Unit;
using NORSANIX;
using PhxhSDK;
using UnityEngine;

namespace Gameplay.Level
{
    /// <summary>
    /// The fight's screens around the level in play: when a level is entered, the windows open over the
    /// main scene close and the start window and a status bar over each unit open; at the end, the settle screen with what the server granted (a win) or
    /// the defeat screen; when the level is left, back to the main state.
    /// </summary>
    public class LevelUIManager : Singlenton<LevelUIManager>, PhxhSDK.IInitable, PhxhSDK.IUpdatable
    {
        /// <summary>
        /// The level seen on the last Update. A change from it starts level entry. _CloseScreens
        /// sets it to null, so a level that is still current on the next Update counts as entered
        /// again.
        /// </summary>
        Level _level;
        /// <summary>
        /// The Canvas object that parents every bar and portrait. It is null outside a level, and
        /// destroying it removes all its children with it.
        /// </summary>
        GameObject _hudRoot;
        /// <summary>
        /// Holds one bar per character or building present at level entry. Update drops entries
        /// whose unit has left the fight.
        /// </summary>
        readonly Dictionary<GameUnit, UIUnitStateBar> _bars = new Dictionary<GameUnit, UIUnitStateBar>();
        /// <summary>
        /// The asset key preloaded in _OnLevelEnter and read back with GetPreLoadResult in
        /// _OnFightStart.
        /// </summary>
        const string HeadView = "UI/Fight/UIFightCharacterHead";
        /// <summary>
        /// The portraits in team order. Update refreshes their selection mark every frame.
        /// </summary>
        readonly List<UIFightHeadBase> _heads = new List<UIFightHeadBase>();

        /// <summary>
        /// For example, true gives the path ending in Morale_Danger.png.
        /// </summary>
        public static string GetMoralePic(bool isInDanger) => $"Assets/Art_Out/UI/Texture/UI_Pic_Level/Morale_{(isInDanger ? "Danger" : "Normal")}.png";
        /// <summary>
        /// The index is zero-based but the files are one-based, so index 2 gives Number_3.png.
        /// </summary>
        public static string GetNumberImgPath(int index) => $"Assets/Art_Out/UI/Texture/UI_Pic_Level/Number/Number_{index + 1}.png";

        public IReadOnlyDictionary<GameUnit, UIUnitStateBar> Bars => _bars;
        public IReadOnlyList<UIFightHeadBase> Heads => _heads;

        /// <summary>
        /// Registers the three handlers. Release removes the same ones; method-group delegates
        /// compare equal by target and method.
        /// </summary>
        public void Init()
        {
            Singlenton<EventManager<EventName>>.Instance.Register<Level>(EventName.LevelFightEnd, _OnFightEnd);
            Singlenton<EventManager<EventName>>.Instance.Register<Level>(EventName.LevelExit, _OnLevelExit);
            Singlenton<EventManager<EventName>>.Instance.Register(EventName.LevelFightStart, _OnFightStart);
        }

        public void Release()
        {
            Singlenton<EventManager<EventName>>.Instance.Unregister<Level>(EventName.LevelFightEnd, _OnFightEnd);
            Singlenton<EventManager<EventName>>.Instance.Unregister<Level>(EventName.LevelExit, _OnLevelExit);
            Singlenton<EventManager<EventName>>.Instance.Unregister(EventName.LevelFightStart, _OnFightStart);
            _CloseScreens();
        }

        /// <summary>
        /// Does nothing outside a level, because _hudRoot is null then.
        /// </summary>
        public void SetHudVisible(bool visible) { if (_hudRoot != null) _hudRoot.SetActive(visible); }

        public void Update(float deltaTime)
        {
            // Entry is detected by comparing references; a null current level only updates _level.
            var current = LevelManager.Instance.CurrentLevel;
            if (current != _level)
            {
                _level = current;
                // Entry runs fire-and-forget across several asset loads, so the frames that follow
                // run with bars still missing.
                if (_level != null) _OnLevelEnter().Forget();
            }
            if (_level == null) return;
            // Iterates over a copy, because entries are removed inside the loop and removing from
            // the dictionary while enumerating it would throw.
            foreach (var pair in new List<KeyValuePair<GameUnit, UIUnitStateBar>>(_bars))
            {
                // A bar goes when its unit is flagged needRemove or is no longer in the in-fight
                // list; otherwise it follows the unit.
                if (pair.Key.needRemove || !GameUnitManager.instance.infightUnits.unitList.Contains(pair.Key))
                {
                    Object.Destroy(pair.Value.gameObject);
                    _bars.Remove(pair.Key);
                }
                else pair.Value.UpdateCircle(pair.Key);
            }
            // Marks only the portrait whose unit is the level's selectUnit.
            foreach (var head in _heads) head.SetSelect(_level.selectUnit == head.unit);
        }

        async UniTask _OnLevelEnter()
        {
            // Keeps the start-button window, which this method opens again itself further down.
            UIManager.Instance.CloseAllNormalExcept(UINameConst.UI_StartBtn_CMSBtn);
            var team = TeamEditManager.Instance.GetSelectTeam();
            foreach (var unit in GameUnitManager.instance.infightUnits.GetListByTroop(ETroopsId.Self))
            {
                // uiIndex is the unit's position in the selected team by localId, or -1 with no
                // team or no match. With Characters [12, 7], localId 7 gives 1; localId 30 gives
                // -1 and marks the unit as an NPC.
                int index = team?.Characters.IndexOf((uint)unit.localId) ?? -1;
                unit.unitUIData.uiIndex = index;
                unit.unitUIData.isNPC = index < 0;
            }
            // The battle camera, which the start button sends back to where it started.
            var camera = CameraManager.Instance.MainCamera;
            // Creates a camera object when there is none, or adds the controller to an existing
            // camera that lacks one.
            if (camera == null) new GameObject("MainCamera", typeof(Camera), typeof(CameraController));
            else if (camera.GetComponent<CameraController>() == null) camera.gameObject.AddComponent<CameraController>();
            // Created before the awaits, so SetHudVisible and _OnFightStart can already see it.
            _hudRoot = new GameObject("FightHUD", typeof(RectTransform), typeof(Canvas));
            var view = await AssetManager.Instance.LoadAssetAsync<GameObject>("UI/Fight/UICharacterStateBar");
            var buildView = await AssetManager.Instance.LoadAssetAsync<GameObject>("UI/Fight/UIEnemyBuildingStateBar");
            foreach (var unit in GameUnitManager.instance.infightUnits.unitList)
            {
                // Only buildings and characters get bars; every other unit is skipped.
                bool isBuild = unit is Building.UnitBuild;
                if (!isBuild && unit is not UnitCharacter) continue;
                var go = Object.Instantiate(isBuild ? buildView : view, _hudRoot.transform);
                go.name = "StateBar_" + unit.GetID();
                UIUnitStateBar bar = isBuild ? go.AddComponent<UIEnemyBuildingStateBar>() : go.AddComponent<UICharacterStateBar>();
                bar.SetUid(unit.GetID());
                // Building bars are hidden for the player's own troop and shown for any other
                // troop.
                if (bar is UIEnemyBuildingStateBar buildBar) buildBar.SetShow(unit.commonData.troopId != ETroopsId.Self);
                _bars[unit] = bar;
            }
            // Must finish before fight start, or _OnFightStart finds no prefab and builds no
            // portraits.
            await AssetManager.Instance.PostPreload<GameObject>(HeadView);
            // Opened only after every bar exists; the warning-time event follows.
            await UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_StartBtn_CMSBtn);
            EventManager.Instance.Send(EventManager.EventName.EDBattleWarningTimeStart);
        }

        /// <summary>The battle begins: a survive level's countdown, and a portrait for each fighter of the team the player owns, in team order; a tap selects it.</summary>
        void _OnFightStart()
        {
            // With no current level the comparison is false and no countdown opens.
            if (LevelManager.Instance.CurrentLevel?.GetLevelData().winType == LevelData.EWinType.Survive) UI_CountDownTipController.Open().Forget();
            var view = AssetManager.Instance.GetPreLoadResult<GameObject>(HeadView);
            // No HUD (no level entered, or screens closed) or no preloaded prefab means no
            // portraits.
            if (_hudRoot == null || view == null) return;
            // Keeps only characters in the selected team whose team info has config data.
            var members = GameUnitManager.instance.infightUnits.GetListByTroop(ETroopsId.Self).FindAll(u => u is UnitCharacter && !u.unitUIData.isNPC
                && TeamManager.Instance.GetTeamUnitInfoByUid(u.GetID()).GetConfigInfo() != null);
            // Sorting by uiIndex puts the portraits in team order.
            members.Sort((a, b) => a.unitUIData.uiIndex.CompareTo(b.unitUIData.uiIndex));
            foreach (var unit in members)
            {
                var go = Object.Instantiate(view, _hudRoot.transform);
                go.name = "Head_" + unit.GetID();
                var head = go.AddComponent<UIFightCharacterHead>();
                head.SetData(unit);
                head.Refresh();
                head.AddClick<int>(TeamManager.Instance.SetSelectID, (int)unit.GetID());
                // Its skill charge: a tap on the ready mark selects the unit and puts its skill.
                go.AddComponent<UIFightSkillCD>().SetData(unit);
                // The ready mark is looked up by its path inside the portrait prefab.
                CommonUtils.BindButton(CommonUtils.GetComponent<UnityEngine.UI.Button>(go, "UIHerosHeadIteamCD/ImageBattleReady"), () =>
                {
                    // Selection is set first, so the skill placement starts with this unit
                    // selected.
                    TeamManager.Instance.SetSelectID((int)unit.GetID());
                    FightSkillPutManager.Instance.EnterSkillPut(unit);
                });
                _heads.Add(head);
            }
        }

        /// <summary>
        /// Fire-and-forget, because the event handler cannot await.
        /// </summary>
        void _OnFightEnd(Level level) => _ShowResult(level).Forget();

        async UniTask _ShowResult(Level level)
        {
            // Any value other than true counts as a loss.
            bool win = level.IsWin == true;
            await ShowTransitionMgr.Instance.ShowLevelTransition(win ? UI_LevelTransitionController.OpenType.Success : UI_LevelTransitionController.OpenType.Failed);
            // If the level was left during the transition, nothing is shown over the new state.
            if (LevelManager.Instance.CurrentLevel != level) return;
            if (!win) { await UI_FightFailureController.Open(); return; }
            // Rewards are awaited from the server, so the level is checked again before the settle
            // window opens.
            var rewards = await LevelManager.Instance.ExitRewards();
            if (LevelManager.Instance.CurrentLevel == level) await UI_GetItemSettleController.Open(rewards);
        }

        /// <summary>The level is being left: its screens close and its bars go before its units do.</summary>
        void _OnLevelExit(Level level)
        {
            _CloseScreens();
            GameStateManager.Instance.ChangeState(new GameStateMainScene());
        }

        /// <summary>
        /// Shared by Release and level exit; it resets every piece of per-level state.
        /// </summary>
        void _CloseScreens()
        {
            _level = null;
            // Also closes windows that other code opens, such as the countdown and result screens.
            foreach (var name in new[] { UINameConst.UI_StartBtn_CMSBtn, UINameConst.UIFightTeam, UINameConst.UI_GetItemSettle, UINameConst.UI_FightFailure, UINameConst.UIDefeatGame, UINameConst.UI_LevelTransition, UINameConst.UI_CountDownTip })
                UIManager.Instance.CloseWindow(name);
            // DestroyImmediate removes the canvas with its bars and portraits at once, not at the
            // end of the frame.
            if (_hudRoot != null) Object.DestroyImmediate(_hudRoot);
            _hudRoot = null;
            // The bars and portraits died with the canvas, so only their entries remain to clear.
            _bars.Clear();
            _heads.Clear();
        }
    }
}
