using System;
using System.Collections.Generic;
using cfg.CharacterCfg;
using Gameplay.AI;
using Gameplay.Area;
using Gameplay.Level;
using Gameplay.Unit;
using Gameplay.Vehicle.Impl;
using UnityEngine;

/// <summary>
/// The AI's grid queries and move orders on the battle's hex grid: finding enemies, friends,
/// vehicles and cells around a unit, patrol points, distances in steps, and moves that check a
/// path first. A range below 0 means the unit's own sight (unlimited when it has none).
/// </summary>
public static class AIUtils
{
    static AreaManager Area => AreaManager.instance;
    static List<GameUnit> InFight => GameUnitManager.instance.infightUnits.unitList;

    public static GameUnit FindUnit(uint id) => id == 0 ? null : GameUnitManager.instance.infightUnits.Search(id);

    public static int GetDistance(int cellIndex1, int cellIndex2) =>
        cellIndex1 < 0 || cellIndex2 < 0 ? int.MaxValue : Area.GetDistance(cellIndex1, cellIndex2);

    public static Vector3 GetCellPosFromIndex(int cellIndex) => Area.GetWorldPosByIndex(cellIndex);

    public static int ClampCoord(int value, int min, int max) => Mathf.Clamp(value, min, max);

    static bool OnMap(GameUnit unit) => unit != null && !unit.statusData.isDead && unit.transData.cellIndex >= 0;
    static bool IsJob(GameUnit unit, Ejob job) => job == Ejob.None || unit.commonData.job == job;
    static int Sight(GameUnit owner, int range) => range >= 0 ? range : owner.fightData.InvestigateRange > 0 ? owner.fightData.InvestigateRange : int.MaxValue;

    /// <summary>An enemy of the owner on the map that the owner's weapon may take as a target.</summary>
    public static bool CheckCanBeTarget(GameUnit owner, GameUnit target) =>
        OnMap(target) && Level.IsEnemy(owner, target) && target.statusData.CheckCanBeTarget(owner.fightData.mainWeaponData, 0);

    static Dictionary<GameUnit, int> Collect(GameUnit owner, int range, Func<GameUnit, bool> pick, int minRange = 0)
    {
        var result = new Dictionary<GameUnit, int>();
        if (!OnMap(owner)) return result;
        foreach (var unit in InFight)
        {
            if (unit == owner || !OnMap(unit) || !pick(unit)) continue;
            int distance = GetDistance(owner.transData.cellIndex, unit.transData.cellIndex);
            if (distance >= minRange && distance <= range) result[unit] = distance;
        }
        return result;
    }

    /// <summary>The targetable enemies of a job within [minRange, range] steps, with their distances.</summary>
    public static Dictionary<GameUnit, int> FindEnemiesInRange(GameUnit owner, int range, Ejob job = Ejob.None, int minRange = 0) =>
        Collect(owner, Sight(owner, range), u => CheckCanBeTarget(owner, u) && IsJob(u, job), minRange);

    /// <summary>The owner's troop mates of a job within range, with their distances.</summary>
    public static Dictionary<GameUnit, int> FindFriendsWithDistance(GameUnit owner, int range, Ejob job = Ejob.None) =>
        Collect(owner, Sight(owner, range), u => u.commonData.troopId == owner.commonData.troopId && IsJob(u, job));

    public static List<GameUnit> FindFriendsInSightDistance(GameUnit owner) => new List<GameUnit>(FindFriendsWithDistance(owner, -1).Keys);

    public static GameUnit GetNearestUnit(Dictionary<GameUnit, int> units)
    {
        GameUnit best = null;
        int bestDistance = int.MaxValue;
        foreach (var pair in units)
            if (pair.Value < bestDistance) { bestDistance = pair.Value; best = pair.Key; }
        return best;
    }

    public static GameUnit FindNearestTarget(GameUnit owner, int range = -1, Ejob job = Ejob.None) => GetNearestUnit(FindEnemiesInRange(owner, range, job));

