namespace Gameplay.Unit.Data
{
    /// <summary>
    /// None is 0. The phases follow unit lifecycle order.
    /// </summary>
    public enum EUnitContainerType
    {
        None,

        /// <summary>
        /// 准备阶段
        /// </summary>
        Prepare,

        /// <summary>
        /// 战斗阶段
        /// </summary>
        InFight,

        /// <summary>
        /// 死亡
        /// </summary>
        Dead
    }
}
