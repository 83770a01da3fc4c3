/*
 * Drives the start screen from three entry points. OnShow resets it to a hidden login window and
 * starts loading config. OnUpdate watches the login flag so the UID text is refreshed. Button and
 * event handlers move between the login window and the main scene. Two login strategies are
 * created once in OnInit, share one login window and report back through OnSwitchRequested and
 * OnLoginRequested. OnRelease cleans them up and removes the error subscriptions that OnInit
 * added, so the two must stay paired.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Framework.EventManager;
using Gameplay.Net;
using Gameplay.UI.Login;
using PhxhSDK;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start screen. It loads the config (server list, forced update) when shown. Start opens
/// its login window while nobody is logged in (with a remembered password it logs in by itself),
/// else enters the main scene. The login window holds the login strategies' panels (account;
/// phone while available) and the Apple button; a started login closes it, and LoginReady shows
/// the player's UID.
/// </summary>
public class UI_StartGameInterfaceController : UIWindow
{
    public Image Image_BgDark;
    public Button Button_StartGame;
    public Image Image_LoginBg;
    public Button Button_LoginClose;
    public TMP_Text Text_AccountLogin;
    public Button Button_AccountLogin;
    public TMP_Text Text_VerifyCodeLogin;
    public Button Button_PhoneCodeLogin;
    public TMP_Text Text_EmailLogin;
    public Button Button_EmailLogin;
    public Button Button_Debug;
    public TMP_InputField InputField_Account;
    public Image Image_AccountIcon;
    public TMP_InputField InputField_Password;
    public Image Image_PasswordIcon;
    public Toggle Toggle_RememberPassword;
    public TMP_Text Text_RememberPassword;
    public Toggle Toggle_Agreement_1;
    public TMP_Text Text_Agreement_1;
    public Button Button_UnLogin_1;
    public Button Button_Login_1;
    public TMP_InputField InputField_PhoneNumber;
    public Image Image_PhoneIcon;
    public TMP_InputField InputField_VerifyCode;
    public Image Image_VerifyCodeIcon;
    public Button Button_GetVerifyCode;
    public Button Button_GetVerifyCodeCooling;
    public Toggle Toggle_Agreement_2;
    public TMP_Text Text_Agreement_2;
    public Button Button_UnLogin_2;
    public Button Button_Login_2;
    public TMP_InputField InputField_Email;
    public TMP_InputField InputField_EmailCode;
    public Button Button_ResetPass;
    public Button Button_Register;
    public Button Button_Login;
    public Button Button_AppleClick;
    public Button Button_FacebookClick;
    public Button Button_GoogleClick;
    public TMP_Text Text_MailReset;
    public TMP_InputField InputField_MailAccount;
    public TMP_InputField InputField_EmailVerifyCode;
    public Button Button_VerifyCodeRequest;
    public TMP_InputField InputField_OldPass;
    public TMP_InputField InputField_Pass;
    public TMP_InputField InputField_PassAgain;
    public TMP_Text Text_MailBind;
    public TMP_InputField InputField_RegisterMailAccount;
    public TMP_InputField InputField_RegisterVerifyCode;
    public Button Button_VerifyCodeGet;
    public TMP_InputField InputField_RegistPass;
    public TMP_InputField InputField_RegistPassAgain;
    public Button Button_EmailConfirm;
    public Image Image_UpdateBg;
    public Button Button_Confirm;
    public Button Button_Cancle;
    public Image Image_BottomLine;
    public Button Button_KeFu;
    public Button Button_UserCenter;
    public Button Button_Notice;
    public TMP_Text Text_UID;
    public TMP_Text Text_Version;
    public Button Button_AgeTip;

    /// <summary>
    /// Holds the strategies in creation order, account first and phone second. _ShowLoginWindow
    /// falls back to index 0, and _OnClickStart looks up the account strategy with First(), so the
    /// account strategy must stay in this list.
    /// </summary>
    readonly List<BaseLoginStrategy> _strategies = new List<BaseLoginStrategy>();
    /// <summary>
    /// The login state that Text_UID last showed; OnUpdate compares it with LoginController each
    /// frame, so the text is rebuilt only when that state changes.
    /// </summary>
    bool _shownLoggedIn;

    protected override void OnInit()
    {
        // The binder must run first, because the BindButton calls and the strategy setup below
        // read the fields it assigns.
        UI_StartGameInterfaceBinder.GetComponents(this);
        BindButton(Button_StartGame, _OnClickStart);
        BindButton(Button_LoginClose, () => _ShowLoginWindow(false));
        BindButton(Button_AgeTip, () => UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_AgeTip).Forget());
        BindButton(Button_Notice, () => UI_NoticeWindowController.Open().Forget());
        BindButton(Button_UserCenter, () => UI_BindAccountController.Open().Forget());
        BindButton(Button_AppleClick, _OnClickApple);
        // Every strategy gets the same login background and the same top and bottom nodes, so they
        // share one window; _Switch decides which one is visible.
        foreach (var strategy in new BaseLoginStrategy[] { new AccountLoginStrategy(), new PhoneLoginStrategy() })
        {
            strategy.InitializeUI(Image_LoginBg.gameObject, FindObj("UI_LoginWindow/Image_LoginBg/Top/ImageBg"),
                FindObj("UI_LoginWindow/Image_LoginBg/Bottom/LogAccountNode"));
            // _Switch shows whichever strategy its event passes and hides the rest;
            // _OnLoginRequested runs the login for the strategy it is given.
            strategy.OnSwitchRequested += _Switch;
            strategy.OnLoginRequested += _OnLoginRequested;
            _strategies.Add(strategy);
        }
        // Login errors and phone errors both go to one handler, which accepts either a message
        // string or a code; OnRelease undoes these registrations.
        EventManager<EventName>.Instance.Register<object>(EventName.ErrorLogin, _OnLoginError);
        EventManager<EventName>.Instance.Register<object>(EventName.ErrorPhone, _OnLoginError);
    }

    protected override void OnShow(object data = null)
    {
        Text_Version.text = Application.version;
        // Each show starts with the login window hidden; in this class it is opened again by
        // _OnClickStart or _OnLoginError.
        _ShowLoginWindow(false);
        // Sets the UID text and _shownLoggedIn at once instead of waiting for OnUpdate to notice a
        // change.
        _RefreshUID();
        // Forget lets OnShow return before the request finishes.
        _LoadConfig().Forget();
    }

    /// <summary>Loaded once; a forced update opens UI_Update and leaves the server list unread.</summary>
    async UniTaskVoid _LoadConfig()
    {
        var config = AppConfig.Instance;
        // The conditions are checked left to right. A config that already has UpdateInfo skips the
        // request. A failed request stops before NeedUpdate is read. A server is selected only
        // when no update is needed. Example: on the first show the request succeeds and NeedUpdate
        // is false, so the server at LoginManager's serverIndex is selected; on a later show
        // UpdateInfo is set, so nothing runs.
        if (config.UpdateInfo == null && await config.UnityRequest() && !config.UpdateInfo.NeedUpdate)
            config.Select(LoginManager.Instance.serverIndex);
    }

    protected override void OnUpdate(float dt)
    {
        // Costs one bool comparison per frame; the UID text is rebuilt only on a login or a
        // logout.
        if (_shownLoggedIn != LoginController.Instance.IsLogin) _RefreshUID();
    }

    protected override void OnRelease()
    {
        // Each Unregister call mirrors a Register call in OnInit, with the same event name and
        // handler.
        foreach (var strategy in _strategies) strategy.Cleanup();
        EventManager<EventName>.Instance.Unregister<object>(EventName.ErrorLogin, _OnLoginError);
        EventManager<EventName>.Instance.Unregister<object>(EventName.ErrorPhone, _OnLoginError);
    }

    void _RefreshUID()
    {
        _shownLoggedIn = LoginController.Instance.IsLogin;
        // When logged in, the text is "UID:" followed by the actor's ActorId property, for example
        // UID:12345; when logged out, the text is cleared.
        Text_UID.text = _shownLoggedIn ? "UID:" + Actor.Instance.Base.GetProp(NORSANIX.ActorProp.ActorId) : "";
    }

    void _OnClickStart()
    {
        // Three cases are checked in order. If the player is logged in, the game goes straight to
        // the main scene state. If not, but auto-login is on and a full account and password are
        // saved, the account strategy's AutoLogin runs. Otherwise the login window opens.
        if (LoginController.Instance.IsLogin) GameStateManager.Instance.ChangeState(new GameStateMainScene());
        else if (LoginController.Instance.AutoLogin && _HasRememberedPassword()) _strategies.OfType<AccountLoginStrategy>().First().AutoLogin();
        else _ShowLoginWindow(true);
    }

    static bool _HasRememberedPassword()
    {
        var data = LoginManager.Instance.GetLoginData();
        // All four conditions must hold: the last login was by account, remember-password was
        // ticked, and both account and password are non-empty. For example, a saved account with
        // an empty password returns false, so Start opens the window instead.
        return data.LoginByAccount && data.rememberPassword && !string.IsNullOrEmpty(data.account) && !string.IsNullOrEmpty(data.password);
    }

    /// <summary>Opens the login window on the way the last login went (the account panel if that way is unavailable).</summary>
    void _ShowLoginWindow(bool show)
    {
        FindObj("UI_LoginWindow").SetActiveEx(show);
        // Hiding stops here; only showing refreshes every strategy from the saved data and picks a
        // panel.
        if (!show) return;
        var data = LoginManager.Instance.GetLoginData();
        foreach (var strategy in _strategies) strategy.UpdateUI(data);
        // Picks the first available strategy whose phone-code type matches whether the last login
        // was by phone. Example: the last login was by phone but the phone strategy is
        // unavailable, so nothing matches and the fallback is _strategies[0], the account
        // strategy.
        _Switch(_strategies.Find(s => s.IsAvailable && (s.LoginType == Gameplay.UI.Login.LoginType.PhoneCode) == data.LoginByPhone) ?? _strategies[0]);
    }

    void _Switch(ILoginStrategy chosen)
    {
        // When chosen is in the list, exactly one strategy is shown; a strategy not in the list
        // would leave them all hidden.
        foreach (var strategy in _strategies)
            if (strategy == chosen) strategy.ShowUI();
            else strategy.HideUI();
    }

    async void _OnLoginRequested(ILoginStrategy strategy)
    {
        // The cast to BaseLoginStrategy holds for every strategy this class registers, since each
        // one was created as a BaseLoginStrategy and added to _strategies.
        var result = await strategy.ExecuteLogin(((BaseLoginStrategy)strategy).BuildLoginParams());
        // A failed result shows its error message and leaves the login window open for another
        // try.
        if (!result.IsSuccess)
        {
            CommonUtils.ShowMessageTips(result.ErrorMessage);
            return;
        }
        // The data is saved before the window is hidden; the next _ShowLoginWindow reads it to
        // pick a panel, and _HasRememberedPassword reads it for auto-login.
        LoginManager.Instance.SaveLoginData(result.LoginData);
        // This handler does not change the game state; entering the main scene is left to
        // _OnClickStart, which checks IsLogin.
        _ShowLoginWindow(false);
    }

    /// <summary>A refused login: the server's result (by its LoginError_ text) or the sign-in service's text; the login window opens again.</summary>
    void _OnLoginError(object error)
    {
        // A string error is shown as it is. Anything else, such as a numeric code, becomes a
        // LoginError_ localisation key; for example, code 3 looks up LoginError_3.
        CommonUtils.ShowMessageTips(error as string ?? CommonUtils.GetLocalizeText("LoginError_" + error));
        // The window reopens only while still logged out, so an error that arrives while logged in
        // just shows the tip.
        if (!LoginController.Instance.IsLogin) _ShowLoginWindow(true);
    }

    /// <summary>
    /// On success, records the Apple token and id and then starts the login with that id; on
    /// failure, the second callback passes its text straight to ShowMessageTips.
    /// </summary>
    void _OnClickApple() => SDK.AppleSignIn.Login((identityToken, appleId) =>
    {
        AppleLoginManager.Instance.FirstAppleLoginSuccess(identityToken, appleId);
        Actor.Instance.StartLogin(NORSANIX.LoginType.Apple, appleId);
    }, CommonUtils.ShowMessageTips);
}
