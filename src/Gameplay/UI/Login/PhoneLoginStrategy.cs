/*
 * Drives a phone-number and SMS-code login panel: it finds its widgets under panelRoot, copies
 * their values into private fields through change listeners, and recomputes button states after
 * each change. The send-code button starts a 60-second countdown that swaps it for a cooling
 * button, then asks PhoneVerifyTool to send the code. ExecuteLogin checks the copied fields, hands
 * the number and code to PhoneVerifyTool and starts the login through Actor. PhoneAutoLogin
 * instead refreshes a cached token and switches login method if that fails. Until
 * InitializePanelComponents runs, the widget fields stay null; Cleanup stops the countdown and
 * detaches listeners.
 */
using System;
using PhxhSDK;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Cysharp.Threading.Tasks;
using Gameplay.Net;

namespace Gameplay.UI.Login
{
    /// <summary>
    /// 手机验证码登录策略实现
    /// </summary>
    public class PhoneLoginStrategy : BaseLoginStrategy
    {
        #region UI组件
        /// <summary>
        /// Widgets are looked up by path under panelRoot and stay null if a path does not resolve,
        /// which is why every use below checks for null first.
        /// </summary>
        private Toggle toggleAgreement;
        private TMP_InputField inputFieldPhoneNumber;
        private TMP_InputField inputFieldVerifyCode;
        private TMP_Text textAgreement;
        private TMP_Text textTarget;
        private Button buttonGetVerifyCode;
        private Button buttonGetVerifyCodeCooling;
        private Button buttonLogin;
        #endregion

        #region 状态数据
        /// <summary>
        /// These three fields copy the current input, code and checkbox values, so validation and
        /// parameter building never read the widgets directly.
        /// </summary>
        private string currentPhoneNumber = "";
        private string currentVerifyCode = "";
        private bool agreementAccepted = false;
        /// <summary>
        /// Shared by the countdown loop, the send-code guard and UpdateButtonStates; clearing it
        /// from StopCooldownTimer is what ends a running countdown early.
        /// </summary>
        private bool isTimerRunning = false;
        /// <summary>
        /// Lengths are compared as character counts, not digit checks, so any 11-character phone
        /// entry and any 6-character code pass.
        /// </summary>
        private const int PHONE_NUMBER_LENGTH = 11;
        private const int VERIFY_CODE_LENGTH = 6;
        #endregion

        public override LoginType LoginType => LoginType.PhoneCode;

        public override LoginUIType UIType => LoginUIType.Panel;

        public override bool IsAvailable => false;

        public override string DisplayName => "手机验证码登录";

        protected override void InitializePanelComponents()
        {
            // Without a panel root there is nothing to look up, so the widget fields are left
            // null.
            if (panelRoot == null) return;
            
            DebugUtil.Log("PhoneLoginStrategy InitializePanelComponents called");
            
            // 获取UI组件
            toggleAgreement = CommonUtils.GetComponent<Toggle>(panelRoot, "Mid/Info/Agreement/Toggle_Agreement_2");
            inputFieldPhoneNumber = CommonUtils.GetComponent<TMP_InputField>(panelRoot, "Mid/Phone/InputField_PhoneNumber");
            inputFieldVerifyCode = CommonUtils.GetComponent<TMP_InputField>(panelRoot, "Mid/VerifyCode/InputField_VerifyCode");
            textAgreement = CommonUtils.GetComponent<TMP_Text>(panelRoot, "Mid/Info/Agreement/Text_Agreement_2");
            textTarget = CommonUtils.GetComponent<TMP_Text>(panelRoot, "Mid/Info/Agreement/Text_Target");
            buttonGetVerifyCode = CommonUtils.GetComponent<Button>(panelRoot, "Mid/VerifyCode/Button_GetVerifyCode");
            buttonGetVerifyCodeCooling = CommonUtils.GetComponent<Button>(panelRoot, "Mid/VerifyCode/Button_GetVerifyCodeCooling");
            buttonLogin = CommonUtils.GetComponent<Button>(panelRoot, "Bottom/Button_Login_2");

            // 绑定事件
            BindEvents();

            // 初始化显示
            SetupAgreementText();
            
            // The send-code button stays disabled until a phone number of the required length is
            // entered and UpdateButtonStates re-enables it.
            if (buttonGetVerifyCode != null)
                buttonGetVerifyCode.interactable = false;
        }

