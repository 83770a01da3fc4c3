using GamePlay.Fight.Debug;
using GamePlay.Fight.Debug.Data;
using UnityEngine;

namespace GamePlay.Fight.Record
{
    /// <summary>
    /// 伤害详情来源 (手动添加用于调试 
    /// </summary>
    public enum EDamageDetailSource
    {
        /// <summary>
        ///  常规
        /// </summary>
        NormalDamage=0,
        /// <summary>
        /// 纯粹伤害 
        /// </summary>
        PureDamage,
        
    }
}
