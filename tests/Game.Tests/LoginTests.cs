// The start screen's login window against the game-server stand-in (in-process, on a free port):
// the account strategy's login, its refusals, the phone strategy's code request, which the
// HTTP stand-in refuses, the auto-login and the session's end.
using System;
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading;
using Framework.EventManager;
using Gameplay.Net;
using Gameplay.UI.Login;
using Google.Protobuf;
using PhxhSDK;
using TMPro;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Shares the engine collection, since every test drives the same UI and network singletons.
    /// </summary>
    [Collection("Engine")]
    public class LoginTests : IDisposable
    {
        /// <summary>
        /// The path prefix for the login window's panels inside the start screen.
        /// </summary>
        const string Panels = "UI_LoginWindow/Image_LoginBg/";
        /// <summary>
        /// Port 0 lets the server take a free port, read back through Port.
        /// </summary>
        readonly GameServer.Server _server = new GameServer.Server(0);
        readonly UI_StartGameInterfaceController _start;

        /// <summary>
        /// Points the client at a fresh server, clears any session, stored account and saved login
        /// data, then opens the start screen and taps Start, which shows the login window.
        /// </summary>
        public LoginTests()
        {
            _server.Start();
            NetManager.Instance.Init();
            AppConfig.Instance.Init();
            AppConfig.Instance.CurSelectAddrInfo = new AddrInfo { ip = "127.0.0.1", port = (uint)_server.Port };
            LoginController.Instance.OnLogout();
            Actor.Instance.Login.AccountID = null;
            LoginManager.Instance.SaveLoginData(new LoginData()); // nothing remembered
            // Blocks on the async window creation, so the controller is ready before any test
            // step.
            _start = (UI_StartGameInterfaceController)UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_StartGameInterface).GetAwaiter().GetResult();
            _start.Button_StartGame.onClick.Invoke();
        }

        public void Dispose()
        {
            _start.CloseWindow();
            NetManager.Instance.CloseClient();
            _server.Stop();
        }


        /// <summary>
        /// Sets an input field's text by its path under the login panels; the login button's
        /// visibility follows the typed text, as the agreement test shows.
        /// </summary>
        void Type(string path, string text) => _start.GetComponent<TMP_InputField>(Panels + path).text = text;

        [Fact]
        public void AccountLoginReachesLoginReadyAndShowsThePlayersId()
        {
            Type("AccountPanel/Mid/Account/InputField_Account", "alice");
            Type("AccountPanel/Mid/Password/InputField_Password", "secret");
            _start.Toggle_Agreement_1.isOn = true;
            // The login button shows once the account is filled in and the agreement is ticked.
            Assert.True(_start.Button_Login_1.gameObject.activeSelf);
            _start.Button_Login_1.onClick.Invoke();

            // The login window closes as soon as the tap is made, before the server answers.
            Assert.False(_start.FindObj("UI_LoginWindow").activeSelf);
            NetTests.Pump(() => LoginController.Instance.IsLogin);
            // One UI update after login, so that the start screen shows the player's id.
            UIManager.Instance.Update(0);
            var account = _server.GetAccount(NORSANIX.LoginType.Phxh, "alice");
            // The id text is "UID:" plus the actor id that the server gave the account.
            Assert.Equal("UID:" + account.ActorId, _start.Text_UID.text);
            var saved = LoginManager.Instance.GetLoginData();
            // The password is saved empty, since remembering it was not turned on; the account and
            // agreement are kept.
            Assert.Equal(("alice", "", true), (saved.account, saved.password, saved.agreement));
        }

        [Fact]
        public void AfterLoginStartOpensTheMainScreenWhoseFightButtonOpensTheFlowsTeamPick()
        {
            Type("AccountPanel/Mid/Account/InputField_Account", "fern");
            Type("AccountPanel/Mid/Password/InputField_Password", "secret");
            _start.Toggle_Agreement_1.isOn = true;
            _start.Button_Login_1.onClick.Invoke();
            Assert.True(NetTests.Pump(() => LoginController.Instance.IsLogin));
            // A second Start tap, now logged in, opens the main panel after a few 0.02 s frames.
            _start.Button_StartGame.onClick.Invoke();
            for (int i = 0; i < 5; i++) UnityEngine.EngineLoop.Frame(0.02f);

            var main = UIManager.Instance.GetLoadedWindowByPath(UINameConst.UI_MainPanel);
            Assert.True(main.IsShow());
            TestKit.Tap(main, "Button_Fight");
            for (int i = 0; i < 5; i++) UnityEngine.EngineLoop.Frame(0.02f);
            Assert.True(UIManager.Instance.GetLoadedWindowByPath(UINameConst.UI_BeforeFight)?.IsShow());
            // Closes every open window from a copy of the list, so closing does not change the
            // list being iterated.
            foreach (var w in System.Linq.Enumerable.ToList(UIManager.Instance.OpenWindows)) w.CloseWindow();
        }

        [Fact]
        public void ASecondDeviceOnTheAccountEndsTheSessionOnTheMainScreenWithANoticeBackToTheStartAlone()
        {
            // Set up so that a server-side disconnect shows its notice.
            ReconnectUIManager.Instance.Init();
            Actor.Instance.StartLogin(NORSANIX.LoginType.Phxh, "erin");
            NetTests.Pump(() => LoginController.Instance.IsLogin);
            _start.Button_StartGame.onClick.Invoke();
            for (int i = 0; i < 5; i++) UnityEngine.EngineLoop.Frame(0.02f);
            Assert.True(UIManager.Instance.GetLoadedWindowByPath(UINameConst.UI_MainPanel).IsShow());
            // A second raw connection logs the same account in with a hand-built frame; the first
            // session then gets the notice.
            using (var device = new TcpClient("127.0.0.1", _server.Port))
            {
                var login = new NORSANIX.Clt_L_Login { LoginType = (uint)NORSANIX.LoginType.Phxh, LoginDatas = { "erin" } };
                device.GetStream().Write(NetFrame.Pack((int)FENRATIA.MSGID.CltLLogin, login.ToByteArray()));
                Assert.True(NetTests.Pump(() => UIManager.Instance.CheckWindowCreated(UINameConst.UINoticeOne)));
            }
            // Released before the notice is examined.
            ReconnectUIManager.Instance.Release();
            var notice = (UINoticeOneController)UIManager.Instance.GetLoadedWindowByPath(UINameConst.UINoticeOne);
            // The notice shows the reason's enum name as its text.
            Assert.Equal(NORSANIX.DisconnectReason.DrclientLogin.ToString(), notice.Text_Desc.text);

            // Confirming the notice logs out, drops the client, clears the id and leaves only the
            // start screen open.
            notice.Button_Confirm.onClick.Invoke();
            Assert.False(LoginController.Instance.IsLogin);
            Assert.Null(NetManager.Instance.mClient);
            UIManager.Instance.Update(0);
            var start = (UI_StartGameInterfaceController)UIManager.Instance.GetLoadedWindowByPath(UINameConst.UI_StartGameInterface);
            Assert.Equal("", start.Text_UID.text);
            Assert.Equal(new[] { UINameConst.UI_StartGameInterface }, System.Linq.Enumerable.Select(UIManager.Instance.OpenWindows, w => w.WindowName));
        }

        [Fact]
        public void StartLogsInByItselfWithARememberedPassword()
        {
            // Saved data with a remembered password and the agreement makes the Start tap log in
            // by itself.
            LoginManager.Instance.SaveLoginData(new LoginData { LoginByAccount = true, account = "frank", password = "secret", rememberPassword = true, agreement = true });
            _start.FindObj("UI_LoginWindow").SetActive(false);
            _start.Button_StartGame.onClick.Invoke();
            // The login window stays hidden during the automatic login.
            Assert.False(_start.FindObj("UI_LoginWindow").activeSelf);
            Assert.True(NetTests.Pump(() => LoginController.Instance.IsLogin));
            Assert.Equal("frank", Actor.Instance.Login.AccountID);
        }

        [Fact]
        public void WithoutTheAgreementOrWithAnEmptyAccountNoLoginStarts()
        {
            Type("AccountPanel/Mid/Account/InputField_Account", "bob");
            Type("AccountPanel/Mid/Password/InputField_Password", "secret");
            // Without the agreement the button stays hidden even with an account and a password.
            Assert.False(_start.Button_Login_1.gameObject.activeSelf);
            _start.Toggle_Agreement_1.isOn = true;
            Type("AccountPanel/Mid/Account/InputField_Account", "");
            // Clearing the account hides the button again, even with the agreement ticked.
            Assert.False(_start.Button_Login_1.gameObject.activeSelf);

            _start.Button_Login_1.onClick.Invoke(); // a tap that gets through anyway is refused
            Assert.Null(Actor.Instance.Login.AccountID);
            // No client is created, so no connection was attempted.
            Assert.Null(NetManager.Instance.mClient);
            Assert.True(_start.FindObj("UI_LoginWindow").activeSelf);
        }

        [Fact]
        public void AnAccountTheServerRefusesOpensTheLoginWindowAgain()
        {
            // An account of spaces only passes the client's empty check, and the server refuses it
            // with LoginParamError.
            Type("AccountPanel/Mid/Account/InputField_Account", "   ");
            Type("AccountPanel/Mid/Password/InputField_Password", "secret");
            _start.Toggle_Agreement_1.isOn = true;
            _start.Button_Login_1.onClick.Invoke();
            Assert.False(_start.FindObj("UI_LoginWindow").activeSelf);

            // Waits until the login result is anything but Success.
            NetTests.Pump(() => Actor.Instance.Login.Result != NORSANIX.LoginResult.Success);
            Assert.Equal(NORSANIX.LoginResult.LoginParamError, Actor.Instance.Login.Result);
            Assert.False(LoginController.Instance.IsLogin);
            // After the refusal the login window is shown again.
            Assert.True(_start.FindObj("UI_LoginWindow").activeSelf);
        }

        [Fact]
        public void ThePhoneCodeRequestIsRefusedWithTheErrorPhoneEvent()
        {
            string error = null;
            Action<string> onError = text => error = text;
            // The event is raised before the tap returns, which is why the handler can be
            // unregistered right after Invoke.
            EventManager<EventName>.Instance.Register(EventName.ErrorPhone, onError);
            Type("PhoneCodePanel/Mid/Phone/InputField_PhoneNumber", "13800138000");
            Assert.True(_start.Button_GetVerifyCode.interactable);
            _start.Button_GetVerifyCode.onClick.Invoke();
            EventManager<EventName>.Instance.Unregister(EventName.ErrorPhone, onError);

            // The error text is "LoginError_" plus the HTTP helper's refusal value.
            Assert.Equal("LoginError_" + HttpHelper.Refused, error);
            // The cooldown button shows even though the request was refused.
            Assert.True(_start.Button_GetVerifyCodeCooling.gameObject.activeSelf);
        }
    }
}
