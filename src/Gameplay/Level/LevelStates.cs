using Framework.EventManager;
using Gameplay.Character;
using Gameplay.Unit;
using PhxhSDK;
using TGS;
using UnityEngine;

namespace Gameplay.Level
{
    /// <summary>
    /// The level's states. Taps reach a state as screen points (ClickFromScreen) on the battle's
    /// top-down view, ScreenUnitsPerCell pixels to a cell step, or as cells (CheckCellClick).
    /// </summary>
    public abstract class BaseLevelStateOnMap : BaseLevelState
    {
        public const float ScreenUnitsPerCell = 100f;

        /// <summary>A tap on the grid's cell reaches the level's current state.</summary>
        protected BaseLevelStateOnMap(Level level, int stateId) : base(level, stateId)
        {
            level.Map.TerrainGridSystem.OnCellClick += (tgs, cellIndex, buttonIndex) => { if (_level.CurrentState == this) CheckCellClick(tgs, cellIndex, buttonIndex); };
        }

        protected override void _OnClick(Vector2 screenPosition)
        {
            var tgs = _level.Map.TerrainGridSystem;
            var cell = tgs.CellGetAtPosition(new Vector3(screenPosition.x / ScreenUnitsPerCell, 0, screenPosition.y / ScreenUnitsPerCell));
            if (cell != null) CheckCellClick(tgs, cell.index, 0);
        }

        /// <summary>A tap while a skill is put casts it there; else a tap on a cell with an own unit selects it, and a tap elsewhere orders the selected unit there.</summary>
        protected override void _OnCellClick(TerrainGridSystem tgs, int cellIndex, int buttonIndex)
        {
            if ((UIManager.Instance.GetLoadedWindowByPath(UINameConst.UISkillPut) as UISkillPutController)?.PutOnCell(cellIndex) == true) return;
            foreach (var unit in Area.AreaManager.instance.GetUnitsByCellIndex(cellIndex))
                if (GameUnitManager.instance.canControlUnits.unitList.Contains(unit)) { _level.SelectUnit(unit); return; }
            var selected = _level.selectUnit;
            if (selected != null && !selected.statusData.isDead && _level.IsInBattle()) selected.MoveTo(cellIndex);
        }
    }

    public class LevelStatePrepare : BaseLevelStateOnMap
    {
        public LevelStatePrepare(Level level) : base(level, ELevelStateIds.Prepare) { }
    }

    /// <summary>The fight: time runs, units act, and the level's end conditions are checked each tick.</summary>
    public class LevelStateBattle : BaseLevelStateOnMap
    {
        public LevelStateBattle(Level level) : base(level, ELevelStateIds.Battle) { }

        protected override void _OnEnter(NBaseState exitState, object param)
        {
            foreach (var unit in GameUnitManager.instance.infightUnits.unitList)
                unit.FollowRoad();
            Singlenton<EventManager<EventName>>.Instance.Send(EventName.LevelFightStart);
        }

        protected override void _OnRunning()
        {
            _level.LevelTime += deltaTime;
            GameUnitManager.instance.LogicUpdate(deltaTime);
            LevelFightSystems.LogicUpdate(deltaTime);
            foreach (var logic in _level.extLogics.ToArray()) logic.LogicUpdate(deltaTime);
            _level.extLogics.RemoveAll(logic => logic.needRemove);
            var result = _CheckEnd();
            if (result == null) return;
            _level.IsWin = result;
            isFinished = true;
            nextState = ELevelStateIds.End;
        }

        bool? _CheckEnd()
        {
            var data = _level.GetLevelData();
            var manager = GameUnitManager.instance;
            var own = manager.infightUnits.GetListByTroop(ETroopsId.Self);
            if (own.Count == 0 && manager.reserveUnits.GetListByTroop(ETroopsId.Self).Count == 0) return false;
            switch (data.winType)
            {
                case LevelData.EWinType.KillAll:
                    if (manager.infightUnits.GetListByTroop(ETroopsId.Enemy).Count == 0 && manager.reserveUnits.GetListByTroop(ETroopsId.Enemy).Count == 0) return true;
                    break;
                case LevelData.EWinType.Reach:
                    if (own.Exists(u => u.transData.cellIndex == data.winCell)) return true;
                    break;
                case LevelData.EWinType.Survive:
                    if (_level.LevelTime >= data.winTime) return true;
                    break;
            }
            if (data.loseTime > 0 && _level.LevelTime >= data.loseTime) return false;
            return null;
        }
    }

    /// <summary>The level is over: the result goes to LevelManager, which passes it on.</summary>
    public class LevelStateEnd : BaseLevelStateOnMap
    {
        public LevelStateEnd(Level level) : base(level, ELevelStateIds.End) { }

        protected override void _OnEnter(NBaseState exitState, object param) => Singlenton<LevelManager>.Instance.OnLevelEnd(_level);

        protected override void _OnCellClick(TerrainGridSystem tgs, int cellIndex, int buttonIndex) { }
    }
}
