using Gameplay.Unit;
using UnityEngine;

namespace GamePlay.Fight.Weapon
{
    /// <summary>A unit's weapon: damage per shot, range in cells, and the timing of a shot cycle.</summary>
    public class UnitWeaponData
    {
        public GameUnit owner;
        public int attack;
        public int moraleAttack;
        /// <summary>Range in grid steps.</summary>
        public int attackDistance;
        /// <summary>Seconds from the target being chosen to the shot.</summary>
        public float raiseWeaponTime;
        /// <summary>Seconds between a shot and the next raise.</summary>
        public float attackEndTime;
        public float clampedAttackEndTime => Mathf.Max(0, attackEndTime);
        public bool isAttackIgnoreBlock;
        public bool isInShooting;
        public bool isInAttackEnd;
        public float attackEndProgress;
        public bool isInReloading, isInRaisingWeapon;
        public float reloadProgress, raiseWeaponProgress;
    }
}
