/*
 * Applies a configured list of unit property changes when the buff is added and reverses them on
 * removal. _OnInit pairs the config's property types with its float values by index and uses only
 * as many pairs as the shorter list holds. _OnAdd hands each pair in order to _HandleForAddSingle,
 * which works out the amount to apply, writes it to the matching field on the owner or its main
 * weapon, and pushes that amount into a FIFO queue. _OnRemove walks the same pairs in the same
 * order and dequeues those amounts to subtract or divide them back out. The queue is positional,
 * so for each property type add and remove must push and pop the same number of entries.
 */
using System.Collections.Generic;
using cfg.BuffCfg;
using cfg.LevelCfg;
using GamePlay.Fight.Weapon;
using Gameplay.Character;
using Gameplay.Vehicle.Impl;
using UnityEngine;


namespace Gameplay.Buff
{
    /// <summary>
    /// changeType: 属性类型
    /// floatParams: 变化值(百分比时为传入的数值)
    /// </summary>
	public class BuffChangeProp : BaseBuff
    {
        #region 多个属性同时改变

        /// <summary>
        /// Property types from config, matched by index with _changeList; only the first _propCount
        /// pairs are used.
        /// </summary>
        private List<EPropType> _propList;
        /// <summary>
        /// Change values converted to float in _OnInit; their meaning depends on the paired type: a
        /// flat amount, a fraction of a base value, or an additive scale.
        /// </summary>
        private List<float> _changeList;
        
        //缓存值，增减都需要用到
        private Queue<float> _cacheValues = new Queue<float>(10);
        /// <summary>
        /// Number of pairs applied and reversed; the shorter list's length when the two config
        /// lists differ.
        /// </summary>
        private int _propCount;
        
