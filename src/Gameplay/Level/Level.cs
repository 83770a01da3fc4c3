using System.Collections.Generic;
using cfg.LevelCfg;
using Framework.EventManager;
using AOT.PostProcess.BlackArea;
using Gameplay.Area;
using Gameplay.Fight.ExtLogic;
using Gameplay.Pause;
using Gameplay.Unit;
using PhxhSDK;

namespace Gameplay.Level
{
    /// <summary>
    /// A level in play: its map, its data, its units, and its flow (prepare, battle, end) as a
    /// state machine run by LevelManager each frame at the level's speed.
    /// </summary>
    public partial class Level
    {
        public int ID => Cfg.Id;
        public DataLevel Cfg { get; }
        public Map Map { get; }
        readonly LevelData _data;
        readonly NFsm _fsm = new NFsm();
        float _speed = ELevelSpeed.Level_1;
        bool _pause;

        public float LevelTime { get; internal set; }
        public bool IsPvPLevel => Cfg.IsPvP;
        public bool IsGiveup { get; private set; }
        /// <summary>Set when the level ends: true for a win of troop 0.</summary>
        public bool? IsWin { get; internal set; }
        public GameUnit selectUnit { get; private set; }
        /// <summary>Extra logic run each battle tick until it asks to be removed.</summary>
        public readonly List<BaseExtLogic> extLogics = new List<BaseExtLogic>();
        /// <summary>The outline of what troop 0 sees.</summary>
        public readonly InvestigateView investigateView = new InvestigateView();
        /// <summary>The cells the selected unit's weapon reaches.</summary>
        public readonly AttackAreaView attackAreaView = new AttackAreaView();

        public Level(DataLevel cfg, Map map, LevelData data)
        {
            Cfg = cfg;
            Map = map;
            _data = data;
        }

        /// <summary>Lays out the level once it is the current one: the grid, the units in the fight, the map overlays, preparation.</summary>
        internal void Enter()
        {
            AreaManager.instance.Init(Map);
            BlackAreaManager.instance.isOpen = _data.blackArea;
            LevelFightSystems.Create(this);
            foreach (var unitData in _data.units)
            {
                var unit = LevelUtils.CreateUnit(unitData);
                GameUnitManager.instance.AddUnit(unit, !unitData.reserve);
                if (!unitData.reserve) unit.Born(unitData.cell, unitData.yaw);
                else unit.transData.bornCellIndex = unitData.cell;
            }
            _fsm.AddState(new LevelStatePrepare(this));
            _fsm.AddState(new LevelStateBattle(this));
            _fsm.AddState(new LevelStateEnd(this));
            investigateView.Init(Map);
            attackAreaView.Init();
            _fsm.ChangeState(ELevelStateIds.Prepare);
        }

        public LevelData GetLevelData() => _data;
        public BaseLevelState CurrentState => (BaseLevelState)_fsm.currentState;

        public float GetSpeed() => _speed;
        public void SetSpeed(float speed)
        {
            _speed = speed;
            _OnScaleChange();
        }

        public bool IsPause() => _pause;
        public void SetPause(bool pause)
        {
            _pause = pause;
            _OnScaleChange();
        }

        void _OnScaleChange()
        {
            bool wasPaused = PauseManager.instance.globalScale == 0;
            PauseManager.instance.globalScale = _pause ? 0 : _speed;
            bool paused = PauseManager.instance.globalScale == 0;
            if (paused != wasPaused) Singlenton<global::EventManager>.Instance.Send(paused ? global::EventManager.EventName.Pause : global::EventManager.EventName.Resume);
            Singlenton<EventManager<EventName>>.Instance.Send(EventName.LevelChangeSpeed);
        }

        public bool IsPreparing() => _fsm.currentState?.id == ELevelStateIds.Prepare;
        public bool IsInBattle() => _fsm.currentState?.id == ELevelStateIds.Battle;
        public bool IsEnd() => _fsm.currentState?.id == ELevelStateIds.End;

        /// <summary>Starts the fight (the start button's call); only from preparation.</summary>
        public void BeginBattle()
        {
            if (IsPreparing()) _fsm.ChangeState(ELevelStateIds.Battle);
        }

        /// <summary>The player gives up: the fight ends as a loss.</summary>
        public void GiveUp()
        {
            if (!IsInBattle()) return;
            IsGiveup = true;
            IsWin = false;
            _fsm.ChangeState(ELevelStateIds.End);
        }

        public void SelectUnit(GameUnit unit)
        {
            selectUnit = unit;
            attackAreaView.SetOwner(unit);
        }

        public void UnSelectUnit()
        {
            selectUnit = null;
            attackAreaView.HideArea();
        }

        /// <summary>Units of two troops are enemies, unless one of them is a passer-by.</summary>
        public static bool IsEnemy(GameUnit a, GameUnit b) =>
            a != null && b != null && a.commonData.troopId != b.commonData.troopId
            && a.commonData.troopId != (int)EGameUnitTroopType.Passerby && b.commonData.troopId != (int)EGameUnitTroopType.Passerby;

        public void LogicUpdate(float dt)
        {
            _fsm.Run(dt * _speed);
            investigateView.LogicUpdate(dt);
            attackAreaView.LogicUpdate(dt);
        }

        public void Dispose()
        {
            investigateView.Dispose();
            attackAreaView.Dispose();
            LevelFightSystems.Dispose();
            GameUnitManager.instance.Clear();
            selectUnit = null;
            UnityEngine.Object.Destroy(Map.TerrainGridSystem.gameObject);
        }
    }
}
