namespace Gameplay.LegionBattle
{
    /// <summary>
    /// 军团战斗状态
    /// </summary>
    public enum E_LegionBattleState
    {
        /// <summary>
        /// Starts at 1, so default(E_LegionBattleState), which is 0, is not a named member.
        /// </summary>
        Prepare = 1,    // 准备中
        Battle,   // 战斗中
        Over,     // 战斗结束
        Inspect,  // 巡查中
    }
}