    public static GameUnit FindNearestFriend(GameUnit owner, int range = -1, Ejob job = Ejob.None) => GetNearestUnit(FindFriendsWithDistance(owner, range, job));

    /// <summary>The nearest enemy NPC (a unit the player does not order) that the owner's weapon reaches.</summary>
    public static GameUnit FindNearestEnemyNpcInShootRange(GameUnit owner) =>
        GetNearestUnit(Collect(owner, owner.fightData.mainWeaponData.attackDistance, u => CheckCanBeTarget(owner, u) && !u.commonData.canControl));

    /// <summary>A random enemy within range other than the one to overlook.</summary>
    public static GameUnit FindRandomTarget(GameUnit owner, uint overlookTargetID, int range)
    {
        var targets = new List<GameUnit>(FindEnemiesInRange(owner, range).Keys);
        targets.RemoveAll(u => u.GetID() == overlookTargetID);
        return targets.Count == 0 ? null : targets[UnityEngine.Random.Range(0, targets.Count)];
    }

    /// <summary>The nearest live vehicle of the owner's troop with a seat for it.</summary>
    public static NormalVehicle FindNearestVehicle(GameUnit owner) =>
        GetNearestUnit(Collect(owner, int.MaxValue, u => u is NormalVehicle v && v.CheckCanUp(owner as Gameplay.Character.UnitCharacter))) as NormalVehicle;

    /// <summary>The level's unit with this id (its id in the level data), on the map or in reserve.</summary>
    public static GameUnit FindFriendByMonsterID(int monsterId) =>
        GameUnitManager.instance.infightUnits.SearchByLocalId(monsterId) ?? GameUnitManager.instance.reserveUnits.SearchByLocalId(monsterId);

    /// <summary>A live unit of the level's own (not the player's) side on the cell.</summary>
    public static GameUnit FindFriendByCellIndex(int cellIndex) =>
        cellIndex < 0 ? null : Area.GetUnitsByCellIndex(cellIndex).Find(u => !u.statusData.isDead && !u.commonData.canControl);

    /// <summary>Of two units, the one nearer to the owner (either may be null).</summary>
    public static GameUnit GetNearestGameUnit(GameUnit owner, GameUnit a, GameUnit b)
    {
        if (a == null || b == null) return a ?? b;
        return GetDistance(owner.transData.cellIndex, b.transData.cellIndex) < GetDistance(owner.transData.cellIndex, a.transData.cellIndex) ? b : a;
    }

    /// <summary>Of two attackers, the nearer one the owner can still shoot at; the nearer one when neither can.</summary>
    public static GameUnit GetNearestAttackGameUnit(GameUnit owner, GameUnit a, GameUnit b)
    {
        bool canA = a != null && CheckCanBeTarget(owner, a), canB = b != null && CheckCanBeTarget(owner, b);
        if (canA != canB) return canA ? a : b;
        return GetNearestGameUnit(owner, a, b);
    }

    #region Checks

    /// <summary>The AI gives no orders: the unit is gone, dead, stunned, retreating, boarded, casting, held in place or on a commander's order, or no fight is on.</summary>
    public static bool IsNeedStop(GameUnit owner)
    {
        if (owner == null || !LevelManager.Instance.IsInBattle) return true;
        var status = owner.statusData;
        return status.isDead || status.isStun || status.isInRetreat || status.isInVehicle || status.isInSkilling || status.isLockPos
               || owner.unitLevelData.IsExecutePlayerSkillID != 0;
    }

    /// <summary>No AI update is due: no level, or its fight is not on.</summary>
    public static bool AINeedStopUpdate(Level level) => level == null || !level.IsInBattle();

