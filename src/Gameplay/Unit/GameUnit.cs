using System.Collections.Generic;
using cfg.BuffCfg;
using cfg.LevelCfg;
using Framework.EventManager;
using GamePlay.Fight.Weapon;
using Gameplay.Area;
using Gameplay.Buff;
using Gameplay.Common;
using Gameplay.Level;
using PhxhSDK;
using UnityEngine;

namespace Gameplay.Unit
{
    /// <summary>
    /// A unit in the battle: its data parts, its place on the grid, and the fight rules every kind
    /// of unit shares (finding a target in range, shooting, taking damage, dying).
    /// </summary>
    public abstract class GameUnit
    {
        static uint _nextId;
        readonly uint _id = ++_nextId;

        public EGameUnitType gameunitType;
        /// <summary>The unit's id in its level's data (0 when it has none).</summary>
        public int localId;
        public readonly UnitNode Node;
        public readonly UnitStatusData statusData = new UnitStatusData();
        public readonly UnitControlData controlData = new UnitControlData();
        public readonly UnitTransData transData;
        public readonly UnitCommonData commonData = new UnitCommonData();
        public readonly UnitFightData fightData = new UnitFightData();
        public readonly UnitAliveData aliveData = new UnitAliveData();
        public readonly UnitLevelData unitLevelData = new UnitLevelData();
        public readonly UnitStatisticData statisticData = new UnitStatisticData();
        public readonly UnitPathData pathData;
        public readonly UnitBuffManager buffManager;
        public readonly UnitUIData unitUIData = new UnitUIData();
        public bool needRemove;

        public Transform transform => Node.GameObject.transform;

        protected GameUnit(EGameUnitType type, string name)
        {
            gameunitType = type;
            commonData.name = name;
            Node = new UnitNode { GameObject = new GameObject(name) };
            transData = new UnitTransData(this);
            pathData = new UnitPathData(this);
            buffManager = new UnitBuffManager(this);
            fightData.mainWeaponData.owner = this;
        }

        public uint GetID() => _id;
        public string GetDescString() => $"{commonData.name}#{_id}[troop {commonData.troopId}, cell {transData.cellIndex}]";
        public string GetUnitDesc() => GetDescString();
        public void Log(string message) => DebugUtil.Log(GetDescString() + " " + message);

        /// <summary>Puts the unit on its first cell.</summary>
        public void Born(int cellIndex, float yaw)
        {
            transData.bornCellIndex = cellIndex;
            transData.retreatCellIndex = cellIndex;
            transData.pos = AreaManager.instance.GetWorldPosByIndex(cellIndex);
            transData.yaw = yaw;
            statusData.isInFight = true;
            Singlenton<EventManager<EventName>>.Instance.Send(EventName.UnitBorn, this);
            Singlenton<EventManager<EventName>>.Instance.Send(EventName.GAME_UNIT_READY, this);
        }

        /// <summary>Orders a move to a cell; the unit's states walk it there.</summary>
        public void MoveTo(int cellIndex) => controlData.targetCellIndex = cellIndex;

        public void BeginMove() => Log($"moves to cell {controlData.targetCellIndex}");

        /// <summary>Ends a move where the unit stands: back onto its cell's centre, order cleared.</summary>
        public void StopToCurrentCell()
        {
            statusData.isMoving = false;
            controlData.targetCellIndex = -1;
            if (transData.cellIndex >= 0) transData.pos = AreaManager.instance.GetWorldPosByIndex(transData.cellIndex);
        }

        /// <summary>Arrival on the ordered cell: the unit goes on along its road.</summary>
        public void TriggerArriveCell()
        {
            Log("arrives");
            FollowRoad();
        }

        /// <summary>Orders the next cell of the preset road, if any is left.</summary>
        public void FollowRoad()
        {
            var road = unitLevelData.RoadCellIndex;
            while (road.Count > 0 && road[0] == transData.cellIndex) road.RemoveAt(0);
            if (road.Count > 0 && !statusData.isInRetreat) { MoveTo(road[0]); road.RemoveAt(0); }
        }

        public abstract void LogicUpdate(float dt);

        #region Fight

