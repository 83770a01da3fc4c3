using System;

namespace Gameplay.UI.Login
{
    /// <summary>What the last login left on the device: the way it went, the account or phone, the saved token.</summary>
    [Serializable]
    public class LoginData
    {
        public bool LoginByAccount;
        public bool LoginByPhone;
        public string account = "";
        public string password = "";
        public bool rememberPassword;
        public bool agreement;
        public string phoneNumber = "";
        /// <summary>The phone sign-in's refresh token and the time (Unix seconds) until which it may be refreshed.</summary>
        public string AuthCode = "";
        public long AuthCodeUpdateTime;
        public string openId = "";
    }

    /// <summary>What a strategy's panel holds when its login is asked for.</summary>
    public class LoginParams
    {
        public string Account;
        public string Password;
        public bool RememberPassword;
        public bool Agreement;
        public string PhoneNumber;
        public string VerifyCode;
    }

    /// <summary>A strategy's answer: whether the login was started, why not, and what to keep.</summary>
    public class LoginResult
    {
        public bool IsSuccess;
        public string ErrorMessage;
        public LoginData LoginData;
    }
}
