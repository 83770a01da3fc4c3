/*
 * Converts one LevelUnitData entry into a live GameUnit. It picks a vehicle or a character, copies
 * in the side, stats, weapon timings and road, then initialises the fight data and applies any
 * skill.
 */
using Gameplay.Character;
using Gameplay.Skill;
using Gameplay.Unit;
using Gameplay.Vehicle.Impl;

namespace Gameplay.Level
{
    public static class LevelUtils
    {
        /// <summary>The yaw of a hex facing: 0 looks up the rows (+z), each step turns 60 degrees clockwise.</summary>
        public static float SetCharaterToward(int toward) => toward * 60f;

        /// <summary>Makes a level's unit from its data: a character or a vehicle with its side, stats and road.</summary>
        public static GameUnit CreateUnit(LevelUnitData data)
        {
            GameUnit unit;
            // A vehicle's seat count goes straight into its runtime data.
            if (data.vehicle) unit = new NormalVehicle(data.name) { runtimeData = { maxSitCount = data.seats } };
            else unit = new UnitCharacter(data.name);
            unit.localId = data.id;
            unit.commonData.troopId = data.troop;
            // The same control flag sets both canControl and canSelect.
            unit.commonData.canControl = data.control;
            unit.commonData.canSelect = data.control;
            // Each pool starts full, with current equal to max.
            unit.aliveData.currentHp = unit.aliveData.maxHp = data.hp;
            unit.aliveData.currentShield = unit.aliveData.maxShield = data.shield;
            unit.aliveData.currentMorale = unit.aliveData.maxMorale = data.morale;
            var weapon = unit.fightData.mainWeaponData;
            weapon.attack = data.attack;
            weapon.moraleAttack = data.moraleAttack;
            weapon.attackDistance = data.range;
            weapon.raiseWeaponTime = data.raise;
            // interval is stored as the weapon's attack end time.
            weapon.attackEndTime = data.interval;
            unit.fightData.moveSpeed = data.speed;
            unit.fightData.InvestigateRange = data.sight;
            // For a character, the config's max values mirror the level data too.
            if (unit is UnitCharacter character) { var c = character.runtimeData.configData; c.maxHp = data.hp; c.maxShield = data.shield; c.maxMorale = data.morale; }
            unit.fightData.maxShield = data.shield;
            // Runs after all the stat writes and before the road and skill are added.
            unit.fightData.InitBase();
            // Appends to whatever road the unit already holds.
            unit.unitLevelData.RoadCellIndex.AddRange(data.road);
            // A skill id of 0 means the unit has no positive skill.
            if (data.skill != 0) SkillManager.instance.SetPositiveSkill(unit, data.skill);
            return unit;
        }
    }
}
