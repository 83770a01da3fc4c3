namespace Gameplay.Level
{
    /// <summary>
    /// Enemy is 0 and Cell is 1.
    /// </summary>
    public enum E_BubbleTarget
    {
        /// <summary>
        /// 敌方 回合开始降低气泡
        /// </summary>
        Enemy,
        
        /// <summary>
        /// 我方 回合结束和击杀降低气泡  首次击杀时妖气卡牌提示引导
        /// </summary>
        Cell
    }
}
