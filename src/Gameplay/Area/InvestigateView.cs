/*
 * Draws the outline of the area the player's own units can investigate, outside PvP levels. Unit
 * events feed ChangeUnit, which keeps two sets: setPauseSelfUnit with every own player or castle
 * unit, and setSelfUnit with only those that pass the job filters. setShowUnit points at the first
 * while the global time scale is zero and at the second otherwise. A change sets isRefresh, and
 * LogicUpdate then rebuilds once via RefreshView, which unions the cells each shown unit can
 * investigate and draws a line on every side that faces a cell outside that union. Init must run
 * first.
 */
using Gameplay.Area.AttackArea;
using Gameplay.Area.Around;
using Gameplay.Character;
using Gameplay.Common;
using Gameplay.Level;
using Gameplay.Unit;
using PhxhSDK;
using PhxhSDK.Timer;
using System;
using System.Collections.Generic;
using TGS;
using UnityEngine;
using Framework.EventManager;
using cfg.CharacterCfg;
using cfg.LevelCfg;
using Gameplay.Pause;
using Gameplay.Vehicle;

namespace Gameplay.Area
{
    /// <summary>
    /// 调查视图
    /// </summary>
    public sealed class InvestigateView
    {
        /// <summary>
        /// AddUnit and RemoveUnit change set membership; DataUnit only asks for a redraw when the
        /// unit is already in setSelfUnit.
        /// </summary>
        private enum E_DataChange
        {
            AddUnit,
            RemoveUnit,
            DataUnit
        }
        //地图
        private Map         map;
        //预制体节点
        private Transform   tsInvestigateEffectRoot;
        //格子字典
        private Dictionary<int, Cell>   dicCell; 
        //最近速度

        private float       lastSpeed = 0f;

        //是否正在刷新
        private bool        isRefresh = false;
        //自己数据
        private HashSet<GameUnit>       setSelfUnit;
        /// <summary>
        /// Holds units added before the job filters are applied, so it can be a superset of
        /// setSelfUnit.
        /// </summary>
        private HashSet<GameUnit>       setPauseSelfUnit;
        //显示数据
        private HashSet<GameUnit>       setShowUnit;

        //边界索引集合
        private HashSet<int>            setBoardSideIndex = new HashSet<int>();

        /// <summary>
        /// Line objects are placed by side keys from GetBoardIndexBySide; ReturnAll takes every
        /// drawn line back.
        /// </summary>
        private BoardView.InvesitigateBoardLineObjPool      boardLineObjPool;

        /// <summary>
        /// LogicUpdate does nothing while false, even when isRefresh is set.
        /// </summary>
        private bool                    isShow = false;

        //临时使用变量
        private HashSet<Cell>           tempSetCell = new HashSet<Cell>();
        /// <summary>
        /// Reused per unit in RefreshView to avoid allocating a list each time.
        /// </summary>
        private List<int>               tempListCellIndex;
        #region 特效操作
        /// <summary>
        /// Binds a particle effect root to a unit; while active, a looping timer replays the
        /// particles every BattleInvestigateViewTime.
        /// </summary>
        private sealed class EffectCon : IDisposable
        {

            //对应单位
            public GameUnit Unit { get; private set; }
            //粒子特效脚本
            private ParticleSystem particleSys;

            //根节点
            private readonly GameObject goRoot;
            /// <summary>
            /// Setting the same value is a no-op; otherwise the old timer task is always removed
            /// first, so at most one loop task runs per instance.
            /// </summary>
            public bool IsAvtive
            {
                get
                {
                    return goRoot.activeSelf;
                }
                set
                {
                    if (goRoot.activeSelf == value)
                        return;
                    goRoot.SetActive(value);
                    Singlenton<TimerManager>.Instance.RemoveTask(taskId);
                    if (value)
                        taskId = Singlenton<TimerManager>.Instance.AddLoopTask(GLConfig.Inst.Fight.BattleInvestigateViewTime, PlayEffect, false);
                    else
                        particleSys.Stop();
                }
            }

