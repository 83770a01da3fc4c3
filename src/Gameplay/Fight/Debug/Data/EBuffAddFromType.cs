using System;
using GamePlay.Fight.Record;

namespace GamePlay.Fight.Debug.Data
{
    /// <summary>
    /// Buff添加来源类型
    /// </summary>
    public enum EBuffAddFromType
    {
        /// <summary>
        /// Members after None take implicit values in order, so adding one in the middle shifts
        /// every later value and any recorded data.
        /// </summary>
        None=0,
        /// <summary>
        /// AI
        /// </summary>
        AI_BT,

        /// <summary>
        /// 单元格 
        /// </summary>
        EnterCell,
        /// <summary>
        /// 环境
        /// </summary>
        Environment,
        /// <summary>
        /// 技能录入
        /// </summary>
        SkillPassiveBuff,
        
        /// <summary>
        /// 载具技能 
        /// </summary>
        Level,
        /// <summary>
        /// 进入建筑
        /// </summary>
        EnterBuilding,
        /// <summary>
        /// 士气
        /// </summary>
        MoraleChange,
        /// <summary>
        /// 战场范围
        /// </summary>
        Bounds,
        /// <summary>
        /// 普攻
        /// </summary>
        NormalAttack,
        /// <summary>
        /// 子弹打击
        /// </summary>
        BulletHit,
        /// <summary>
        /// 主动技能
        /// </summary>
        SkillActive,
    }
}
