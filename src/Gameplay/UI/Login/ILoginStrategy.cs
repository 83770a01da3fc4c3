using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Gameplay.UI.Login
{
    /// <summary>
    /// 登录类型枚举
    /// </summary>
    [Obfuz.ObfuzIgnore(Obfuz.ObfuzScope.All)]
    public enum LoginType
    {
        /// <summary>
        /// Values 0 to 8 follow declaration order. The type is excluded from Obfuz, so member names
        /// survive for name-based use.
        /// </summary>
        Account,      // 账号密码
        PhoneCode,    // 手机验证码
        Guest,        // 游客登录
        Email,        // 邮箱登录
        TapTap,       // TapTap登录
        Bilibili,     // Bilibili登录
        Facebook,     // Facebook登录
        Apple,        // Apple登录
        Harmony       // Harmony登录
    }

    /// <summary>
    /// 登录策略接口
    /// 每种登录方式都需要实现此接口
    /// </summary>
    public interface ILoginStrategy
    {
        #region 基本属性
        /// <summary>
        /// 登录类型
        /// </summary>
        LoginType LoginType { get; }

        /// <summary>
        /// UI类型
        /// </summary>
        LoginUIType UIType { get; }

        /// <summary>
        /// 是否可用（检查平台支持等）
        /// </summary>
        bool IsAvailable { get; }

        /// <summary>
        /// UI显示名称
        /// </summary>
        string DisplayName { get; }
        #endregion

        #region UI管理
        /// <summary>
        /// 初始化UI
        /// </summary>
        /// <param name="panelParent">面板父节点</param>
        /// <param name="switchButtonParent">切换按钮父节点</param>
        /// <param name="buttonParent">按钮父节点（特殊UI）</param>
        void InitializeUI(GameObject panelParent, GameObject switchButtonParent, GameObject buttonParent);

        /// <summary>
        /// 显示UI
        /// </summary>
        void ShowUI();

        /// <summary>
        /// 隐藏UI
        /// </summary>
        void HideUI();

        /// <summary>
        /// 更新UI数据
        /// </summary>
        /// <param name="loginData">登录数据</param>
        void UpdateUI(LoginData loginData);
        #endregion

        #region 业务逻辑
        /// <summary>
        /// 验证输入数据
        /// </summary>
        /// <returns>验证是否通过</returns>
        bool ValidateInput();

        /// <summary>
        /// 执行登录逻辑
        /// </summary>
        /// <param name="loginParams">登录参数</param>
        /// <returns>登录结果</returns>
        UniTask<LoginResult> ExecuteLogin(LoginParams loginParams);

        /// <summary>
        /// 获取本地保存的登录数据
        /// </summary>
        /// <returns>登录数据列表</returns>
        List<string> GetLoginData();
        #endregion

        #region 事件
        /// <summary>
        /// 请求切换登录方式事件
        /// </summary>
        event Action<ILoginStrategy> OnSwitchRequested;

        /// <summary>
        /// 请求执行登录事件
        /// </summary>
        event Action<ILoginStrategy> OnLoginRequested;
        #endregion

        #region 生命周期
        /// <summary>
        /// 清理资源
        /// </summary>
        void Cleanup();
        #endregion
    }
}