        /// <summary>
        /// 处理单个属性 增加
        /// </summary>
        /// <param name="propType"></param>
        /// <param name="changeValue"></param>
        private void _HandleForAddSingle(EPropType propType, float changeValue)
        {
            // Each case computes the applied amount and enqueues what removal needs to reverse it.
            // Scale cases multiply changeValue by a base value at add time and queue the result,
            // so removal subtracts exactly what was added, whatever the base is by then. Cases
            // that enqueue nothing, such as failed casts, wrong unit types and the default, must
            // enqueue nothing on removal too.
            switch (propType)
            {
                case EPropType.MoveSpeed:
                {
                    // 移动速度是绝对值(由于移动和其他计算的减法不一致,当速度为负时移动速度减少不足以减速...)
                    float moveSpeedChange = changeValue;
                    // Flat change written straight to moveSpeed; the same amount is queued for
                    // removal.
                    owner.fightData.moveSpeed += moveSpeedChange;
                    _cacheValues.Enqueue(moveSpeedChange);
                    // Only raises notify the buff manager; removal subtracts the amount without
                    // any notification.
                    _TriggerMoveSpeedChange(moveSpeedChange);
                    break;
                }
                case EPropType.MoveSpeedScale:
                {
                    // Taken against baseMoveSpeed, not the current speed, so several scale buffs
                    // add linearly: base 5 with 0.2 and 0.3 gives +1 and +1.5, i.e. 7.5.
                    float moveSpeedChange = owner.fightData.baseMoveSpeed * changeValue;
                    owner.fightData.moveSpeed += moveSpeedChange;
                    _cacheValues.Enqueue(moveSpeedChange);
                    _TriggerMoveSpeedChange(moveSpeedChange);
                    break;
                }
                // Multiplicative rather than additive; removal divides by the same factor. A
                // changeValue of -1 makes the factor 0: the scale is kept aside while any such
                // factor is on, and the other factors apply to the kept value.
                case EPropType.BeDamageScale:
                {
                    // 参考设计规则，防止除0
                    float beDamageScaleChange = 1f + changeValue;
                    if (beDamageScaleChange == 0f)
                    {
                        // The post-increment test is true only for the first zero factor, so the
                        // pre-immune scale is saved once and set to 0; further zero factors only
                        // raise the count.
                        if (owner.fightData.beDamageImmuneCount++ == 0)
                        {
                            owner.fightData.beDamageScaleBeforeImmune = owner.fightData.beDamageScale;
                            owner.fightData.beDamageScale = 0f;
                        }
                    }
                    else if (owner.fightData.beDamageImmuneCount > 0)
                    {
                        // While immune, other factors go into the saved value so they still count
                        // once immunity ends; e.g. saved 1.0 times factor 1.5 becomes 1.5 and is
                        // restored later.
                        owner.fightData.beDamageScaleBeforeImmune *= beDamageScaleChange;
                    }
                    else
                    {
                        // Example: changeValue 0.2 gives factor 1.2, so a scale of 1.0 becomes
                        // 1.2; removal divides by 1.2.
                        owner.fightData.beDamageScale *= beDamageScaleChange;
                    }
                    // The factor is queued even when zero, so removal can tell the immune branch
                    // from the others.
                    _cacheValues.Enqueue(beDamageScaleChange);
                    break;
                }
                case EPropType.DamageScale:
                {
                    float damageScaleChange = changeValue;
                    // Additive on the weapon's finalDamageScale, unlike BeDamageScale above, which
                    // multiplies.
                    owner.fightData.mainWeaponData.finalDamageScale += damageScaleChange;
                    _cacheValues.Enqueue(damageScaleChange);
                    break;
                }
                case EPropType.NormalMoraleScale:
                {
                    float normalMoraleScaleChange = changeValue;
                    owner.fightData.mainWeaponData.moraleDamageScale += normalMoraleScaleChange;
                    _cacheValues.Enqueue(normalMoraleScaleChange);
                    break;
                }
                case EPropType.BeMoraleScale:
                {
                    float beMoraleScaleChange = changeValue;
                    // Additive on the unit's own moraleBeDamageScale, not on the weapon.
                    owner.fightData.moraleBeDamageScale += beMoraleScaleChange;
                    _cacheValues.Enqueue(beMoraleScaleChange);
                    break;
                }
                case EPropType.Attack:
                {
                    float attackChange = changeValue;
                    owner.fightData.mainWeaponData.attack += attackChange;
                    _cacheValues.Enqueue(attackChange);
                    break;
                }
                case EPropType.AttackScale:
                {
                    // Fraction of baseAttack; e.g. base 80 with 0.25 adds 20 to attack.
                    float attackChange = owner.fightData.mainWeaponData.baseAttack * changeValue;
                    owner.fightData.mainWeaponData.attack += attackChange;
                    _cacheValues.Enqueue(attackChange);
                    break;
                }
                case EPropType.Defense:
                {
                    float defenseChange = changeValue;
                    // The flat amount goes into defenseFixAdd and, when directional defense is on,
                    // also into each of the six directional slots, queued once per slot, seven
                    // entries in all.
                    owner.fightData.defenseFixAdd += defenseChange;
                    _cacheValues.Enqueue(defenseChange);
                    
                    //支持方向防御,方向防御也要加值
                    if (owner.fightData.supportDirectionalDefense)
                    {
                        for (int i = 0; i < 6; i++)
                        {
                            owner.fightData.specialDefenseFixAdd[i] += defenseChange;
                            _cacheValues.Enqueue(defenseChange);
                        }
                    }
                    
                    break;
                }
                case EPropType.NormalShootCdScale:
                {
                    float cdScaleChange = changeValue;
                    // Additive on the weapon's p_shootCdScale.
                    owner.fightData.mainWeaponData.p_shootCdScale += cdScaleChange;
                    _cacheValues.Enqueue(cdScaleChange);
                    
                    // The shoot cooldown depends on this scale, so it is recomputed and pushed to
                    // the view right away; removal does the same.
                    owner.ReCalcShootCdAndSyncView();
                    break;
                }
                case EPropType.MoveAndShoot:
                {
                    float changeValue2 = changeValue;
                    // Queued before the unit-type check, so this type always takes one entry;
                    // removal also dequeues before its own check.
                    _cacheValues.Enqueue(changeValue2);
                    
                    if (owner.gameunitType == EGameUnitType.CHARACTOR)
                    {
                        UnitCharacter character = owner as UnitCharacter;
                        if (character != null)
                        {
                            // Cast truncates toward zero (1.9 → 1); removal truncates the same
                            // queued value, so the two steps cancel.
                            character.runtimeData.fightData.moveShootType += (int) changeValue2;
                        }
                    }
                    break;
                }
                case EPropType.DefenseScale:
                {
                    //百分比:支持多方向防御时,直接按照百分比会倍增
                    if (owner.fightData.supportDirectionalDefense)
                    {
                        // A zero placeholder makes this branch seven entries like Defense; removal
                        // discards it and then reads the six slot changes.
                        float defenseChange = 0f;
                        _cacheValues.Enqueue(defenseChange);
                        for (int i = 0; i < 6; i++)
                        {
                            // Each slot scales from its own specialDefense value; e.g. 100 and 40
                            // with 0.1 give +10 and +4.
                            float change = owner.fightData.specialDefense[i] * changeValue;
                            owner.fightData.specialDefenseFixAdd[i] += change;
                            _cacheValues.Enqueue(change);
                        }
                    }
                    else
                    {
                        // Example: baseDefense 200 with 0.25 adds 50 to defenseFixAdd, one queue
                        // entry.
                        float defenseChange = owner.fightData.baseDefense * changeValue;
                        owner.fightData.defenseFixAdd += defenseChange;
                        _cacheValues.Enqueue(defenseChange);
                    }
                    
                    break;
                }
                case EPropType.NormalAttackDistanceScale:
                {
                    // Rounded before storing; e.g. 0.15 × 12 = 1.8 → 2. The queued float holds a
                    // whole number, so removal's RoundToInt gets the same value back.
                    int attackDistanceChange =
                        Mathf.RoundToInt(changeValue * owner.fightData.mainWeaponData.baseAttackDistance);
                    _cacheValues.Enqueue(attackDistanceChange);
                    owner.fightData.mainWeaponData.normalAttackDistance += attackDistanceChange;
                    break;
                }
                case EPropType.NormalAttackDistanceAdd:
                {
                    // Flat distance rounded to nearest; 2.5 goes to 2, because Unity rounds halves
                    // to even.
                    int attackDistanceChange = Mathf.RoundToInt(changeValue);
                    _cacheValues.Enqueue(attackDistanceChange);
                    owner.fightData.mainWeaponData.normalAttackDistance += attackDistanceChange;
                    break;
                }
                case EPropType.SkillDistanceScale:
                {
                    float changeValue2 = changeValue;
                    owner.fightData.skillReleaseDistanceScale += changeValue2;
                    _cacheValues.Enqueue(changeValue2);
                    break;
                }
                case EPropType.ReloadScale:
                {
                    //transform:F表示值为倍数
                    float reloadChange = owner.fightData.mainWeaponData.baseReloadTime * changeValue;
                    owner.fightData.mainWeaponData.reloadTime += reloadChange;
                    _cacheValues.Enqueue(reloadChange);
                    
                    // The reload cooldown is derived from reloadTime, so it is recomputed and
                    // synced to the view, both here and on removal.
                    owner.ReCalcReloadCdAndSyncView();
                    break;
                }
                case EPropType.MoraleRecoverScale:
                {
                    float changeValue2 = changeValue;
                    owner.fightData.moraleRecoverScale += changeValue2;
                    _cacheValues.Enqueue(changeValue2);
                    break;
                }
                
                case EPropType.DamageScaleForVehicle:
                {
                    float change = changeValue;
                    owner.fightData.mainWeaponData.damageScaleForVehicle += change;
                    _cacheValues.Enqueue(change);
                    break;
                }
                case EPropType.IgnoreShieldRate:
                {
                    float change = changeValue;
                    owner.fightData.mainWeaponData.ignoreShieldRate += change;
                    _cacheValues.Enqueue(change);
                    break;
                }
                case EPropType.IgnoreDebuffRate:
                {
                    float change = changeValue;
                    owner.fightData.ignoreDebuffRate += change;
                    _cacheValues.Enqueue(change);
                    break;
                }
                case EPropType.MaxBulletCountAdd:
                {
                    // Rounds up, so 0.2 becomes 1 and -0.5 becomes 0; removal subtracts the stored
                    // integer.
                    int change = Mathf.CeilToInt(changeValue);
                    owner.fightData.mainWeaponData.maxBulletCount += change;
                    _cacheValues.Enqueue(change);
                    break;
                }
                case EPropType.MaxBulletCountScale:
                {
                    // Example: 0.1 × 25 = 2.5 → 3 extra bullets.
                    int change = Mathf.CeilToInt(changeValue * owner.fightData.mainWeaponData.baseMaxBulletCount);
                    owner.fightData.mainWeaponData.maxBulletCount += change;
                    _cacheValues.Enqueue(change);
                    break;
                }
                case EPropType.LastBulletDamageScale:
                {
                    float change = changeValue;
                    owner.fightData.mainWeaponData.lastBulletDamageScale += change;
                    _cacheValues.Enqueue(change);
                    break;
                }
                case EPropType.DamageScaleForHuman:
                {
                    float change = changeValue;
                    owner.fightData.mainWeaponData.damageScaleForHuman += change;
                    _cacheValues.Enqueue(change);
                    break;
                }
                case EPropType.SkillCdReduceScale:
                {
                    float change = changeValue;
                    owner.fightData.skillCdReduceScale += change;
                    _cacheValues.Enqueue(change);
                    break;
                }
                case EPropType.MoraleAttackAdd:
                {
                    float change = changeValue;
                    owner.fightData.mainWeaponData.moraleAttack += change;
                    _cacheValues.Enqueue(change);
                    break;
                }
                case EPropType.MoraleAttackScale:
                {
                    // Fraction of baseMoraleAttack, added to moraleAttack.
                    float change = changeValue * owner.fightData.mainWeaponData.baseMoraleAttack;
                    owner.fightData.mainWeaponData.moraleAttack += change;
                    _cacheValues.Enqueue(change);
                    break;
                }
                case EPropType.AttackEndTime:
                {
                    float attackEndTimeChange = changeValue;
                    owner.fightData.mainWeaponData.attackEndTime += attackEndTimeChange;
                    _cacheValues.Enqueue(attackEndTimeChange);
                    
                    // Changing the attack end time also resets the character's attack-end
                    // animation; removal does the same after subtracting.
                    _UpdateViewAttackEndTime();
                    break;
                }
                case EPropType.AttackEndTimeScale:
                {
                    // Fraction of baseAttackEndTime; e.g. 0.5 s with 0.2 adds 0.1 s.
                    float attackEndTimeChange = owner.fightData.mainWeaponData.baseAttackEndTime * changeValue;
                    owner.fightData.mainWeaponData.attackEndTime += attackEndTimeChange;
                    _cacheValues.Enqueue(attackEndTimeChange);
                    
                    _UpdateViewAttackEndTime();
                    break;
                }
                case EPropType.HitRateScale:
                {
                    float hitRateChange = changeValue;
                    // HitRateScale is added to hitRateFixPercent, while the two value types below
                    // change hitRateValue.
                    owner.fightData.mainWeaponData.hitRateFixPercent += hitRateChange;
                    _cacheValues.Enqueue(hitRateChange);
                    break;
                }
                case EPropType.HitRateValue:
                {
                    float hitRateChange = changeValue;
                    owner.fightData.mainWeaponData.hitRateValue += hitRateChange;
                    _cacheValues.Enqueue(hitRateChange);
                    break;
                }
                case EPropType.HitRateValueScale:
                {
                    float hitRateChange = changeValue * owner.fightData.mainWeaponData.baseHitRateValue;
                    owner.fightData.mainWeaponData.hitRateValue += hitRateChange;
                    _cacheValues.Enqueue(hitRateChange);
                    break;
                }
                case EPropType.ComboScale:
                {
                    // Ceiling of the fraction of basePerReloadCount; e.g. 0.3 × 5 = 1.5 → 2 more
                    // per reload.
                    int comboChange =
                        Mathf.CeilToInt(changeValue * owner.fightData.mainWeaponData.basePerReloadCount);
                    owner.fightData.mainWeaponData.perReloadCount += comboChange;
                    _cacheValues.Enqueue(comboChange);
                    break;
                }
                case EPropType.DodgeRateScale:
                {
                    float changeValue2 = changeValue;
                    _cacheValues.Enqueue(changeValue2);
                    owner.fightData.dodgeRateFixPercent += changeValue2;
                    break;
                }
                case EPropType.BattleTurnSpeedAdd:
                {
                    // Only vehicles get a change and a queue entry; on any other unit type the
                    // case leaves the queue alone, and removal dequeues only for vehicles too.
                    if (owner.gameunitType == EGameUnitType.VEHICLE)
                    {
                        NormalVehicle vehicle = owner as NormalVehicle;
                        if (vehicle == null)
                        {
                            // Break without enqueuing. Removal hits the same failed cast and
                            // dequeues nothing either, so the queue stays aligned.
                            DebugUtil.LogError("转换类型出错,原类型:{0}", owner.GetType().Name);
                            break;
                        }

                        float rotateSpeedChange = changeValue;
                        _cacheValues.Enqueue(rotateSpeedChange);
                        vehicle.mainBattery.runtimeData.turnSpeed += rotateSpeedChange;
                    }
                    
                    break;
                }
                case EPropType.BattleTurnSpeedScale:
                {
                    if (owner.gameunitType == EGameUnitType.VEHICLE)
                    {
                        NormalVehicle vehicle = owner as NormalVehicle;
                        if (vehicle == null)
                        {
                            DebugUtil.LogError("转换类型出错,原类型:{0}", owner.GetType().Name);
                            break;
                        }

                        // Fraction of the main battery's baseTurnSpeed.
                        float rotateSpeedChange = changeValue * vehicle.mainBattery.runtimeData.baseTurnSpeed;
                        _cacheValues.Enqueue(rotateSpeedChange);
                        vehicle.mainBattery.runtimeData.turnSpeed += rotateSpeedChange;
                    }
                    
                    break;
                }
                case EPropType.CoverStrengthAdd:
                {
                    float change = changeValue;
                    _cacheValues.Enqueue(change);
                    
                    owner.fightData.CoverStrength += change;
                    break;
                }
                case EPropType.CoverStrengthScale:
                {
                    // Fraction of baseCoverStrength, added to CoverStrength.
                    float change = changeValue * owner.fightData.baseCoverStrength;
                    _cacheValues.Enqueue(change);
                    
                    owner.fightData.CoverStrength += change;
                    break;
                }
                case EPropType.BeCureScaleAdd:
                {
                    float change = changeValue;
                    _cacheValues.Enqueue(change);
                    
                    owner.fightData.beCureScale += change;
                    break;
                }
                case EPropType.BeCureScaleScale:
                {
                    // Fraction of baseBeCureScale, added to beCureScale.
                    float change = changeValue * owner.fightData.baseBeCureScale;
                    _cacheValues.Enqueue(change);
                    
                    owner.fightData.beCureScale += change;
                    break;
                }
                case EPropType.ShieldAdd:
                {
                    float change = changeValue;
                    _cacheValues.Enqueue(change);
                    
                    // Max shield changes go through _ChangeMaxShield, so the current shield scales
                    // with them.
                    _ChangeMaxShield(change);
                    break;
                }
                case EPropType.ShieldScale:
                {
                    // Fraction of baseMaxShield; e.g. base 200 with 0.1 adds 20 to the max.
                    float change = changeValue * owner.fightData.baseMaxShield;
                    _cacheValues.Enqueue(change);
                    
                    _ChangeMaxShield(change);
                    break;
                }
                case EPropType.MoveAttackScaleAdd:
                {
                    float change = changeValue;
                    _cacheValues.Enqueue(change);
                    owner.fightData.mainWeaponData.moveAttackScale += change;
                    break;
                }
                case EPropType.MoveAttackScaleScale:
                {
                    float change = changeValue * owner.fightData.mainWeaponData.baseMoveAttackScale;
                    _cacheValues.Enqueue(change);
                    owner.fightData.mainWeaponData.moveAttackScale += change;
                    break;
                }
                case EPropType.CriticalRate:
                {
                    float change = changeValue;
                    _cacheValues.Enqueue(change);
                    owner.fightData.mainWeaponData.criticalRate += change;
                    break;
                }
                case EPropType.CriticalDamageScale:
                {
                    float change = changeValue;
                    _cacheValues.Enqueue(change);
                    owner.fightData.mainWeaponData.criticalDamageScale += change;
                    break;
                }
                case EPropType.SearchDistanceAdd:
                {
                    // The flat amount is rounded to nearest, while the scale case below rounds up;
                    // removal rounds the stored whole number again, which leaves it unchanged.
                    int change = Mathf.RoundToInt(changeValue);
                    _cacheValues.Enqueue(change);
                    
                    owner.fightData.searchDistance += change;
                    break;
                }
                case EPropType.SearchDistanceScale:
                {
                    // Example: 0.05 × 30 = 1.5 → 2 more search distance.
                    int change = Mathf.CeilToInt(changeValue * owner.fightData.baseSearchDistance);
                    _cacheValues.Enqueue(change);
                    
                    owner.fightData.searchDistance += change;
                    break;
                }
                case EPropType.WeaponRaiseAndTrunSpeed:
                {
                    // Only characters get a change and a queue entry here, the same pairing rule
                    // as the vehicle cases.
                    if (owner.gameunitType == EGameUnitType.CHARACTOR)
                    {
                        UnitCharacter character = owner as UnitCharacter;
                        if (character == null)
                        {
                            DebugUtil.LogError("转换类型出错,原类型:{0}", owner.GetType().Name);
                            break;
                        }

                        float change = changeValue;
                        _cacheValues.Enqueue(change);
                        character.fightData.mainWeaponData.raiseWeaponTime += change;
                    }
                    
                    break;
                }
                case EPropType.WeaponRaiseAndTrunSpeedScale:
                {
                    if (owner.gameunitType == EGameUnitType.CHARACTOR)
                    {
                        UnitCharacter character = owner as UnitCharacter;
                        if (character == null)
                        {
                            DebugUtil.LogError("转换类型出错,原类型:{0}", owner.GetType().Name);
                            break;
                        }
                        
                        // Fraction of baseRaiseWeaponTime, added to raiseWeaponTime.
                        float change = changeValue * character.fightData.mainWeaponData.baseRaiseWeaponTime;
                        _cacheValues.Enqueue(change);
                        character.fightData.mainWeaponData.raiseWeaponTime += change;
                    }
                    
                    break;
                }
                case EPropType.LightUpDistance:
                {
                    int change = Mathf.RoundToInt(changeValue);
                    _cacheValues.Enqueue(change);
                    owner.fightData.lightUpDistance += change;
                    break;
                }
                case EPropType.DamageScaleForShield:
                {
                    float change = changeValue;
                    _cacheValues.Enqueue(change);
                    owner.fightData.mainWeaponData.damageScaleForShield += change;
                    break;
                }
                case EPropType.AttackIgnoreDefensePercent:
                {
                    float change = changeValue;
                    _cacheValues.Enqueue(change);
                    owner.fightData.attackIgnoreDefensePercent += change;
                    break;
                }
                case EPropType.UnitStandDamageScale:
                {
                    float change = changeValue;
                    // Unlike the other character-only cases, this entry is queued before the type
                    // check, and removal dequeues before its check too, so one entry always exists
                    // for this type.
                    _cacheValues.Enqueue(change);
                    
                    if (owner.gameunitType == EGameUnitType.CHARACTOR)
                    {
                        UnitCharacter character = owner as UnitCharacter;
                        if (character == null)
                        {
                            DebugUtil.LogError("转换类型出错,原类型:{0}", owner.GetType().Name);
                            break;
                        }

                        character.runtimeData.standDefenseScale += change;
                    }
                    
                    break;
                }
                case EPropType.NormalDamageFinalScale:
                {
                    float change = changeValue;
                    _cacheValues.Enqueue(change);
                    owner.fightData.mainWeaponData.preNormalDamageFinalScale += change;
                    break;
                }
                case EPropType.AutoRecoverShieldScale:
                {
                    float change = changeValue;
                    _cacheValues.Enqueue(change);
                    owner.fightData.autoRecoverShieldScale += change;
                    break;
                }
                // Unknown types log and queue nothing; removal's default dequeues nothing, so
                // later entries stay aligned.
                default:
                {
                    DebugUtil.LogError("暂未处理的属性类型:{0}", propType);
                    break;
                }
            }
        }
        