        /// <summary>
        /// 绑定UI事件
        /// </summary>
        private void BindEvents()
        {
            // 手机号输入框事件
            inputFieldPhoneNumber?.onValueChanged.AddListener(OnPhoneNumberChanged);

            // 验证码输入框事件
            inputFieldVerifyCode?.onValueChanged.AddListener(OnVerifyCodeChanged);

            // 协议同意Toggle事件
            toggleAgreement?.onValueChanged.AddListener(OnAgreementChanged);

            // 登录按钮事件
            CommonUtils.BindButton(buttonLogin, OnLoginButtonClick);

            // 获取验证码按钮事件
            CommonUtils.BindButton(buttonGetVerifyCode, OnSendVerifyCodeClick);
        }

        /// <summary>
        /// 设置协议文本，通过LinkText组件渲染和处理协议链接
        /// </summary>
        private void SetupAgreementText()
        {
            if (textAgreement == null) return;
            
            // 处理第一个协议文本（用户协议&隐私协议）
            LinkText linkTextAgreement = textAgreement.GetComponent<LinkText>();
            // The localized template takes the three agreement addresses as placeholders 0, 1 and
            // 2, in the order user, privacy, children's privacy.
            if (linkTextAgreement != null)
            {
                string userProtocol = "https://studio.example/user_agreement.txt";
                string privacyProtocol = "https://studio.example/privacy_agreement.txt";
                string childrenPrivacyProtocol = "https://studio.example/children_privacy_agreement.txt";

                string text = string.Format(CommonUtils.GetLocalizeText("uilogin_AgreementText", false),
                    userProtocol, privacyProtocol, childrenPrivacyProtocol);
                
                // 设置文本并渲染链接
                linkTextAgreement.SetText(text);

                // 设置其他区域被点击的回调
                linkTextAgreement.SetOtherAreaClicked(() => {
                    // Clicking the text outside a link toggles the checkbox, which in turn fires
                    // OnAgreementChanged and refreshes the buttons.
                    if (toggleAgreement != null)
                        toggleAgreement.isOn = !toggleAgreement.isOn;
                });
            }
            
            // 处理第二个协议文本（家长监督系统）
            LinkText linkTextTarget = textTarget?.GetComponent<LinkText>();
            if (linkTextTarget != null)
            {
                // Only the click handler is set for the second text; its content is not changed
                // here.
                linkTextTarget.SetOtherAreaClicked(() => {
                    if (toggleAgreement != null)
                        toggleAgreement.isOn = !toggleAgreement.isOn;
                });
            }
        }

        /// <summary>
        /// 更新UI显示数据
        /// </summary>
        public override void UpdateUI(LoginData loginData)
        {
            // A null argument leaves the panel and the copied fields untouched.
            if (loginData == null) return;

            // 设置协议复选框状态
            if (toggleAgreement != null)
                toggleAgreement.isOn = loginData.agreement;

            // 优先使用保存的手机号，如果没有则清空
            if (inputFieldPhoneNumber != null && !string.IsNullOrEmpty(loginData.phoneNumber))
                inputFieldPhoneNumber.text = loginData.phoneNumber;
            else if (inputFieldPhoneNumber != null)
                inputFieldPhoneNumber.text = "";
            
            // Fields are re-read from the widgets after the assignments above; the verify-code box
            // is not cleared, so any text already in it counts.
            currentPhoneNumber = inputFieldPhoneNumber?.text ?? "";
            currentVerifyCode = inputFieldVerifyCode?.text ?? "";
            agreementAccepted = loginData.agreement;

            // 更新按钮状态
            UpdateButtonStates();
        }

        /// <summary>
        /// 验证用户输入
        /// </summary>
        public override bool ValidateInput()
        {
            // 验证手机号、验证码长度 是否符合条件
            return currentPhoneNumber.Length == PHONE_NUMBER_LENGTH && 
                   currentVerifyCode.Length == VERIFY_CODE_LENGTH && 
                   agreementAccepted;
        }

