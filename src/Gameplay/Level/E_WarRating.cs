namespace Gameplay.Level
{
    /// <summary>
    /// 战斗评分等级
    /// </summary>
    public enum E_WarRating
    {
        /// <summary>
        /// Declared from lowest to highest, so C=0 and S=3 and ordinal comparison ranks ratings.
        /// </summary>
        C,
        B,
        A,
        S,
    }
}
