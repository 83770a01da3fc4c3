namespace Gameplay.LegionPve
{
    /// <summary>
    /// 军团pve状态枚举
    /// </summary>
    public enum E_LegionPveState
    {
        /// <summary>
        /// None is 0. The other stages follow battle order, Prepare to Leave.
        /// </summary>
        None,

        /// <summary>
        /// 布阵
        /// </summary>
        Prepare,

        /// <summary>
        /// 战斗
        /// </summary>
        Battle,

        /// <summary>
        /// 战斗结束
        /// </summary>
        Over,

        /// <summary>
        /// 离开
        /// </summary>
        Leave,
    }
}