        /// <summary>
        /// 执行手机验证登录
        /// </summary>
        public override async UniTask<LoginResult> ExecuteLogin(LoginParams loginParams)
        {
            try
            {
                // This checks the strategy's copied fields rather than loginParams; parameters
                // from BuildLoginParams hold the same values and so pass the same check.
                if (!ValidateInput())
                {
                    return new LoginResult
                    {
                        IsSuccess = false,
                        ErrorMessage = "请检查手机号、验证码和用户协议"
                    };
                }

                // 设置登录参数
                PhoneVerifyTool.Instance.PhoneNumber = loginParams.PhoneNumber;
                PhoneVerifyTool.Instance.HttpVerifyCode = loginParams.VerifyCode;
                // The selected server index is persisted under the "ServerIndex" key before login
                // starts; PhoneAutoLogin stores it the same way.
                PlayerPrefs.SetInt("ServerIndex", LoginManager.Instance.serverIndex);

                // 执行登录
                Actor.Instance.StartLogin(NORSANIX.LoginType.Phxhphone, loginParams.PhoneNumber);
                // The last argument is 0 for a manual code login, while PhoneAutoLogin reports 1.
                BIManager.Instance.TrackEvent("login_check", "method", 0);

                // Success here means StartLogin returned without throwing; the returned data
                // carries the number and agreement state for saving.
                return new LoginResult
                {
                    IsSuccess = true,
                    LoginData = new LoginData
                    {
                        LoginByPhone = true,
                        phoneNumber = loginParams.PhoneNumber,
                        agreement = loginParams.Agreement
                    }
                };
            }
            catch (Exception ex)
            {
                // Any exception from PhoneVerifyTool, PlayerPrefs, Actor or tracking is turned
                // into a failed result instead of propagating to the caller.
                return new LoginResult
                {
                    IsSuccess = false,
                    ErrorMessage = $"登录失败: {ex.Message}"
                };
            }
        }

        /// <summary>
        /// 构建登录参数
        /// </summary>
        public override LoginParams BuildLoginParams()
        {
            return new LoginParams
            {
                PhoneNumber = currentPhoneNumber,
                VerifyCode = currentVerifyCode,
                Agreement = agreementAccepted
            };
        }

        #region 事件处理

        /// <summary>
        /// 手机号变化事件
        /// </summary>
        private void OnPhoneNumberChanged(string value)
        {
            // Each keystroke updates the field and then recomputes both buttons, so the login
            // button appears as soon as all three conditions hold.
            currentPhoneNumber = value;
            UpdateButtonStates();
        }

        /// <summary>
        /// 验证码变化事件
        /// </summary>
        private void OnVerifyCodeChanged(string value)
        {
            currentVerifyCode = value;
            UpdateButtonStates();
        }

        /// <summary>
        /// 协议勾选状态变化事件
        /// </summary>
        private void OnAgreementChanged(bool value)
        {
            agreementAccepted = value;
            UpdateButtonStates();
        }

        /// <summary>
        /// 登录按钮点击事件
        /// </summary>
        private void OnLoginButtonClick()
        {
            // 请求登录
            RequestLogin();
        }

        /// <summary>
        /// 获取验证码按钮点击事件
        /// </summary>
        private void OnSendVerifyCodeClick()
        {
            // Guards against a short number and against repeat clicks during a countdown, matching
            // the interactable rule in UpdateButtonStates.
            if (currentPhoneNumber.Length != PHONE_NUMBER_LENGTH || isTimerRunning)
                return;

            // 启动倒计时
            StartCooldownTimer().Forget();

            // 调用SDK发送验证码
            PhoneVerifyTool.Instance.PhoneNumber = currentPhoneNumber;
            // The countdown runs synchronously up to its first await, so isTimerRunning is set and
            // the buttons are swapped before this request is sent.
            PhoneVerifyTool.Instance.PhoneCodeWebRequest();
        }

        #endregion

        #region 私有方法

        /// <summary>
        /// 更新按钮状态
        /// </summary>
        private void UpdateButtonStates()
        {
            // 验证码按钮：手机号长度达到11位且未在倒计时时可用
            if (buttonGetVerifyCode != null)
            {
                // For example, a 10-character number keeps this off; the 11th character enables it
                // unless a countdown is still running.
                buttonGetVerifyCode.interactable = (currentPhoneNumber.Length == PHONE_NUMBER_LENGTH && !isTimerRunning);
            }

            // 登录按钮：输入验证通过时才显示
            if (buttonLogin != null)
            {
                // The login button is hidden rather than disabled: with an 11-character number, a
                // 6-character code and the box checked it shows, and removing any one hides it
                // again.
                buttonLogin.gameObject.SetActive(ValidateInput());
            }
        }

