namespace Gameplay.UI.Login
{
    /// <summary>
    /// 登录界面类型
    /// </summary>
    [Obfuz.ObfuzIgnore(Obfuz.ObfuzScope.All)]
    public enum LoginUIType
    {
        /// <summary>
        /// Excluded from Obfuz like LoginType, so member names are kept.
        /// </summary>
        Panel,        // 面板式登录界面
        Button,       // 按钮式登录界面
        Special       // 特殊样式登录界面
    }
}