            private int taskId;
            public EffectCon(GameObject root, GameUnit gameUnit)
            {
                goRoot = root;
                Unit = gameUnit;
                particleSys = goRoot.GetComponent<ParticleSystem>();

                // If the root starts inactive this returns early and taskId keeps its default.
                IsAvtive = false;
            }
            /// <summary>
            /// Dead units are always hidden, whatever isShow says; live ones have the effect moved
            /// to their position first.
            /// </summary>
            public void SetInfo(bool isShow)
            {
                //如果死了不显示
                if (Unit.statusData.isDead)
                {
                    IsAvtive = false;
                    return;
                }

                //放置节点
                goRoot.transform.position = Unit.transform.position;
                this.IsAvtive = isShow;
            }

            private void PlayEffect()
            {
               particleSys.Play();
            }

            public void Dispose()
            {
                IsAvtive = false;
            }
        }
        #endregion

        #region Init

        public void Init(Map map)
        {
            // In PvP nothing is created or registered, and every public method below returns early
            // the same way.
            if (Singlenton<LevelManager>.Instance.CurrentLevel.IsPvPLevel)
                return;

            this.map = map;
            tsInvestigateEffectRoot = new GameObject("[InvesitigateEffectRoot]").transform;
            dicCell = new Dictionary<int, Cell>();
            // Keyed by cell index so RefreshView and CheckTempUnsideCell can test whether an index
            // is a real cell.
            foreach (var c in map.TerrainGridSystem.cells)
            {
                dicCell.Add(c.index, c);
            }

            //临时数据
            setSelfUnit = new HashSet<GameUnit>();
            setPauseSelfUnit = new HashSet<GameUnit>();

            boardLineObjPool = new BoardView.InvesitigateBoardLineObjPool();
            boardLineObjPool.Init();

            tempListCellIndex = new List<int>();

            // Fight start fills the sets and calls Show; the handlers below keep the sets current
            // afterwards.
            Singlenton<EventManager<EventName>>.Instance.Register(EventName.LevelFightStart, OnLevelFightStart);

            Singlenton<EventManager<EventName>>.Instance.Register<GameUnit>(EventName.UnitBorn,OnUnitBorn);
            Singlenton<EventManager<EventName>>.Instance.Register<GameUnit>(EventName.UnitBackPrePare, OnUnitBackPrePare);
            Singlenton<EventManager<EventName>>.Instance.Register<GameUnit>(EventName.GameUnit_Dead, OnUnitDead);
            Singlenton<EventManager<EventName>>.Instance.Register<GameUnit>(EventName.GameUnit_ChangeCell, OnUnitChangeCell);

            Singlenton<EventManager<EventName>>.Instance.Register(EventName.LevelChangeSpeed, OnLevelSpeedChange);

            Singlenton<EventManager<EventName>>.Instance.Register<UnitCharacter>(EventName.Unit_Up_Vehicle, OnEnterUnit);
            Singlenton<EventManager<EventName>>.Instance.Register<EDExitUnitContainer>(EventName.Unit_Exit_Vehicle,OnExitUnit);
            Singlenton<EventManager<EventName>>.Instance.Register<(uint,GameUnit)>(EventName.UnitReplace,OnUnitReplace);
        }
        #endregion

        #region 外部接口
        /// <summary>
        /// 显示
        /// </summary>
        public void Show()
        {
            if (Singlenton<LevelManager>.Instance.CurrentLevel.IsPvPLevel)
                return;
            // Forces a rebuild on the next LogicUpdate.
            isRefresh = true;
            isShow = true;
        }