        protected override void _OnInit()
        {
            base._OnInit();
            
            // Reads both lists from config once; each add and remove uses them by index.
            _propList = configData.PorpParams;
            _changeList = new List<float>();
            for (int i = 0, count = configData.FloatParams.Count; i < count; i++)
            {
                // Each config value is cast to float.
                _changeList.Add((float) configData.FloatParams[i]);
            }
            
            // Cleared so that removal only reads entries pushed by adds after this init.
            _cacheValues.Clear();
            
            // 兼容处理
            if (_propList.Count != _changeList.Count)
            {
                DebugUtil.LogError("BuffChangeProp的属性数量和变化值数量不一致: buff id- {0}", configData.ID);
                // Extra entries in the longer list are ignored; e.g. 3 types and 2 values apply
                // only the first two pairs.
                _propCount = Mathf.Min(_propList.Count, _changeList.Count);
            }
            else
            {
                _propCount = _propList.Count;
            }
        }

        protected override void _OnAdd()
        {
            base._OnAdd();

            // Order matters: removal walks the same indices and dequeues in this order.
            for (int i = 0; i < _propCount; i++)
            {
                EPropType propType = _propList[i];
                float change = _changeList[i];
                _HandleForAddSingle(propType, change);
            }
        }

        private void _TriggerMoveSpeedChange(float changeValue)
        {
            // Only speed-ups notify the buff manager; decreases and zero do not.
            if (changeValue > 0f)
            {
                // Skipped when the owner has no buff manager.
                if (owner.buffManager != null)
                {
                    owner.buffManager.TriggerBuffSetMoveSpeedUp();
                }
            }
        }

