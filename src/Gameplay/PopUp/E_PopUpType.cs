namespace Gameplay.PopUp
{
    /// <summary>
    /// Backed by sbyte, so values must stay within -128 to 127.
    /// </summary>
    public enum E_PopUpType : sbyte
    {
        /// <summary>
        /// 表示为UI弹窗
        /// </summary>
        UI,

        /// <summary>
        /// 主要用于剧情演出动作控制
        /// </summary>
        Empty,
    }
}