        /// <summary>
        /// 逻辑刷新
        /// </summary>
        public void LogicUpdate(float dt)
        {
            if (Singlenton<LevelManager>.Instance.CurrentLevel.IsPvPLevel)
                return;

            if (!isShow)
                return;

            // Many events within one frame collapse into one RefreshView.
            if (!isRefresh)
                return;
            isRefresh = false;
            RefreshView();
        }

        /// <summary>
        /// 隐藏
        /// </summary>
        public void Hide()
        {
            if (Singlenton<LevelManager>.Instance.CurrentLevel.IsPvPLevel)
                return;
            // Lines are returned now; isRefresh is left as is, and Show sets it again anyway.
            isShow = false;
            boardLineObjPool.ReturnAll();
        }

        /// <summary>
        /// 销毁
        /// </summary>
        public void Dispose()
        {
            if (Singlenton<LevelManager>.Instance.CurrentLevel.IsPvPLevel)
                return;

            // Unregisters the same handlers Init registered, in reverse order.
            Singlenton<EventManager<EventName>>.Instance.Unregister<(uint, GameUnit)>(EventName.UnitReplace, OnUnitReplace);
            Singlenton<EventManager<EventName>>.Instance.Unregister<EDExitUnitContainer>(EventName.Unit_Exit_Vehicle,OnExitUnit);
            Singlenton<EventManager<EventName>>.Instance.Unregister<UnitCharacter>(EventName.Unit_Up_Vehicle, OnEnterUnit);
            Singlenton<EventManager<EventName>>.Instance.Unregister(EventName.LevelChangeSpeed, OnLevelSpeedChange);

            Singlenton<EventManager<EventName>>.Instance.Unregister<GameUnit>(EventName.GameUnit_ChangeCell, OnUnitChangeCell);
            Singlenton<EventManager<EventName>>.Instance.Unregister<GameUnit>(EventName.GameUnit_Dead, OnUnitDead);

            Singlenton<EventManager<EventName>>.Instance.Unregister<GameUnit>(EventName.UnitBackPrePare, OnUnitBackPrePare);
            Singlenton<EventManager<EventName>>.Instance.Unregister<GameUnit>(EventName.UnitBorn, OnUnitBorn);
            Singlenton<EventManager<EventName>>.Instance.Unregister(EventName.LevelFightStart, OnLevelFightStart);

            Hide();
            if (dicCell != null)
            {
                dicCell.Clear();
                dicCell = null;
            }

            if (tempListCellIndex != null)
            {
                tempListCellIndex.Clear();
                tempListCellIndex = null;
            }

            if (setPauseSelfUnit != null)
            {
                setPauseSelfUnit.Clear();
                setPauseSelfUnit = null;
            }

            if (setSelfUnit != null)
            {
                setSelfUnit.Clear();
                setSelfUnit = null;
            }

            boardLineObjPool.Dispose();
            boardLineObjPool = null;
        }
        #endregion

