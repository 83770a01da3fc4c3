namespace Gameplay.LegionBattle.State
{
    /// <summary>
    /// Starts at 1, so 0 is not a member. The summaries describe the transitions each state leads
    /// to.
    /// </summary>
    public enum E_ActorState
    {
        /// <summary>
        /// 空闲
        /// </summary>
        Idle = 1,

        /// <summary>
        /// 移动 -> 攻击
        /// </summary>
        Move,

        /// <summary>
        /// 攻击(集结) -> 占领 -> 攻击
        /// </summary>
        Assemble,

        /// <summary>
        /// 占领 -> 再次占领 -> 攻击
        /// </summary>
        Occupy,

        /// <summary>
        /// 死亡 -> 复活
        /// </summary>
        Dead,

        /// <summary>
        /// 复活 -> Idle
        /// </summary>
        Rebirth,
    }
}