        /// <summary>
        /// 改变最大护盾
        /// </summary>
        /// <param name="changeValue"></param>
        private void _ChangeMaxShield(float changeValue)
        {
            // Ratio is taken against the maximum before the change; at a maximum of zero there is
            // no current shield to scale.
            float ratio = owner.fightData.maxShield > 0 ? changeValue / owner.fightData.maxShield : 0f;
            
            owner.fightData.maxShield += changeValue;
            
            // 刷新当前护盾值
            int deltaValue = Mathf.RoundToInt(owner.aliveData.currentShield * ratio);
            owner.aliveData.currentShield += deltaValue;
			// Clamped to [0, maxShield], the maximum changed above.
			if (owner.aliveData.currentShield < 0)
			{
				owner.aliveData.currentShield = 0;
			}
			if (owner.aliveData.currentShield > owner.fightData.maxShield)
			{
				owner.aliveData.currentShield = Mathf.RoundToInt(owner.fightData.maxShield);
			}
        }

        /// <summary>
        /// 更新表现的硬直动画
        /// </summary>
        private void _UpdateViewAttackEndTime()
        {
            // Only characters reset the attack-end animation; other unit types do nothing.
            EGameUnitType gameUnitType = owner.gameunitType;
            switch (gameUnitType)
            {
                case EGameUnitType.CHARACTOR:
                {
                    // 只有角色才会播放射击和装弹,车辆不会,所以冻结状态只需要处理角色
                    if (owner is UnitCharacter character)
                    {
                        // Works only when the owner really is a UnitCharacter; a failed pattern
                        // match skips the reset silently.
                        character.cAnim.ResetAttackEndAnim();
                    }
                    break;
                }
                default:
                {
                    // 其他情况就无需处理
                    break;
                }
            }
        }
        #endregion


