/*
 * Adds the first parameter times the owner's continuous-hit count, capped at the second parameter,
 * to the main weapon's finalDamageScale. The count is read once when the buff is added. Removal
 * subtracts the cached amount from the weapon data object captured at that time.
 */
using GamePlay.Fight.Weapon;

namespace Gameplay.Buff
{
    /// <summary>
    /// 连续攻击不同目标时，进行增伤
    /// floatParams: 1. 增伤比例 2. 最大比例   格挡不会触发
    /// 移除时需要记录，防止offset一直叠加
    /// </summary>
	public class BuffAddFinalDamageFromContinueAttack : BaseBuff
    {
        // 记录需要移除的值 防止offset一直叠加
        private float _cachedAddScale = 0f;
        
        /// <summary>
        /// Held so removal edits the object that was changed on add.
        /// </summary>
        private UnitWeaponData _cachedWeaponData = null;
        
        protected override void _OnAdd()
        {
            base._OnAdd();

            float addRate = _TryGetFloatParam(0);
            float maxRate = _TryGetFloatParam(1);
            
            int attackCount = owner.controlData.continueAttackData.continueHitCount;

            // Example: 0.1 per hit with 4 hits gives 0.4; a max of 0.3 caps it at 0.3.
            float addScale = addRate * attackCount;
            if (addScale > maxRate)
            {
                 addScale = maxRate;
            }
            
            _cachedAddScale = addScale;

            _cachedWeaponData = owner.fightData.mainWeaponData;
            _cachedWeaponData.finalDamageScale += _cachedAddScale;
        }

        protected override void _OnRemove()
        {
            base._OnRemove();

            // Nothing to undo if add never captured weapon data.
            if (_cachedWeaponData == null)
            {
                return;
            }
            
            _cachedWeaponData.finalDamageScale -= _cachedAddScale;
            
            // Cleared so a repeated removal does not subtract twice.
            _cachedWeaponData = null;
        }
    }
}
