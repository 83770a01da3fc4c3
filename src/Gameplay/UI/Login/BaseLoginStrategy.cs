using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay.UI.Login
{
    /// <summary>
    /// A way to log in, shown in the login window. A panel strategy owns the panel named after its
    /// type ("AccountPanel", "PhoneCodePanel") under the panel parent and the switch button
    /// "AccountLogin/Button_AccountLogin" under the switch-button parent; a button strategy owns
    /// "Button_AppleClick" under the button parent. An unavailable strategy hides its button.
    /// </summary>
    public abstract class BaseLoginStrategy : ILoginStrategy
    {
        public abstract LoginType LoginType { get; }
        public abstract LoginUIType UIType { get; }
        public abstract bool IsAvailable { get; }
        public abstract string DisplayName { get; }

        protected GameObject panelRoot;
        protected Button switchButton;

        public event Action<ILoginStrategy> OnSwitchRequested;
        public event Action<ILoginStrategy> OnLoginRequested;

        public virtual void InitializeUI(GameObject panelParent, GameObject switchButtonParent, GameObject buttonParent)
        {
            if (UIType == LoginUIType.Button)
            {
                switchButton = CommonUtils.GetComponent<Button>(buttonParent, $"Button_{LoginType}Click");
                CommonUtils.BindButton(switchButton, RequestLogin);
            }
            else
            {
                panelRoot = CommonUtils.GetGameObject(panelParent, $"{LoginType}Panel");
                switchButton = CommonUtils.GetComponent<Button>(switchButtonParent, $"{LoginType}Login/Button_{LoginType}Login");
                CommonUtils.BindButton(switchButton, RequestSwitch);
                InitializePanelComponents();
            }
            if (switchButton != null) switchButton.gameObject.SetActiveEx(IsAvailable);
        }

        /// <summary>Looks up the panel's own nodes under panelRoot and binds them.</summary>
        protected virtual void InitializePanelComponents() { }

        public virtual void ShowUI() => panelRoot.SetActiveEx(true);
        public virtual void HideUI() => panelRoot.SetActiveEx(false);

        public abstract void UpdateUI(LoginData loginData);
        public abstract bool ValidateInput();
        public abstract UniTask<LoginResult> ExecuteLogin(LoginParams loginParams);
        public abstract LoginParams BuildLoginParams();
        public virtual List<string> GetLoginData() => new List<string>();

        protected void RequestLogin() => OnLoginRequested?.Invoke(this);
        protected void RequestSwitch() => OnSwitchRequested?.Invoke(this);

        public virtual void Cleanup()
        {
            switchButton?.onClick.RemoveAllListeners();
            OnSwitchRequested = null;
            OnLoginRequested = null;
        }
    }
}
