using Gameplay.Unit;
using UnityEngine;

namespace GamePlay.Fight.Weapon
{
    /// <summary>A unit's weapon: damage per shot, range in cells, and the timing of a shot cycle.</summary>
    public class UnitWeaponData
    {
        public GameUnit owner;
        public float attack, baseAttack;
        public float moraleAttack, baseMoraleAttack;
        /// <summary>Range in grid steps.</summary>
        public int attackDistance, baseAttackDistance;
        /// <summary>The normal attack's range: the same value as attackDistance.</summary>
        public int normalAttackDistance { get => attackDistance; set => attackDistance = value; }
        /// <summary>Multipliers on the damage dealt (finalDamageScale) and on the morale damage dealt.</summary>
        public float finalDamageScale = 1, moraleDamageScale = 1;
        /// <summary>Multiplier on the wait between shots.</summary>
        public float p_shootCdScale = 1;
        public float reloadTime, baseReloadTime;
        public int maxBulletCount, baseMaxBulletCount, perReloadCount, basePerReloadCount;
        public float damageScaleForVehicle = 1, damageScaleForHuman = 1, damageScaleForShield = 1, lastBulletDamageScale = 1, preNormalDamageFinalScale = 1;
        public float ignoreShieldRate, criticalRate, criticalDamageScale;
        public float hitRateFixPercent, hitRateValue, baseHitRateValue;
        public float moveAttackScale = 1, baseMoveAttackScale = 1;
        public float baseRaiseWeaponTime, baseAttackEndTime;
        /// <summary>Seconds from the target being chosen to the shot.</summary>
        public float raiseWeaponTime;
        /// <summary>Seconds between a shot and the next raise.</summary>
        public float attackEndTime;
        public float clampedAttackEndTime => Mathf.Max(0, attackEndTime * p_shootCdScale);
        public bool isAttackIgnoreBlock;
        public bool isInShooting;
        public bool isInAttackEnd;
        public float attackEndProgress;
        public bool isInReloading, isInRaisingWeapon;
        public float reloadProgress, raiseWeaponProgress;

        /// <summary>Takes the current values as the base ones that scaled changes are fractions of.</summary>
        public void InitBase()
        {
            baseAttack = attack;
            baseMoraleAttack = moraleAttack;
            baseAttackDistance = attackDistance;
            baseReloadTime = reloadTime;
            baseMaxBulletCount = maxBulletCount;
            basePerReloadCount = perReloadCount;
            baseHitRateValue = hitRateValue;
            baseMoveAttackScale = moveAttackScale;
            baseRaiseWeaponTime = raiseWeaponTime;
            baseAttackEndTime = attackEndTime;
        }
    }
}
