/*
 * Runs an account-and-password login panel. InitializePanelComponents finds the controls by
 * hierarchy path under panelRoot, wires their change events and fills in the agreement text. The
 * change handlers copy control state into the four data fields, and UpdateLoginButtonState shows
 * the login button only while ValidateInput passes on those fields. UpdateUI fills controls and
 * fields from saved LoginData. BuildLoginParams packs the fields for ExecuteLogin, which starts
 * the Actor login and returns LoginData that keeps the password only when remembering is on.
 * Cleanup removes the listeners that BindEvents added.
 */
using Cysharp.Threading.Tasks;
using Gameplay.Ctrl;
using Gameplay.Net;
using Gameplay.UI;
using MissQ;
using NORSANIX;
using PhxhSDK;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Gameplay.UI.Login
{
    /// <summary>
    /// 账号登录策略 - 基于AccountLogiPanel的ui逻辑
    /// </summary>
    public class AccountLoginStrategy : BaseLoginStrategy
    {
        public override LoginType LoginType => LoginType.Account;
        public override LoginUIType UIType => LoginUIType.Panel;
        public override bool IsAvailable => true;
        
        #region UI组件
        /// <summary>
        /// Each control may stay null if its path is not found or panelRoot was null, so every use
        /// below checks for null first.
        /// </summary>
        private Toggle toggleAgreement;
        private Toggle toggleRememberPassword;
        private TMP_InputField inputFieldAccount;
        private TMP_InputField inputFieldPassword;
        private Button buttonLogin;
        private TMP_Text textAgreement;
        private TMP_Text textTarget;
        #endregion
        
        #region 数据
        /// <summary>
        /// These copy the control state through the change handlers; they start empty and false, so
        /// ValidateInput fails until the user, or UpdateUI, supplies all three required values.
        /// </summary>
        private string currentAccount = "";
        private string currentPassword = "";
        private bool rememberPassword = false;
        private bool agreementAccepted = false;
        #endregion
        
        public override string DisplayName => "账号登录";
        
        protected override void InitializePanelComponents()
        {
            // Without a panel root nothing is looked up or bound, and the strategy keeps null
            // controls and default data.
            if (panelRoot == null) return;

            DebugUtil.Log("AccountLoginStrategy InitializePanelComponents called");
            
            // 获取UI组件 - 按照实际UI层级路径获取
            toggleAgreement = CommonUtils.GetComponent<Toggle>(panelRoot, "Mid/Info/Agreement/Toggle_Agreement_1");
            toggleRememberPassword = CommonUtils.GetComponent<Toggle>(panelRoot, "Mid/Info/RememberPassword/Toggle_RememberPassword");
            inputFieldAccount = CommonUtils.GetComponent<TMP_InputField>(panelRoot, "Mid/Account/InputField_Account");
            inputFieldPassword = CommonUtils.GetComponent<TMP_InputField>(panelRoot, "Mid/Password/InputField_Password");
            buttonLogin = CommonUtils.GetComponent<Button>(panelRoot, "Bottom/Button_Login_1");
            textAgreement = CommonUtils.GetComponent<TMP_Text>(panelRoot, "Mid/Info/Agreement/Text_Agreement_1");
            textTarget = CommonUtils.GetComponent<TMP_Text>(panelRoot, "Mid/Info/Agreement/Text_Target");

            // 绑定事件
            BindEvents();
            
            // 设置协议文本
            SetupAgreementText();
        }
        
        private void BindEvents()
        {
            inputFieldAccount?.onValueChanged.AddListener(OnAccountChanged);
            inputFieldPassword?.onValueChanged.AddListener(OnPasswordChanged);
            toggleRememberPassword?.onValueChanged.AddListener(OnRememberPasswordChanged);
            toggleAgreement?.onValueChanged.AddListener(OnAgreementChanged);
            
            // The login button only calls RequestLogin; the actual login work happens in
            // ExecuteLogin with the parameters from BuildLoginParams.
            CommonUtils.BindButton(buttonLogin, OnLoginButtonClick);
        }
        
        private void SetupAgreementText()
        {
            if (textAgreement == null) return;
            
            // 设置富文本链接
            var linkText = textAgreement.GetComponent<LinkText>();
            if (linkText != null)
            {
                string tosUrl = "https://game.example/user_agreement.txt";
                string privacyUrl = "https://game.example/privacy_agreement.txt";
                string childrenPrivacyUrl = "https://game.example/children_privacy_agreement.txt";
                
                // The localized template receives the three agreement links as format arguments
                // {0}, {1} and {2}, in that order.
                string agreementText = string.Format(CommonUtils.GetLocalizeText("uilogin_AgreementText"), tosUrl, privacyUrl, childrenPrivacyUrl);
                linkText.SetText(agreementText);

                // A click on the text outside a link flips the agreement toggle, which raises
                // OnAgreementChanged and so updates agreementAccepted and the button.
                linkText.SetOtherAreaClicked(() =>
                {
                    if (toggleAgreement != null)
                        toggleAgreement.isOn = !toggleAgreement.isOn;
                });
            }
            
            // The second text gets the same outside-click toggle but no link text of its own.
            var textTargetPoint = textTarget?.GetComponent<LinkText>();
            if (textTargetPoint != null)
            {
                textTargetPoint.SetOtherAreaClicked(() =>
                {
                    if (toggleAgreement != null)
                        toggleAgreement.isOn = !toggleAgreement.isOn;
                });
            }
        }
        
        public override void UpdateUI(LoginData loginData)
        {
            if (loginData == null) return;

            if (toggleRememberPassword != null)
                toggleRememberPassword.isOn = loginData.rememberPassword;

            if (toggleAgreement != null)
                toggleAgreement.isOn = loginData.agreement;
            
            if (inputFieldAccount != null && !string.IsNullOrEmpty(loginData.account))
                inputFieldAccount.text = loginData.account;
            
            // Account is filled before password on purpose: setting the account text can raise
            // OnAccountChanged, which clears the password, so a restored password must come
            // afterwards. It is restored only when remember-password is on and a password was
            // saved; otherwise the box is cleared.
            if (inputFieldPassword != null && loginData.rememberPassword && !string.IsNullOrEmpty(loginData.password))
                inputFieldPassword.text = loginData.password;
            else if (inputFieldPassword != null)
                inputFieldPassword.text = "";
            
            // The fields are set again from the final control values and the saved flags, so they
            // match even if a handler fired midway or a control is missing.
            currentAccount = inputFieldAccount?.text ?? "";
            currentPassword = inputFieldPassword?.text ?? "";
            rememberPassword = loginData.rememberPassword;
            agreementAccepted = loginData.agreement;
            
            UpdateLoginButtonState();
        }
        
        public override bool ValidateInput()
        {
            // Remember-password is not required; for example, an account "a", password "b" and an
            // accepted agreement pass, while the same with the agreement off fails.
            return !string.IsNullOrEmpty(currentAccount) && 
                   !string.IsNullOrEmpty(currentPassword) && 
                   agreementAccepted;
        }
        
        public override async UniTask<LoginResult> ExecuteLogin(LoginParams loginParams)
        {
            try
            {
                // Validation checks the panel's fields, but the login below uses loginParams, so
                // callers are expected to pass the result of BuildLoginParams.
                if (!ValidateInput())
                {
                    return new LoginResult
                    {
                        IsSuccess = false,
                        ErrorMessage = "请检查账号、密码和用户协议"
                    };
                }
                
                // 执行账号密码登录
                PlayerPrefs.SetInt("ServerIndex", LoginManager.Instance.serverIndex);
                // The type is fully qualified because this class's own LoginType property and enum
                // refer to a different LoginType.
                Actor.Instance.StartLogin(NORSANIX.LoginType.Phxh, loginParams.Account);
                BIManager.Instance.TrackEvent("login_check", "method",0);
                
                // Success here means the login request was started, not that the server accepted
                // it. A password is kept only when remembering is on, and an empty string is
                // stored otherwise.
                return new LoginResult
                {
                    IsSuccess = true,
                    LoginData = new LoginData
                    {
                        LoginByAccount = true,
                        account = loginParams.Account,
                        password = loginParams.RememberPassword ? loginParams.Password : "",
                        rememberPassword = loginParams.RememberPassword,
                        agreement = loginParams.Agreement
                    }
                };
            }
            catch (System.Exception ex)
            {
                // Any exception from the steps above becomes a failed result that carries the
                // exception message, instead of propagating to the caller.
                return new LoginResult
                {
                    IsSuccess = false,
                    ErrorMessage = $"登录失败: {ex.Message}"
                };
            }
        }
        
        /// <summary>
        /// 自动登录（如果已有账号密码）
        /// </summary>
        public void AutoLogin()
        {
            // Skips ValidateInput and the panel fields completely and logs in with the stored
            // account from LoginManager.
            var data = LoginManager.Instance.GetLoginData();
            
            DebugUtil.Log("已有账号密码，自动登录: {0}", data.account);
            PlayerPrefs.SetInt("ServerIndex", LoginManager.Instance.serverIndex);
            Actor.Instance.StartLogin(NORSANIX.LoginType.Phxh, data.account);
        }
        
        public override LoginParams BuildLoginParams()
        {
            return new LoginParams
            {
                Account = currentAccount,
                Password = currentPassword,
                RememberPassword = rememberPassword,
                Agreement = agreementAccepted
            };
        }
        
        public override List<string> GetLoginData()
        {
            // The account of the current Actor login wins; the typed account is used only when
            // that is null or empty. The second list element is always the same fixed string.
            string account = Actor.Instance.Login.AccountID;
            if (string.IsNullOrEmpty(account))
            {
                account = currentAccount;
            }
            
            return new List<string> { account, "YOUR_LOGIN_PASSWORD" };
        }
        
        #region 事件处理
        private void OnAccountChanged(string value)
        {
            // A new account invalidates any typed or restored password. Clearing the box also
            // raises OnPasswordChanged, and currentPassword is reset directly as well.
            currentAccount = value;
            // 账号变化时清空密码
            if (inputFieldPassword != null)
            {
                inputFieldPassword.text = "";
                currentPassword = "";
            }
            UpdateLoginButtonState();
        }
        
        private void OnPasswordChanged(string value)
        {
            currentPassword = value;
            UpdateLoginButtonState();
        }
        
        private void OnRememberPasswordChanged(bool value)
        {
            // The button state is not refreshed here because remembering the password is not part
            // of ValidateInput.
            rememberPassword = value;
        }
        
        private void OnAgreementChanged(bool value)
        {
            agreementAccepted = value;
            UpdateLoginButtonState();
        }
        
        private void OnLoginButtonClick()
        {
            RequestLogin();
        }
        #endregion
        
        private void UpdateLoginButtonState()
        {
            if (buttonLogin != null)
            {
                // The button is hidden rather than made non-interactable whenever the input is
                // incomplete.
                buttonLogin.gameObject.SetActive(ValidateInput());
            }
        }
        
        public override void Cleanup()
        {
            // Base cleanup runs first; afterwards all listeners on these controls are removed,
            // including any that other code added.
            base.Cleanup();
            
            // 移除事件监听
            inputFieldAccount?.onValueChanged.RemoveAllListeners();
            inputFieldPassword?.onValueChanged.RemoveAllListeners();
            toggleRememberPassword?.onValueChanged.RemoveAllListeners();
            toggleAgreement?.onValueChanged.RemoveAllListeners();
            buttonLogin?.onClick.RemoveAllListeners();
        }
    }
}
