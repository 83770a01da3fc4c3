/*
 * Raises the main weapon's critical rate by the first parameter times the owner's current
 * continuous-hit count, capped at the second parameter. The count is read once when the buff is
 * added. Removal subtracts exactly the cached amount from the same weapon data object.
 */
using GamePlay.Fight.Weapon;

namespace Gameplay.Buff
{
    /// <summary>
    /// 连续攻击不同目标时，获得增伤（对应宏愿技能）
    /// floatParams: 1.每次命中增加暴击率 2.最大叠加比例 格挡不会触发
    /// 移除时需要记录，防止offset一直叠加
    /// </summary>
	public class BuffAddCriticalRateFromContinueAttack : BaseBuff
    {
        // 记录值 防止offset一直叠加
        private float _cacheAddCriticalRate = 0f;

        /// <summary>
        /// Held so removal edits the object that received the bonus, not whatever mainWeaponData is
        /// by then.
        /// </summary>
        private UnitWeaponData _cachedWeaponData;
        
        protected override void _OnAdd()
        {
            base._OnAdd();

            float addRate = _TryGetFloatParam(0);
            float maxRate = _TryGetFloatParam(1);
            
            int attackCount = owner.controlData.continueAttackData.continueHitCount;

            // Example: addRate 0.05 with 3 hits gives 0.15; with maxRate 0.1 the cap cuts it to
            // 0.1.
            _cacheAddCriticalRate = addRate * attackCount;
            if (_cacheAddCriticalRate > maxRate)
            {
                _cacheAddCriticalRate = maxRate;
            }

            _cachedWeaponData = owner.fightData.mainWeaponData;
            _cachedWeaponData.criticalRate += _cacheAddCriticalRate;
        }

        protected override void _OnRemove()
        {
            base._OnRemove();

            // Skips removal when no add captured weapon data.
            if (_cachedWeaponData == null)
            {
                return;
            }
            
            _cachedWeaponData.criticalRate -= _cacheAddCriticalRate;
            
            // Cleared so a second removal subtracts nothing.
            _cachedWeaponData = null;
        }
    }
}