    /// <summary>The owner has strayed beyond its tracking range from where it was born (a range of 0 never leashes).</summary>
    public static bool CheckDistanceIsOver(GameUnit owner) =>
        owner.fightData.trackRange > 0 && GetDistance(owner.transData.cellIndex, owner.transData.bornCellIndex) > owner.fightData.trackRange;

    /// <summary>With attacking allowed, an enemy in weapon range becomes the unit's enemy and switches its attack on.</summary>
    public static void ActiveAIAttack(GameUnit owner)
    {
        if (!owner.statusData.isAllowAttackAI || owner.statusData.isInRetreat) return;
        if (owner.SearchTarget() != null) owner.statusData.isAttackActive = true;
    }

    #endregion

    #region Cells

    /// <summary>The cell can be reached from where the unit stands.</summary>
    public static bool CheckPathExits(GameUnit owner, int cellIndex)
    {
        if (cellIndex < 0) return false;
        if (cellIndex == owner.transData.cellIndex) return true;
        var path = PathFinder.FindPath(cellIndex, owner);
        return path.Count > 0 && path[path.Count - 1] == cellIndex;
    }

    /// <summary>The first cell within 1..range steps of a cell that the unit can reach, ring by ring; -1 for none.</summary>
    public static int GetCanReachCellAround(Map map, GameUnit owner, int cellIndex, int range)
    {
        for (int ring = 1; ring <= range; ring++)
            foreach (int cell in map.TerrainGridSystem.CellGetNeighboursWithinRange(cellIndex, ring, ring))
                if (CheckPathExits(owner, cell)) return cell;
        return -1;
    }

    /// <summary>The first free cell within 0..range steps of a cell that the unit may stand on; -1 for none.</summary>
    public static int FindCanReachCell(int cellIndex, GameUnit unit, int range)
    {
        for (int ring = 0; ring <= range; ring++)
            foreach (int cell in Area.tgs.CellGetNeighboursWithinRange(cellIndex, ring, ring))
                if (PathFinder.CanPass(cell, unit)) return cell;
        return -1;
    }

    /// <summary>A random free cell within 1..range steps that the owner can reach; -1 for none.</summary>
    public static int FindRandomCell(GameUnit owner, int range)
    {
        var cells = Area.tgs.CellGetNeighboursWithinRange(owner.transData.cellIndex, 1, range).FindAll(c => PathFinder.CanPass(c, owner) && CheckPathExits(owner, c));
        return cells.Count == 0 ? -1 : cells[UnityEngine.Random.Range(0, cells.Count)];
    }

    /// <summary>The index in the list of the cell nearest to the owner; -1 for an empty list.</summary>
    public static int FindNearestCellIndex(GameUnit owner, List<int> cells)
    {
        int best = -1, bestDistance = int.MaxValue;
        for (int i = 0; i < cells.Count; i++)
        {
            int distance = GetDistance(owner.transData.cellIndex, cells[i]);
            if (distance < bestDistance) { bestDistance = distance; best = i; }
        }
        return best;
    }

    /// <summary>The end of the unit's preset road; -1 without one.</summary>
    public static int FindPresetTargetCell(GameUnit owner)
    {
        var road = owner.unitLevelData.RoadCellIndex;
        return road.Count > 0 ? road[road.Count - 1] : -1;
    }

    /// <summary>Makes the cell and the cells around it (not the owner's) uncrossable; returns what they were (1 crossable, 0 not).</summary>
    public static Dictionary<int, int> SetCellCrossLevel(Map map, GameUnit owner, int cellIndex)
    {
        var saved = new Dictionary<int, int>();
        if (cellIndex < 0) return saved;
        var tgs = map.TerrainGridSystem;
        foreach (int cell in tgs.CellGetNeighboursWithinRange(cellIndex, 0, 1))
        {
            if (cell == owner.transData.cellIndex) continue;
            saved[cell] = tgs.CellGetCanCross(cell) ? 1 : 0;
            tgs.CellSetCanCross(cell, false);
        }
        return saved;
    }

