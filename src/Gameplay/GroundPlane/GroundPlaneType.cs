namespace Gameplay.GroundPlane
{
    /// <summary>
    /// None is 0, the default for an unset plane type.
    /// </summary>
    public enum GroundPlaneType
    {
        None,

        /// <summary>
        /// 召唤物地裂区域
        /// </summary>
        SummonBase,

        /// <summary>
        /// 可行区
        /// </summary>
        MoveArea,

        /// <summary>
        /// 占点区域
        /// </summary>
        CaptureArea,

        /// <summary>
        /// 撤退区域
        /// </summary>
        EvacuateArea,

        /// <summary>
        /// 矿点可视化
        /// </summary>
        MineArea,

        /// <summary>
        /// 暂停时缓存技能显示
        /// </summary>
        InPauseCacheSkill,
    }
}