        /// <summary>The cells the main weapon reaches from where the unit stands.</summary>
        public List<int> GetAttackCells()
        {
            var weapon = fightData.mainWeaponData;
            var area = AreaManager.instance.attackAreaManager.GetAttackArea(transData.cellIndex, weapon.attackDistance);
            return weapon.isAttackIgnoreBlock ? area.totalCells : area.canAttackCells;
        }

        public bool CheckTargetInRange(GameUnit target) =>
            target != null && target.statusData.CheckCanBeTarget(fightData.mainWeaponData, 0) && GetAttackCells().Contains(target.transData.cellIndex);

        /// <summary>Keeps the current target while it can still be hit, else takes the nearest enemy in range (or none).</summary>
        public GameUnit SearchTarget()
        {
            if (CheckTargetInRange(controlData.targetEnemy)) return controlData.targetEnemy;
            GameUnit best = null;
            int bestDist = int.MaxValue;
            foreach (int cell in GetAttackCells())
                foreach (var unit in AreaManager.instance.GetUnitsByCellIndex(cell))
                {
                    if (!Level.Level.IsEnemy(this, unit) || !unit.statusData.CheckCanBeTarget(fightData.mainWeaponData, 0)) continue;
                    int dist = AreaManager.instance.GetDistance(transData.cellIndex, cell);
                    if (dist < bestDist) { bestDist = dist; best = unit; }
                }
            controlData.targetEnemy = best;
            return best;
        }

        public void Shoot(GameUnit target)
        {
            var weapon = fightData.mainWeaponData;
            statisticData.shotCount++;
            int damage = Mathf.RoundToInt(weapon.attack * weapon.finalDamageScale * target.fightData.beDamageScale);
            Log($"shoots {target.GetDescString()} for {damage}");
            controlData.continueAttackData.OnHit(target);
            target.TakeDamage(this, damage, Mathf.RoundToInt(weapon.moraleAttack * weapon.moraleDamageScale * target.fightData.moraleBeDamageScale));
        }

        /// <summary>The wait between shots follows the weapon's scale at once; the view is told the new wait.</summary>
        public void ReCalcShootCdAndSyncView() => Log($"shot interval {fightData.mainWeaponData.clampedAttackEndTime:0.##}s");
        public void ReCalcReloadCdAndSyncView() => Log($"reload {fightData.mainWeaponData.reloadTime:0.##}s");

        /// <summary>The shield takes the damage first, then hp; morale at zero makes a character retreat.</summary>
        public void TakeDamage(GameUnit sender, int damage, int moraleDamage)
        {
            if (statusData.isDead) return;
            unitLevelData.LastDamageSender = sender;
            Gameplay.AI.AIManager.Instance.OnUnitDamaged(this, sender);
            int toShield = Mathf.Min(aliveData.currentShield, damage);
            aliveData.currentShield -= toShield;
            aliveData.currentHp = Mathf.Max(0, aliveData.currentHp - (damage - toShield));
            Log($"hp {aliveData.currentHp}/{aliveData.maxHp} shield {aliveData.currentShield}");
            if (aliveData.maxMorale <= 0 || moraleDamage <= 0) return;
            aliveData.currentMorale = Mathf.Max(0, aliveData.currentMorale - moraleDamage);
            if (aliveData.currentMorale == 0 && !statusData.isInRetreat && !GameUnitHelper.CheckShouldDead(this) && gameunitType == EGameUnitType.Character)
                buffManager.AddBuff(new StatusBuffRetreat(sender, GLConfig.Inst.Fight.RetreatBuffTime));
        }

        /// <summary>Leaves the fight: off the grid, into the dead list, announced.</summary>
        public void Die()
        {
            if (GameUnitManager.instance.deadUnits.unitList.Contains(this)) return;
            statusData.isDead = true;
            statusData.isMoving = false;
            statusData.isInFight = false;
            controlData.targetEnemy = null;
            if (unitLevelData.LastDamageSender != null) unitLevelData.LastDamageSender.statisticData.killCount++;
            Log("dies");
            transData.LeaveCell();
            GameUnitManager.instance.OnUnitDead(this);
            Singlenton<EventManager<EventName>>.Instance.Send(EventName.GameUnit_Dead, this);
        }

        #endregion
    }
}
