/*
 * Draws one owning unit's attack range as coloured board tiles on the current level's terrain
 * grid, and rebuilds them only when the owner's cell or main-weapon attack distance changes.
 * LogicUpdate drives it: each tick it decides whether the area should show, gets cell indices from
 * _GetAttackAreaCells (angle-filtered when the owner is a building), then fills
 * _cacheBoardViewList through BoardViewHelper and creates each tile's object. The cached last cell
 * and distance are reset to -1 by SetOwner, CancelForce and the hide branch, which forces a
 * rebuild on the next update. Init must run first to set the colours and subscribe to
 * unit-enter-building events, and Dispose removes that subscription.
 */
using RenterelSDK;
using System.Collections.Generic;
using DG.Tweening;
using Framework;
using Framework.EventManager;
using Gameplay.Area.AttackArea;
using Gameplay.Area.BoardView;
using Gameplay.Building;
using Gameplay.Level;
using Gameplay.Searching;
using Gameplay.Unit;
using Gameplay.Unit.Skill;
using UnityEngine;
using UnityEngine.Pool;

namespace Gameplay.Area
{
    /// <summary>
    /// * 攻击范围显示
    /// 
    /// 负责把所属单位主武器的可攻击格子展示出来的地图显示
    /// </summary>
    public class AttackAreaView
    {
        // 所属战斗单元
        public GameUnit owner;
        
        public bool isAreaShowed = false;
        
        /// <summary>
        /// -1 means nothing has been drawn for the current owner, so the next LogicUpdate
        /// comparison fails and the tiles are rebuilt.
        /// </summary>
        private int _lastCellIndex = -1; // 上次显示时的格子索引
        private int _lastAttackDistance = -1; // 上次显示时的攻击距离
        
        private Color _hintColor;
        
        private Color _hintColor2;
        
        /// <summary>
        /// While this is set, LogicUpdate keeps the area hidden even with a live owner, and only
        /// CancelForce clears it.
        /// </summary>
        private bool _forceHide;
        public void Init()
        {
            // If the colour string fails to parse, red is used instead.
            if (!ColorUtility.TryParseHtmlString("#FFCB54", out var color))
            {
                color = Color.red;
            }
            _hintColor = color;
            
            if (!ColorUtility.TryParseHtmlString("#c26b36", out var color2))
            {
                color2 = Color.red;
            }
            _hintColor2 = color2;
            // The second colour's alpha is zeroed before it is passed as the second colour to
            // every tile in LogicUpdate.
            _hintColor2.a = 0;
            
            Singlenton<EventManager<EventName>>.Instance.Register<GameUnit>(EventName.OnUnitEnterBuild, _OnUnitEnterBuilding);
        }

        /// <summary>
        /// When the owner enters a building whose weapon needs a handling unit, the view switches
        /// to the building's range. After that the owner is the building, so later events for the
        /// original unit no longer match.
        /// </summary>
        private void _OnUnitEnterBuilding(GameUnit unit)
        {
            if (owner == unit)
            {
                if (unit.commonData.belongBuild.buildWeapon.needHandleUnit)
                {
                    SetOwner(unit.commonData.belongBuild);
                }
            }
        }


        public void SetOwner(GameUnit u)
        {
            this.owner = u;
            this._lastCellIndex = -1;
            this._lastAttackDistance = -1;
        }
        
        /// <summary>
        /// Clearing owner keeps LogicUpdate hidden until SetOwner is called, whereas ForceHide
        /// keeps the owner for CancelForce.
        /// </summary>
        public void HideArea()
        {
            owner = null;
            _HideArea();
           
        }
        
        public void ForceHide()
        {
            _forceHide = true;
            _HideArea();
        }

        public void CancelForce()
        {
            _forceHide = false;
            if (owner != null)
            {
                // Re-setting the same owner resets the cached cell and distance, so the next
                // update redraws the area.
                SetOwner(owner);
            }
        }
        
        private List<BoardViewData> _cacheBoardViewList = new List<BoardViewData>();
        
        private void _HideArea()
        {
            // The guard stops the tile list from being destroyed twice when several hide paths
            // run.
            if (!isAreaShowed) return;
            isAreaShowed = false;
            for (int i = 0; i < _cacheBoardViewList.Count; i++)
            {
                var boardData = _cacheBoardViewList[i];
                boardData.Destroy(Singlenton<LevelManager>.Instance.CurrentLevel.Map.TerrainGridSystem);
            }
            _cacheBoardViewList.Clear();
        }

