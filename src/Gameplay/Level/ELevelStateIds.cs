namespace Gameplay.Level
{
    /// <summary>
    /// 关卡状态ID常量
    /// </summary>
    public static class ELevelStateIds
    {
        /// <summary>
        /// 无效状态
        /// </summary>
        public const int None = 0;
        
        /// <summary>
        /// 准备状态
        /// </summary>
        public const int Prepare = 1;
        
        /// <summary>
        /// 战斗状态
        /// </summary>
        public const int Battle = 2;
        
        /// <summary>
        /// 战斗结束状态
        /// </summary>
        public const int End = 3;
        
        /// <summary>
        /// 开始剧情状态
        /// </summary>
        public const int BattleStory = 4;
        
        /// <summary>
        /// 预剧情状态
        /// </summary>
        public const int PreStory = 5;
        
        /// <summary>
        /// 结束剧情状态
        /// </summary>
        public const int EndStory = 6;
        
        /// <summary>
        /// 上车状态
        /// </summary>
        public const int PreBattleTrain = 7;
        
    }
}
