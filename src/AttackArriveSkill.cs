/*
 * Carries out a commander order aimed at one cell. If the cell holds targetable enemies or
 * click-attackable buildings, each eligible own unit is put into the attack state for them.
 * Otherwise own units spread out, starting on the clicked cell and then filling the rings around
 * it. StartExecute opens each run and EndExecute closes it. Stop sends every own unit back to its
 * default AI state.
 */
using System.Collections.Generic;
using Gameplay.Area;
using Gameplay.Building;
using Gameplay.CommanderSkill;
using Gameplay.Unit;
using PhxhSDK;
using UnityEngine;
using Cysharp.Threading.Tasks;
using Gameplay;
using Gameplay.AI;
using Gameplay.Level;
using WhaleGameCore;
using System.Linq;
using Framework;


/// <summary>
/// 攻击前进技能
/// </summary>
public class AttackArriveSkill : CommanderSkillBase
{
    /// <summary>
    /// Number of rings searched around the target cell when spreading units, from ring 1 out to
    /// ring 4.
    /// </summary>
    public const int MAX_STEP = 4;

    public AttackArriveSkill(CommanderSkillInfo commanderSkillInfo) : base(commanderSkillInfo) { }

    public override string SkillName => "攻击前进";

    public override void Execute(int cellIndex)
    {
        StartExecute();
        List<GameUnit> gameUnits = AreaManager.instance.GetUnitsByCellIndex(cellIndex);
        var selfUnits = GetSelfUnits();
        bool isFindTarget = false;
        foreach (var gameUnit in gameUnits)
        {
            // A unit in the cell counts as a target only if it is an enemy of the first own unit
            // or a building configured as click-attackable; selfUnits[0] serves as the side
            // reference.
            if (!Level.IsEnemy(gameUnit, selfUnits[0]) && !(gameUnit is UnitBuild ub && ub.configData.rawConfig.IsClickBeAttack))
                continue;
            if (gameUnit.statusData.isForceHide)
                continue;
            // The state call runs once for each pair of target and own unit, in cell order, so
            // with two targets each own unit receives two calls.
            foreach (var unit in selfUnits)
            {
                if (unit.statusData.isInVehicle) continue;
                //判断攻击目标是否为地方
                if (!gameUnit.statusData.CheckCanBeTarget(unit))
                    continue;
                LogSkillExecution($"单位{unit.GetID()} 将{gameUnit.GetID()} 设为目标");
                ExecuteInEnemyCellState(unit, gameUnit);
                isFindTarget = true;
            }
        }
        // Any accepted target ends the run here, so units never both attack and move.
        if (isFindTarget)
        {
            EndExecute();
            return;
        }
        
        ExecuteMoveToCell(cellIndex);
        EndExecute();
    }
    
    

    public override void Stop()
    {
        var units = GetSelfUnits();
        foreach (var unit in units)
        {
            // Every own unit is reset, whatever state it is in now.
            AIManager.Instance.SwitchStateToDefault(unit);
        }
        EndExecute();
    }

   

    /// <summary>
    /// 空地：按单位表顺序顺时针范围移动
    /// </summary>
    private void ExecuteMoveToCell(int cellIndex)
    {
        var map = GetCurrentMap();
        var units = GetSelfUnits();
        List<GameUnit> canMoveUnits = new List<GameUnit>();
        foreach (var unit in units)
        {
            // Dead units and units in vehicles get no cell; the rest keep their order from
            // GetSelfUnits, which decides who is placed first.
            if(unit.statusData.isInVehicle || unit.statusData.isDead) continue;
            canMoveUnits.Add(unit);
        }
        Dictionary<GameUnit, int> cellIndexDic = new Dictionary<GameUnit, int>();
        var index = 0;
        // With no movable units the dictionary stays empty; the first check in the ring loop then
        // breaks at once, and nothing moves.
        if (canMoveUnits.Count > 0)
        {
            // The first unit must be able to stand on the clicked cell itself; if it cannot, the
            // whole move is abandoned with an error tip and no unit moves.
            if (SampleCanUnitMoveTo(canMoveUnits[0], cellIndex))
            {
                cellIndexDic.Add(canMoveUnits[0], cellIndex);
                index = 1;
            }
            else
            {
                EndExecute(true);
                DebugUtil.Log("AttackArriveSkill Unit Cannot move, id = {0},  cell = {1}",canMoveUnits[0].GetID(), cellIndex);
                UITipsManager.ShowTips(CommonUtils.GetLocalizeText("battle_no_pass"), EShowTipType.Error);
                return;
            }
        }
        var isFindCellIndex = false;
        // Rings are filled in order, cell by cell. With 5 movable units, unit 0 takes the target
        // cell and units 1–4 take the first four passable cells of ring 1. If ring 1 has only two,
        // units 3 and 4 move on to ring 2.
        for (int i = 1; i <= MAX_STEP; i++)
        {
            if (isFindCellIndex)
            {
                break;
            }
            // Step i covers only ring i, e.g. step 1 covers ring 1, step 4 covers ring 4, so
            // adjacent steps never overlap and ring 0 stays with the first unit.
            var minRing = i;
            var maxRing = i;
            var aroundCells = map.TerrainGridSystem.CellGetNeighboursWithinRange(cellIndex, minRing, maxRing,
                                            skipIfCellIsOccupied: -1,
                                            canCrossCellType: TGS.CanCrossCheckType.CantCrossTriggers);
            foreach (var cIndex in aroundCells)
            {
                // Once every unit holds a cell, the flag also stops the outer ring loop.
                if(index >= canMoveUnits.Count)
                {
                    isFindCellIndex = true;
                    break;
                }
                var gameUnit = canMoveUnits[index];
                // A cell this unit cannot reach is skipped, but the same unit tries the next cell;
                // index only advances on success. Units still without a cell after ring 4 do not
                // move.
                if (!CanUnitMoveTo(gameUnit, cIndex))
                {
                    DebugUtil.Log("AttackArriveSkill Unit Cannot move, id = {0},  cell = {1}",gameUnit.GetID(), cIndex);
                    continue;
                }
                cellIndexDic.Add(gameUnit, cIndex);
                index++;
                LogSkillExecution($"单位{gameUnit.GetID()}找到地格：{cIndex}");
            }
        }
        // Move orders are issued only after every assignment is made; each unit appears once as a
        // key.
        foreach (var keyValuePair in cellIndexDic)
        {
            ExecuteInEmptyCellState(keyValuePair.Key, keyValuePair.Value);
        }
    }
}