        #region 过程
        /// <summary>
        /// 刷新节点
        /// </summary>
        private void RefreshView()
        {
            // Rebuilds from scratch: all lines go back to the pool and both temporary sets are
            // emptied. setShowUnit is assigned only by OnLevelFightStart and OnLevelSpeedChange.
            boardLineObjPool.ReturnAll();
            tempSetCell.Clear();
            setBoardSideIndex.Clear();

            foreach (var unit in setShowUnit)
            {
                // Same job filters as ChangeUnit, applied again because setPauseSelfUnit holds
                // units that skipped them.
                if (!GameSettingManager.Instance.SettingData.IsOpenInvestigateScoutJob)
                {
                    if (unit is UnitCharacter unitCharacter)
                    {
                        if (Ejob.Scout == unitCharacter.commonData.job)
                            continue;
                    }
                }

                if (!GameSettingManager.Instance.SettingData.IsOpenInvestigateOtherJob)
                {
                    if (unit is UnitCharacter unitCharacter)
                    {
                        if (Ejob.Scout != unitCharacter.commonData.job)
                            continue;
                    }

                    if (unit is UnitVehicle)
                        continue;
                }

                tempListCellIndex.Clear();
                // A cell counts only if it lies within InvestigateRange and is also in the attack
                // area for that range.
                AttackAreaData attackAreaData = AreaManager.instance.attackAreaManager.GetAttackArea(unit.transData.cellIndex, unit.fightData.InvestigateRange);
                AroundHelper.GetAroundLogic(unit.transData.cellIndex, unit.fightData.InvestigateRange,tempListCellIndex);
                // The unit's own cell is appended so it is tested as well.
                tempListCellIndex.Add(unit.transData.cellIndex);
                foreach (int index in tempListCellIndex)
                {
                    if (!dicCell.TryGetValue(index, out Cell cell))
                        continue;

                    if (!attackAreaData.canAttackCells.Contains(index))
                        continue;
                    // A set, so overlapping ranges of several units merge and only the outer edge
                    // of the union gets lines.
                    tempSetCell.Add(cell);

                }
            }

            //遍历每个元素获取边的信息
            foreach (var cell in tempSetCell)
            {
                // The set is passed by reference and filled with side keys across all cells.
                GetBoardSideMath(cell, tempSetCell, ref setBoardSideIndex);
            }

            foreach (var sideIndex in setBoardSideIndex)
            {
                // One line object per side key.
                boardLineObjPool.CreateBoardAt(sideIndex);
            }
        }

        /// <summary>
        /// Row is used as x and column as y; the six neighbours' column offsets depend on whether
        /// the row is odd. For row 3, column 5, sides 1 to 6 check (2,6), (2,5), (3,6), (3,4),
        /// (4,6), (4,5); for row 4, column 5 they check (3,5), (3,4), (4,6), (4,4), (5,5), (5,4).
        /// </summary>
        private void GetBoardSideMath(Cell cell, HashSet<Cell> setCell, ref HashSet<int> setSide)
        {
            Vector2Int offset = new Vector2Int((int)cell.row, (int)cell.column);
            //奇数列
            if ((offset.x & 1) == 1)
            {
                //1
                Vector2Int checkOffset = new Vector2Int(offset.x - 1, offset.y + 1);
                CheckTempUnsideCell(cell, checkOffset, setCell,1,ref setSide);

                //2
                checkOffset = new Vector2Int(offset.x - 1, offset.y);
                CheckTempUnsideCell(cell, checkOffset, setCell,2, ref setSide);

                //3
                checkOffset = new Vector2Int(offset.x , offset.y + 1);
                CheckTempUnsideCell(cell, checkOffset, setCell,3, ref setSide);

                //4
                checkOffset = new Vector2Int(offset.x , offset.y - 1);
                CheckTempUnsideCell(cell, checkOffset, setCell,4, ref setSide);

                //5
                checkOffset = new Vector2Int(offset.x + 1, offset.y + 1);
                CheckTempUnsideCell(cell, checkOffset, setCell,5, ref setSide);

                //6
                checkOffset = new Vector2Int(offset.x + 1, offset.y);
                CheckTempUnsideCell(cell, checkOffset, setCell, 6, ref setSide);
            }
            else
            {
                //1
                Vector2Int checkOffset = new Vector2Int(offset.x - 1, offset.y);
                CheckTempUnsideCell(cell, checkOffset, setCell, 1, ref setSide);

                //2
                checkOffset = new Vector2Int(offset.x - 1, offset.y - 1);
                CheckTempUnsideCell(cell, checkOffset, setCell,2, ref setSide);

                //3
                checkOffset = new Vector2Int(offset.x, offset.y + 1);
                CheckTempUnsideCell(cell, checkOffset, setCell,3, ref setSide);

                //4
                checkOffset = new Vector2Int(offset.x, offset.y - 1);
                CheckTempUnsideCell(cell, checkOffset, setCell,4,ref setSide);

                //5
                checkOffset = new Vector2Int(offset.x + 1, offset.y);
                CheckTempUnsideCell(cell, checkOffset, setCell,5, ref setSide);

                //6
                checkOffset = new Vector2Int(offset.x + 1, offset.y - 1);
                CheckTempUnsideCell(cell, checkOffset, setCell,6, ref setSide);
            }
        }