        protected override void _OnRemove()
        {
            base._OnRemove();
            
            // Walks the same pairs in the same order as _OnAdd. Each case must dequeue exactly
            // what its add case queued, or every later entry is read under the wrong type.
            for (int i = 0; i < _propCount; i++)
            {
                EPropType propType = _propList[i];
                switch (propType)
                {
                    case EPropType.MoveSpeed:
                    case EPropType.MoveSpeedScale:
                    {
                        // Both speed types queued the absolute amount, so one branch serves both;
                        // no speed trigger fires here.
                        float moveSpeedChange = _cacheValues.Dequeue();
                        owner.fightData.moveSpeed -= moveSpeedChange;

                        break;
                    }
                    case EPropType.BeDamageScale:
                    {
                        float beDamageScaleChange = _cacheValues.Dequeue();
                        // Divides by the factor multiplied in on add, returning the product to its
                        // earlier value; the last zero factor off brings the kept value back.
                        if (beDamageScaleChange == 0f)
                        {
                            if (--owner.fightData.beDamageImmuneCount == 0)
                            {
                                owner.fightData.beDamageScale = owner.fightData.beDamageScaleBeforeImmune;
                            }
                        }
                        else if (owner.fightData.beDamageImmuneCount > 0)
                        {
                            // Example: saved 1.5 divided by factor 1.5 returns it to 1.0.
                            owner.fightData.beDamageScaleBeforeImmune /= beDamageScaleChange;
                        }
                        else
                        {
                            // Example: 1.2 divided by 1.2 returns 1.0; float division can leave a
                            // tiny remainder.
                            owner.fightData.beDamageScale /= beDamageScaleChange;
                        }
                        break;
                    }
                    case EPropType.DamageScale:
                    {
                        float damageScaleChange = _cacheValues.Dequeue();
                        owner.fightData.mainWeaponData.finalDamageScale -= damageScaleChange;
                        break;
                    }
                    case EPropType.NormalMoraleScale:
                    {
                        float normalMoraleScaleChange = _cacheValues.Dequeue();
                        owner.fightData.mainWeaponData.moraleDamageScale -= normalMoraleScaleChange;
                        break;
                    }
                    case EPropType.BeMoraleScale:
                    {
                        float beMoraleScaleChange = _cacheValues.Dequeue();
                        owner.fightData.moraleBeDamageScale -= beMoraleScaleChange;
                        break;
                    }
                    case EPropType.Attack:
                    case EPropType.AttackScale:
                    {
                        float attackChange = _cacheValues.Dequeue();
                        owner.fightData.mainWeaponData.attack -= attackChange;
                        break;
                    }
                    case EPropType.Defense:
                    {
                        // Reads the defenseFixAdd entry first, because add queued it before the
                        // slot entries.
                        float defenseChange = _cacheValues.Dequeue();
                        owner.fightData.defenseFixAdd -= defenseChange;
                        
                        //支持方向防御,方向防御也要减值
                        if (owner.fightData.supportDirectionalDefense)
                        {
                            // The flag must be the same as at add time, since it decides whether
                            // six more entries are read.
                            for (int j = 0; j < 6; j++)
                            {
                                float change = _cacheValues.Dequeue();
                                owner.fightData.specialDefenseFixAdd[j] -= change;
                            }
                        }
                        break;
                    }
                    case EPropType.NormalShootCdScale:
                    {
                        float cdScaleChange = _cacheValues.Dequeue();
                        owner.fightData.mainWeaponData.p_shootCdScale -= cdScaleChange;
                        
                        // Recomputed after the scale returns to its earlier value.
                        owner.ReCalcShootCdAndSyncView();
                        break;
                    }
                    case EPropType.MoveAndShoot:
                    {
                        // Dequeued before the type check, matching the unconditional enqueue on
                        // add.
                        float changeValue2 = _cacheValues.Dequeue();
                        
                        if (owner.gameunitType == EGameUnitType.CHARACTOR)
                        {
                            UnitCharacter character = owner as UnitCharacter;
                            if (character != null) character.runtimeData.fightData.moveShootType -= (int) changeValue2;
                        }
                        break;
                    }
                    case EPropType.DefenseScale:
                    {
                        //百分比:支持多方向防御时,直接按照百分比会倍增
                        if (owner.fightData.supportDirectionalDefense)
                        {
                            // Discards the zero placeholder queued on add.
                            _cacheValues.Dequeue();
                            for (int j = 0; j < 6; j++)
                            {
                                var change = _cacheValues.Dequeue();
                                owner.fightData.specialDefenseFixAdd[j] -= change;
                            }
                        }
                        else
                        {
                            var defenseChange = _cacheValues.Dequeue();
                            owner.fightData.defenseFixAdd -= defenseChange;
                        }

                        break;
                    }
                    case EPropType.NormalAttackDistanceScale:
                    case EPropType.NormalAttackDistanceAdd:
                    {
                        // Both distance types queued a whole number, so rounding returns it
                        // exactly.
                        int attackDistanceChange = Mathf.RoundToInt(_cacheValues.Dequeue());
                        owner.fightData.mainWeaponData.normalAttackDistance -= attackDistanceChange;
                        break;
                    }
                    case EPropType.SkillDistanceScale:
                    {
                        float changeValue2 = _cacheValues.Dequeue();
                        owner.fightData.skillReleaseDistanceScale -= changeValue2;
                        break;
                    }
                    case EPropType.ReloadScale:
                    {
                        float reloadChange = _cacheValues.Dequeue();
                        owner.fightData.mainWeaponData.reloadTime -= reloadChange;
                        
                        owner.ReCalcReloadCdAndSyncView();
                        break;
                    }
                    case EPropType.MoraleRecoverScale:
                    {
                        float changeValue2 = _cacheValues.Dequeue();
                        owner.fightData.moraleRecoverScale -= changeValue2;
                        break;
                    }
                    case EPropType.DamageScaleForVehicle:
                    {
                        float change = _cacheValues.Dequeue();
                        owner.fightData.mainWeaponData.damageScaleForVehicle -= change;
                        break;
                    }
                    case EPropType.IgnoreShieldRate:
                    {
                        float change = _cacheValues.Dequeue();
                        owner.fightData.mainWeaponData.ignoreShieldRate -= change;
                        break;
                    }
                    case EPropType.IgnoreDebuffRate:
                    {
                        float change = _cacheValues.Dequeue();
                        owner.fightData.ignoreDebuffRate -= change;
                        break;
                    }
                    case EPropType.MaxBulletCountAdd:
                    case EPropType.MaxBulletCountScale:
                    {
                        float change = _cacheValues.Dequeue();
                        // Both bullet types queued an integer; rounding returns it as is.
                        owner.fightData.mainWeaponData.maxBulletCount -= Mathf.RoundToInt(change);
                        break;
                    }
                    case EPropType.LastBulletDamageScale:
                    {
                        float change = _cacheValues.Dequeue();
                        owner.fightData.mainWeaponData.lastBulletDamageScale -= change;
                        break;
                    }
                    case EPropType.DamageScaleForHuman:
                    {
                        float change = _cacheValues.Dequeue();
                        owner.fightData.mainWeaponData.damageScaleForHuman -= change;
                        break;
                    }
                    case EPropType.SkillCdReduceScale:
                    {
                        float change = _cacheValues.Dequeue();
                        owner.fightData.skillCdReduceScale -= change;
                        break;
                    }
                    case EPropType.MoraleAttackAdd:
                    case EPropType.MoraleAttackScale:
                    {
                        float change = _cacheValues.Dequeue();
                        owner.fightData.mainWeaponData.moraleAttack -= change;
                        break;
                    }
                    case EPropType.AttackEndTime:
                    case EPropType.AttackEndTimeScale:
                    {
                        float attackEndTimeChange = _cacheValues.Dequeue();
                        owner.fightData.mainWeaponData.attackEndTime -= attackEndTimeChange;
                        _UpdateViewAttackEndTime();
                        break;
                    }
                    case EPropType.HitRateScale:
                    {
                        float change = _cacheValues.Dequeue();
                        owner.fightData.mainWeaponData.hitRateFixPercent -= change;
                        break;
                    }
                    case EPropType.HitRateValue:
                    case EPropType.HitRateValueScale:
                    {
                        float change = _cacheValues.Dequeue();
                        owner.fightData.mainWeaponData.hitRateValue -= change;
                        break;
                    }
                    case EPropType.ComboScale:
                    {
                        float change = _cacheValues.Dequeue();
                        // The ceiling was taken on add, so the queued value is already whole.
                        owner.fightData.mainWeaponData.perReloadCount -= Mathf.RoundToInt(change);
                        break;
                    }
                    case EPropType.DodgeRateScale:
                    {
                        float change = _cacheValues.Dequeue();
                        owner.fightData.dodgeRateFixPercent -= change;
                        break;
                    }
                    case EPropType.BattleTurnSpeedAdd:
                    case EPropType.BattleTurnSpeedScale:
                    {
                        // Dequeues only for vehicles, matching add.
                        if (owner.gameunitType == EGameUnitType.VEHICLE)
                        {
                            NormalVehicle vehicle = owner as NormalVehicle;
                            if (vehicle == null)
                            {
                                DebugUtil.LogError("转换类型出错,原类型:{0}", owner.GetType().Name);
                                // Add enqueued nothing for the failed cast either; the remaining
                                // entries are still undone.
                                break;
                            }

                            float rotateSpeedChange = _cacheValues.Dequeue();
                            vehicle.mainBattery.runtimeData.turnSpeed -= rotateSpeedChange;
                        }
                        
                        break;
                    }
                    case EPropType.CoverStrengthAdd:
                    case EPropType.CoverStrengthScale:
                    {
                        float change = _cacheValues.Dequeue();
                        owner.fightData.CoverStrength -= change;
                        break;
                    }
                    case EPropType.BeCureScaleAdd:
                    case EPropType.BeCureScaleScale:
                    {
                        float change = _cacheValues.Dequeue();
                        owner.fightData.beCureScale -= change;

                        break;
                    }
                    case EPropType.ShieldAdd:
                    case EPropType.ShieldScale:
                    {
                        float change = _cacheValues.Dequeue();
                        // Passes the negated amount, so the current shield shrinks by the same
                        // proportion of the larger max it now has.
                        _ChangeMaxShield(-change);
                        break;
                    }
                    case EPropType.MoveAttackScaleAdd:
                    case EPropType.MoveAttackScaleScale:
                    {
                        float change = _cacheValues.Dequeue();
                        owner.fightData.mainWeaponData.moveAttackScale -= change;
                        break;
                    }
                    case EPropType.CriticalRate:
                    {
                        float change = _cacheValues.Dequeue();
                        owner.fightData.mainWeaponData.criticalRate -= change;
                        break;
                    }
                    case EPropType.CriticalDamageScale:
                    {
                        float change = _cacheValues.Dequeue();
                        owner.fightData.mainWeaponData.criticalDamageScale -= change;
                        break;
                    }
                    case EPropType.SearchDistanceAdd:
                    case EPropType.SearchDistanceScale:
                    {
                        // Both search types queued a whole number; rounding keeps it.
                        int change = Mathf.RoundToInt(_cacheValues.Dequeue());
                        owner.fightData.searchDistance -= change;
                        break;
                    }
                    case EPropType.WeaponRaiseAndTrunSpeed:
                    case EPropType.WeaponRaiseAndTrunSpeedScale:
                    {
                        // Dequeues only for characters, matching add; a failed cast breaks without
                        // reading.
                        if (owner.gameunitType == EGameUnitType.CHARACTOR)
                        {
                            UnitCharacter character = owner as UnitCharacter;
                            if (character == null)
                            {
                                DebugUtil.LogError("转换类型出错,原类型:{0}", owner.GetType().Name);
                                break;
                            }

                            float change = _cacheValues.Dequeue();
                            character.fightData.mainWeaponData.raiseWeaponTime -= change;
                        }
                        
                        break;
                    }
                    case EPropType.LightUpDistance:
                    {
                        int change = Mathf.RoundToInt(_cacheValues.Dequeue());
                        owner.fightData.lightUpDistance -= change;
                        break;
                    }
                    case EPropType.DamageScaleForShield:
                    {
                        float change = _cacheValues.Dequeue();
                        owner.fightData.mainWeaponData.damageScaleForShield -= change;
                        break;
                    }
                    case EPropType.AttackIgnoreDefensePercent:
                    {
                        float change = _cacheValues.Dequeue();
                        owner.fightData.attackIgnoreDefensePercent -= change;
                        break;
                    }
                    case EPropType.UnitStandDamageScale:
                    {
                        // Dequeued before the type check, matching the unconditional enqueue on
                        // add.
                        float change = _cacheValues.Dequeue();
                        
                        if (owner.gameunitType == EGameUnitType.CHARACTOR)
                        {
                            UnitCharacter character = owner as UnitCharacter;
                            if (character == null)
                            {
                                DebugUtil.LogError("转换类型出错,原类型:{0}", owner.GetType().Name);
                                break;
                            }
                            
                            character.runtimeData.standDefenseScale -= change;
                        }
                        break;
                    }
                    case EPropType.NormalDamageFinalScale:
                    {
                        float change = _cacheValues.Dequeue();
                        owner.fightData.mainWeaponData.preNormalDamageFinalScale -= change;
                        break;
                    }
                    case EPropType.AutoRecoverShieldScale:
                    {
                        float change = _cacheValues.Dequeue();
                        owner.fightData.autoRecoverShieldScale -= change;
                        break;
                    }
                    default:
                    {
                        // Mirrors add's default: nothing was queued, so nothing is read.
                        DebugUtil.LogError("暂未处理的属性类型:{0}", propType);
                        break;
                    }
                }
            }
        }
    }
}
