using System.Collections.Generic;
using Framework.EventManager;
using Gameplay.Area;
using PhxhSDK;
using UnityEngine;

namespace Gameplay.Unit
{
    /// <summary>A list of units found by id, by level id, or by troop.</summary>
    public class GameUnitList
    {
        public readonly List<GameUnit> unitList = new List<GameUnit>();

        public void Add(GameUnit unit) { if (!unitList.Contains(unit)) unitList.Add(unit); }
        public bool Remove(GameUnit unit) => unitList.Remove(unit);
        public GameUnit Search(uint id) => unitList.Find(u => u.GetID() == id);
        public bool Contains(uint id) => Search(id) != null;
        public GameUnit SearchByLocalId(int localId) => unitList.Find(u => u.localId == localId);
        public List<GameUnit> GetListByTroop(int troopId) => unitList.FindAll(u => u.commonData.troopId == troopId);
        public void Clear() => unitList.Clear();
    }

    /// <summary>
    /// The level's units: those in the fight, the dead, and the reserve that waits off the map
    /// until MoveUnitToFight brings it in. Runs the units each tick and drops the removed ones.
    /// </summary>
    public class GameUnitManager
    {
        public static readonly GameUnitManager instance = new GameUnitManager();

        public readonly GameUnitList infightUnits = new GameUnitList();
        public readonly GameUnitList deadUnits = new GameUnitList();
        public readonly GameUnitList reserveUnits = new GameUnitList();
        /// <summary>The units the player orders.</summary>
        public readonly GameUnitList canControlUnits = new GameUnitList();
        /// <summary>The player's first unit.</summary>
        public GameUnit playerUnit;

        public void AddUnit(GameUnit unit, bool inFight)
        {
            (inFight ? infightUnits : reserveUnits).Add(unit);
            if (unit.commonData.canControl)
            {
                canControlUnits.Add(unit);
                playerUnit ??= unit;
            }
        }

        /// <summary>Brings a reserve unit onto a cell of the map; false if no such reserve unit.</summary>
        public bool MoveUnitToFight(uint id, int cellIndex, float yaw)
        {
            var unit = reserveUnits.Search(id);
            if (unit == null) return false;
            reserveUnits.Remove(unit);
            infightUnits.Add(unit);
            unit.Born(cellIndex, yaw);
            return true;
        }

        internal void OnUnitDead(GameUnit unit)
        {
            infightUnits.Remove(unit);
            canControlUnits.Remove(unit);
            deadUnits.Add(unit);
        }

        public void LogicUpdate(float dt)
        {
            foreach (var unit in infightUnits.unitList.ToArray()) unit.LogicUpdate(dt);
            foreach (var unit in deadUnits.unitList.ToArray())
            {
                if (!unit.needRemove) unit.LogicUpdate(dt);
                if (unit.needRemove && unit.Node.GameObject != null)
                {
                    Object.Destroy(unit.Node.GameObject);
                    unit.Node.GameObject = null;
                    unit.Log("removed");
                }
            }
        }

        public void Clear()
        {
            foreach (var list in new[] { infightUnits, deadUnits, reserveUnits })
                foreach (var unit in list.unitList)
                    if (unit.Node.GameObject != null) Object.Destroy(unit.Node.GameObject);
            infightUnits.Clear();
            deadUnits.Clear();
            reserveUnits.Clear();
            canControlUnits.Clear();
            playerUnit = null;
        }
    }
}