        /// <summary>
        /// A side is a border when the neighbour position maps to no known cell, such as off the
        /// map, or to a cell outside the shown set; an inside neighbour adds nothing.
        /// </summary>
        private void CheckTempUnsideCell(Cell cell, Vector2Int pos, HashSet<Cell> setCell, int side, ref HashSet<int> setSide)
        {
            int posIndex = map.BlockPosition2TGSCellIndex(pos);
            if (!dicCell.TryGetValue(posIndex, out Cell checkCell))
            {
                setSide.Add(GetBoardIndexBySide(cell.index, side));
                return;
            }

            //在显示区域内
            if (setCell.Contains(checkCell))
                return;
    
            setSide.Add(GetBoardIndexBySide(cell.index, side));
        }


        /// <summary>
        /// Packs cell and side into one key: cell 42, side 3 gives 423. Sides run 1 to 6, so keys
        /// never collide. A shared edge is only added from the inside cell, so it gets one key.
        /// </summary>
        private int GetBoardIndexBySide(int centerCellIndex, int side)
        {
            return (centerCellIndex * 10) + side;
        }

        #endregion
        #region Unit
        /// <summary>
        /// 单位改变
        /// </summary>
        /// <param name="dataChange"></param>
        /// <param name="gameUnit"></param>
        private void ChangeUnit(GameUnit gameUnit, E_DataChange dataChange, bool isForceRefresh = false)
        {
            // Only player and castle units with troopId 0 are tracked; all others are ignored.
            if (0 != gameUnit.commonData.troopId)
                return;

            if ((EGameUnitType.Enum_Player != gameUnit.gameunitType) && (EGameUnitType.Enum_Castle != gameUnit.gameunitType))
                return;

            bool isChange;
            if (E_DataChange.AddUnit == dataChange)
            {
                // Added before the job filters, so a unit filtered out here still shows while
                // paused.
                if (setPauseSelfUnit.Add(gameUnit))
                {
                }

                if (!GameSettingManager.Instance.SettingData.IsOpenInvestigateScoutJob)
                {
                    if (gameUnit is UnitCharacter unitCharacter)
                    {
                        if (Ejob.Scout == unitCharacter.commonData.job)
                            return;
                    }
                }

                if (!GameSettingManager.Instance.SettingData.IsOpenInvestigateOtherJob)
                {
                    if (gameUnit is UnitCharacter unitCharacter)
                    {
                        if (Ejob.Scout != unitCharacter.commonData.job)
                            return;
                    }

                    if (gameUnit is UnitVehicle)
                        return;
                }

                // isChange is true only when the unit was not in setSelfUnit yet.
                isChange = setSelfUnit.Add(gameUnit);
            }
            else if (E_DataChange.RemoveUnit == dataChange)
            {

                // Removal from the pause set always happens; only the scout filter is checked
                // before removal from setSelfUnit.
                if (setPauseSelfUnit.Remove(gameUnit))
                {
                }

                if (!GameSettingManager.Instance.SettingData.IsOpenInvestigateScoutJob)
                {
                    if (gameUnit is UnitCharacter unitCharacter)
                    {
                        if (Ejob.Scout == unitCharacter.commonData.job)
                            return;
                    }
                }
                isChange = setSelfUnit.Remove(gameUnit);
            }
            else
            {
                // A tracked unit that moved needs its range redrawn; an untracked one does not.
                isChange = setSelfUnit.Contains(gameUnit);
            }

            // Only changes to setSelfUnit trigger a redraw; a change to setPauseSelfUnit alone
            // does not.
            if (isForceRefresh || isChange)
                isRefresh = true;
        }
        #endregion



        
        #region 事件侦听
        /// <summary>
        /// 速度改变
        /// </summary>
        private void OnLevelSpeedChange()
        {
            // Acts only when the scale crosses zero: pausing shows setPauseSelfUnit, resuming
            // shows setSelfUnit. A change between two nonzero speeds does nothing.
            if ((0f != lastSpeed) && (0f == PauseManager.instance.globalScale))
            {
                lastSpeed = PauseManager.instance.globalScale;
                setShowUnit = setPauseSelfUnit;
                isRefresh = true;
            }
            else if ((0f == lastSpeed) && (0f != PauseManager.instance.globalScale))
            {
                lastSpeed = PauseManager.instance.globalScale;
                setShowUnit = setSelfUnit;
                isRefresh = true;
            }
        }

