namespace Gameplay.Level
{
    /// <summary>
    /// 关卡的大流程节点枚举
    /// </summary>
    public enum E_LevelFlow
    {
        /// <summary>
        /// Stages run in declaration order, Enter through Exit, with values 1 to 4.
        /// </summary>
        None = 0,
        
        /// <summary>
        /// 进入流程
        /// </summary>
        Enter, 

        /// <summary>
        /// 逻辑结算完成
        /// </summary>
        Settle,

        /// <summary>
        /// 奖励领取完成
        /// </summary>
        Reward,
        
        /// <summary>
        /// 结束流程
        /// </summary>
        Exit, 
    }
}