    /// <summary>Gives the cells back the crossing they had.</summary>
    public static void SetCellCrossLevel(Map map, Dictionary<int, int> cells)
    {
        foreach (var pair in cells) map.TerrainGridSystem.CellSetCanCross(pair.Key, pair.Value > 0);
    }

    #endregion

    #region Patrol

    public static int FindNearestPatrolInfoIndex(GameUnit owner, List<LevelData.PatrolInfo> patrolInfos)
    {
        var cells = patrolInfos.ConvertAll(p => p.cellIndex);
        return FindNearestCellIndex(owner, cells);
    }

    public static int FindNearestPointInPatrolInfo(GameUnit owner, List<LevelData.PatrolInfo> patrolInfos) => FindNearestPatrolInfoIndex(owner, patrolInfos);

    /// <summary>The cell of a patrol point.</summary>
    public static int GetPatrolPointIndex(int pointIndex, List<LevelData.PatrolInfo> patrolInfos) => patrolInfos[pointIndex].cellIndex;

    /// <summary>The cell of a patrol point, checked against the map (-1 off it).</summary>
    public static int GetPatrolPointIndexFromVector2Int(Map map, int pointIndex, List<LevelData.PatrolInfo> patrolInfos) =>
        map.BlockPosition2TGSCellIndex(map.TGSCellIndex2BlockPosition(patrolInfos[pointIndex].cellIndex));

    public static float GetPatrolPointWaitTime(int pointIndex, List<LevelData.PatrolInfo> patrolInfos) => patrolInfos[pointIndex].waitTime;

    #endregion

    #region Moves

    /// <summary>Walks toward the cell when the AI may order the unit and a way leads nearer.</summary>
    public static bool CheckAndMove(GameUnit owner, int cellIndex, bool isChase = false)
    {
        if (IsNeedStop(owner) || cellIndex < 0) return false;
        return AIMoveHelper.MoveToCell(owner, cellIndex, true);
    }

    public static bool MoveToOtherCell(GameUnit owner, int cellIndex, MoveCommandParam.MoveType moveType) => AIMoveHelper.MoveToCell(owner, cellIndex, true);

    /// <summary>Walks to the reachable cell within three steps that lies farthest from the target (and farther than now); the cell, or -1.</summary>
    public static int MoveAway(GameUnit owner, GameUnit target, bool checkPath)
    {
        int from = owner.transData.cellIndex, best = -1;
        int bestDistance = GetDistance(from, target.transData.cellIndex);
        foreach (int cell in Area.tgs.CellGetNeighboursWithinRange(from, 1, 3))
        {
            int distance = GetDistance(cell, target.transData.cellIndex);
            if (distance <= bestDistance || !PathFinder.CanPass(cell, owner) || (checkPath && !CheckPathExits(owner, cell))) continue;
            bestDistance = distance;
            best = cell;
        }
        if (best >= 0) owner.MoveTo(best);
        return best;
    }

    /// <summary>A unit that shares its cell with another, or stands on the cell a friend is sent to, steps to the nearest free cell it can reach.</summary>
    public static void TryAvoidOtherUnit(GameUnit owner)
    {
        int cell = owner.transData.cellIndex;
        if (cell < 0) return;
        bool crowded = Area.GetUnitsByCellIndex(cell).Exists(u => u != owner && !u.statusData.isDead);
        bool inTheWay = InFight.Exists(u => u != owner && u.commonData.troopId == owner.commonData.troopId
            && (u.controlData.targetCellIndex == cell || AIManager.Instance.GetBattleData(u) is { } data && data.PresetTarget.TargetCell == cell && !data.PresetTarget.HasReachTargetCell));
        if (!crowded && !inTheWay) return;
        int free = GetCanReachCellAround(LevelManager.Instance.CurrentLevel.Map, owner, cell, 2);
        if (free >= 0) owner.MoveTo(free);
    }

    #endregion
}
