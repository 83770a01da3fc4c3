namespace Gameplay.SubSystems
{
    /// <summary>
    /// 过场界面类型
    /// </summary>
    public enum E_LoadingType
    {
        /// <summary>
        /// 登录的过场界面
        /// </summary>
        Login,

        /// <summary>
        /// 加载中过场 竖纹条
        /// </summary>
        CommonLoading,

        /// <summary>
        /// 快速黑幕过场 加辉光文字
        /// </summary>
        QuickBlack,
    }
}
