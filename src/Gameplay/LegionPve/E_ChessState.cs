namespace Gameplay.LegionPve
{
    /// <summary>
    /// Starts at 1, so 0 is not a member.
    /// </summary>
    public enum E_ChessState
    {
        /// <summary>
        /// 待机状态
        /// </summary>
        Idle = 1,

        /// <summary>
        /// 棋子移动状态
        /// </summary>
        Move,

        /// <summary>
        /// 棋子死亡状态
        /// </summary>
        Dead,
    }
}