        private void OnLevelFightStart()
        {
            // Records the starting scale so OnLevelSpeedChange can detect the first crossing of
            // zero.
            lastSpeed = PauseManager.instance.globalScale;
            foreach (var unit in GameUnitManager.instance.infightUnits.unitList)
            {
                ChangeUnit(unit, E_DataChange.AddUnit);
            }

            // The fight starts in the unpaused view.
            setShowUnit = setSelfUnit;
            Show();
        }
        /// <summary>
        /// 角色出生
        /// </summary>
        /// <param name="gameUnit"></param>
        private void OnUnitBorn(GameUnit gameUnit)
        {
            ChangeUnit(gameUnit, E_DataChange.AddUnit);
        }

        /// <summary>
        /// 角色返回备战
        /// </summary>
        /// <param name="gameUnit"></param>
        private void OnUnitBackPrePare(GameUnit gameUnit)
        {
            ChangeUnit(gameUnit, E_DataChange.RemoveUnit);
        }
        /// <summary>
        /// 单位死亡
        /// </summary>
        private void OnUnitDead(GameUnit gameUnit)
        {
            ChangeUnit(gameUnit, E_DataChange.RemoveUnit);
        }

        private void OnUnitChangeCell(GameUnit gameUnit)
        {
            ChangeUnit(gameUnit, E_DataChange.DataUnit);
        }


        /// <summary>
        /// 进入单位
        /// </summary>
        /// <param name="unitCharacter"></param>
        private void OnEnterUnit(UnitCharacter unitCharacter)
        {
            // A character boarding a vehicle is removed like a dead unit; leaving the vehicle adds
            // it again.
            ChangeUnit(unitCharacter, E_DataChange.RemoveUnit);
        }


        /// <summary>
        /// 离开单位
        /// </summary>
        private void OnExitUnit(EDExitUnitContainer edExitUnitContainer)
        {
            ChangeUnit(edExitUnitContainer.unit, E_DataChange.AddUnit);
        }

        /// <summary>
        /// 单位替身
        /// </summary>
        /// <param name="data"></param>
        private void OnUnitReplace((uint, GameUnit) data)
        {
            // Item1 is the ID of the unit being replaced; Item2 is only checked against the troop
            // and type rules here.
            uint unitRefresh = data.Item1;
            var gameUnit = data.Item2;
           
            if (0 != gameUnit.commonData.troopId)
                return;
            
            if ((EGameUnitType.Enum_Player != gameUnit.gameunitType) && (EGameUnitType.Enum_Castle != gameUnit.gameunitType))
                return;
            // The first unit in setSelfUnit with that ID is removed; if none matches,
            // checkOverUnit stays null and Remove changes nothing.
            GameUnit checkOverUnit = null;
            foreach (var unit in setSelfUnit)
            {
                if (unit.GetID() != unitRefresh)
                    continue;
                checkOverUnit = unit;
                break;
            }

            setSelfUnit.Remove(checkOverUnit);
            // Set even when nothing was removed.
            isRefresh = true;
        }

        #endregion
    }
}