        private List<int> _GetAttackAreaCells()
        {
            if (owner is UnitBuild unitBuild)
            {
                AttackAreaData data = AreaManager.instance.attackAreaManager.GetAttackArea(owner.transData.cellIndex, owner.fightData.mainWeaponData.attackDistance);
                // Weapons that ignore blocking show every cell in range, and other weapons show
                // only the reachable cells.
                var list = owner.fightData.mainWeaponData.isAttackIgnoreBlock ? data.totalCells : data.canAttackCells;
                //再根据建筑武器的旋转角度范围重新过滤一次list
                list = _RefilterAreaCellsByAngle(list, unitBuild.buildWeapon.rawConfig.MinRotateAngle, unitBuild.buildWeapon.rawConfig.MaxRotateAngle);
                return list;
            }
            else
            {
                AttackAreaData data = AreaManager.instance.attackAreaManager.GetAttackArea(owner.transData.cellIndex, owner.fightData.mainWeaponData.attackDistance);
                var list = owner.fightData.mainWeaponData.isAttackIgnoreBlock ? data.totalCells : data.canAttackCells;
                return list;
            }
        }


        /// <summary>
        /// Keeps the cells whose flat direction from the attacker's cell lies within [minAngle,
        /// maxAngle] inclusive, measured as a signed angle about world up from the attacker's
        /// forward. For example, a cell straight to its right gives +90 and is kept when maxAngle
        /// is 90 or more.
        /// </summary>
        public static List<int> RefilterAreaCellsByAngle(GameUnit attacker, List<int> areaCellList, float minAngle,
            float maxAngle)
        {
            List<int> resultList = new List<int>();
            var forward = attacker.transform.forward;
            int fromIdx = attacker.transData.cellIndex;
            Vector3 from = AreaManager.instance.GetWorldPosByIndex(fromIdx);
            for (int i = 0; i < areaCellList.Count; i++)
            {
                int toIdx = areaCellList[i];
                Vector3 to = AreaManager.instance.GetWorldPosByIndex(toIdx);
                var dir = to - from;
                // Dropping the height means that terrain elevation does not skew the angle.
                dir.y = 0;
                var angle = Vector3.SignedAngle(forward, dir, Vector3.up);
                if (angle >= minAngle && angle <= maxAngle)
                {
                    resultList.Add(toIdx);
                }
            }

            return resultList;
        }
        private List<int> _RefilterAreaCellsByAngle(List<int> areaCellList, float minAngle, float maxAngle)
        {
            return RefilterAreaCellsByAngle(owner, areaCellList, minAngle, maxAngle);
        }
       

        public void LogicUpdate(float dt)
        {
            // The area is shown only for a living owner that has a positive attack distance and no
            // forced hide.
            bool shouldShow = owner != null && !owner.statusData.isDead && !_forceHide && owner.fightData.mainWeaponData.attackDistance > 0;
            
            if (shouldShow) 
            {
                int cellIndex = owner.transData.cellIndex;
                int attackDistance = owner.fightData.mainWeaponData.attackDistance;
                // Tiles are rebuilt only when the cell or distance changes, so a stationary unit
                // costs nothing per tick.
                if (cellIndex != _lastCellIndex || _lastAttackDistance != attackDistance) 
                {
                    _lastCellIndex = cellIndex; 
                    _lastAttackDistance = attackDistance;
                    
                    if (this.isAreaShowed)
                    {
                        _HideArea();
                    }
                    
                    //获取攻击范围格子
                    List<int> finalAttackList = _GetAttackAreaCells();

                   
                    //生成新
                    BoardViewHelper.GenerateBoard(finalAttackList, _cacheBoardViewList, Singlenton<LevelManager>.Instance.CurrentLevel.Map.TerrainGridSystem);
                    for (int i = 0; i < _cacheBoardViewList.Count; i++)
                    {
                        BoardViewData boardData = _cacheBoardViewList[i];
                        boardData.CreateBoardViewObj(Singlenton<LevelManager>.Instance.CurrentLevel.Map.TerrainGridSystem, this._hintColor, _hintColor2, -1);
                    }
                    this.isAreaShowed = true;
                    
                }
                
            }
            else
            {
                if (this.isAreaShowed)
                {
                    _HideArea(); 
                }
                // The reset means that showing the area again always rebuilds it, even at the same
                // cell.
                _lastCellIndex = -1;
                _lastAttackDistance = -1;
            }
        }

        public void Dispose()
        {
            Singlenton<EventManager<EventName>>.Instance.Unregister<GameUnit>(EventName.OnUnitEnterBuild, _OnUnitEnterBuilding);
        }
    }
}