        /// <summary>
        /// 启动验证码倒计时
        /// </summary>
        private async UniTask StartCooldownTimer()
        {
            // The countdown is measured in seconds of frame time, not wall-clock time.
            float duration = 60f; // 60秒倒计时
            isTimerRunning = true;

            // 切换按钮显示状态
            if (buttonGetVerifyCode != null)
                buttonGetVerifyCode.gameObject.SetActive(false);
            if (buttonGetVerifyCodeCooling != null)
                buttonGetVerifyCodeCooling.gameObject.SetActive(true);

            // 获取倒计时按钮中的文本组件
            TMP_Text cooldownText = buttonGetVerifyCodeCooling?.GetComponentInChildren<TMP_Text>();

            try
            {
                // The loop also exits when StopCooldownTimer clears the flag, for example from
                // Cleanup.
                while (duration > 0 && isTimerRunning)
                {
                    // 更新显示
                    if (buttonGetVerifyCodeCooling == null)
                    {
                        break;
                    }
                    // The display truncates, so 59.7 remaining seconds shows as "59s" and the
                    // final fraction of a second shows "0s".
                    if (cooldownText != null)
                        cooldownText.text = $"{(int)duration}s";

                    // Waiting one frame per pass and subtracting Time.deltaTime makes 60 seconds
                    // of frames reduce duration to zero or below.
                    await UniTask.Yield();
                    duration -= Time.deltaTime;
                }
            }
            catch (Exception e)
            {
                // Errors are only logged; the finally block still restores the buttons.
                DebugUtil.LogError($"计时器异常: {e.Message}");
            }
            finally
            {
                // 确保计时器正确停止
                StopCooldownTimer();
            }
        }

        /// <summary>
        /// 停止倒计时计时器
        /// </summary>
        public void StopCooldownTimer()
        {
            // Clearing the flag before UpdateButtonStates lets the send-code button become
            // interactable again if the number is still 11 characters.
            isTimerRunning = false;

            // 恢复按钮状态
            if (buttonGetVerifyCode?.gameObject != null)
                buttonGetVerifyCode.gameObject.SetActive(true);
            if (buttonGetVerifyCodeCooling?.gameObject != null)
                buttonGetVerifyCodeCooling.gameObject.SetActive(false);
            
            // 更新按钮交互状态
            UpdateButtonStates();
        }

        #endregion
        
        /// <summary>
        /// 手机自动登录
        /// </summary>
        public void PhoneAutoLogin()
        {
            // Restores the cached number, refresh token, its update time and open ID into
            // PhoneVerifyTool before asking it to refresh the token.
            LoginData loginSaveData = LoginManager.Instance.GetLoginData();
            // 设置手机登录缓存参数
            PhoneVerifyTool.Instance.RefreshTokenTime = loginSaveData.AuthCodeUpdateTime;
            PhoneVerifyTool.Instance.RefreshToken = loginSaveData.AuthCode;
            PhoneVerifyTool.Instance.PhoneNumber = loginSaveData.phoneNumber;
            PhoneVerifyTool.Instance.OpenID = loginSaveData.openId;
            PlayerPrefs.SetInt("ServerIndex", LoginManager.Instance.serverIndex);
            BIManager.Instance.TrackEvent("login_check", "method", 1);

            // 使用Token登录身份
            PhoneVerifyTool.Instance.RefreshTokenRequest((i, msg) =>
            {
                // A callback code of 0 means the token refresh succeeded and the server login can
                // start with the cached number.
                if (i == 0)
                {
                    // 触发服务器验证登录
                    Actor.Instance.StartLogin(NORSANIX.LoginType.Phxhphone, loginSaveData.phoneNumber);
                }
                else
                {
                    // 清除Token缓存
                    CommonUtils.ShowMessageTips(msg);
                    // On failure the cached number and token are wiped from the saved data and a
                    // forced storage sync is flagged, so the next start does not retry them.
                    loginSaveData.phoneNumber = string.Empty;
                    loginSaveData.AuthCode = string.Empty;
                    loginSaveData.AuthCodeUpdateTime = 0;
                    StorageMgr.Instance.SyncForce = true;
                    
                    // 切换登录方式
                    RequestSwitch();
                }
            });
        }

        /// <summary>
        /// 获取SDK登录数据（手机号和访问令牌）
        /// </summary>
        public override System.Collections.Generic.List<string> GetLoginData()
        {
            // Returns two entries in fixed order: the phone number first, then the access token
            // held by PhoneVerifyTool.
            return new System.Collections.Generic.List<string>() { PhoneVerifyTool.Instance.PhoneNumber, PhoneVerifyTool.Instance.AccessTokenCode };
        }

        /// <summary>
        /// 清理资源
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            // Stopping the timer here also ends any running countdown loop on its next check,
            // because it clears isTimerRunning.
            StopCooldownTimer();
            
            // 移除事件监听器
            inputFieldPhoneNumber?.onValueChanged.RemoveAllListeners();
            inputFieldVerifyCode?.onValueChanged.RemoveAllListeners();
            toggleAgreement?.onValueChanged.RemoveAllListeners();
            buttonLogin?.onClick.RemoveAllListeners();
            buttonGetVerifyCode?.onClick.RemoveAllListeners();
        }
    }
}
