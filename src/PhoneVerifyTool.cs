/*
 * Keeps phone-login session state as a singleton and runs three HTTP steps: requesting an SMS
 * code, signing in with that code, and renewing the access token from a stored refresh token.
 * PhoneNumber and HttpVerifyCode must be set before the first two calls. A successful sign-in
 * stores the tokens, refresh deadline and OpenID that RefreshTokenRequest later reads. Each
 * request signs its headers through PostHeader with the AppConfig keys and parses the reply into
 * LoginWebRequestResult. GetErrorMsg pulls a JSON error body out of exception text.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Gameplay;
using Gameplay.Net;
using RenterelSDK;
using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json;
using System;
using System.Text.RegularExpressions;

public class PhoneVerifyTool : Singlenton<PhoneVerifyTool>
{
    /// <summary>
    /// 是否自动登录
    /// </summary>
    public bool AutoLogin { get; set; }
    /// <summary>
    /// 用户手机号
    /// </summary>
    public string PhoneNumber { get; set; }
    /// <summary>
    /// 短信验证码
    /// </summary>
    public string HttpVerifyCode { get; set; }
    /// <summary>
    /// 请求数据最有用的验证码
    /// </summary>
    public string AccessTokenCode { get; set; }
    /// <summary>
    /// Set by a successful sign-in and cleared when the server rejects a refresh;
    /// RefreshTokenRequest sends it as refresh_token.
    /// </summary>
    public string RefreshToken { get; set; }
    /// <summary>
    /// 刷新登录的用户ID
    /// </summary>
    public string OpenID { get; set; } = string.Empty;
    /// <summary>
    /// Unix seconds up to which RefreshTokenRequest will attempt a refresh. It defaults to zero,
    /// which makes RefreshTokenRequest do nothing until the value is set.
    /// </summary>
    public long RefreshTokenTime { get; set; }
    
    /// <summary>
    /// 发送验证码
    /// </summary>
    private readonly string phoneCodeRequestUrl = "smsCode";
    /// <summary>
    /// Validates PhoneNumber, posts it to smsCode and passes the server's code and message to
    /// callback. It passes -1 for a failed format check, a failed transport or a caught request
    /// exception. Analytics events record the request and its result code.
    /// </summary>
    public async void PhoneCodeWebRequest(Action<int, string> callback=null)
    {
        // Accepts exactly 11 digits that start with 1 and have a second digit from 3 to 9. A
        // number whose second digit is 2, or one with only 10 digits, is rejected here with no
        // network call.
        string PhoneCodePattern = @"^1[3456789]\d{9}$";
        if (!Regex.IsMatch(PhoneNumber, PhoneCodePattern))
        {
            DebugUtil.LogError("手机号格式错误！");
            Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.ErrorPhone,
                CommonUtils.GetLocalizeText("Identify_ErrorPhone"));
            callback?.Invoke(-1, "手机号格式错误！");
            return;
        }
        DebugUtil.Log("发送验证码请求: "+ Singlenton<AppConfig>.Instance.PostURL + phoneCodeRequestUrl);
        Singlenton<BIManager>.Instance.TrackEvent("veri_code_request");
        Singlenton<BIManager>.Instance.TrackEventOnce("fte_veri_code_request");
        WebRequestData sendData = new WebRequestData(PhoneNumber);
        Dictionary<string,string> paramdata = new Dictionary<string, string>();
        paramdata.Add("phone",sendData.phone);
        paramdata.Add("timestamp",DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
        var headData = PostHeader.PostHeaderInfo(paramdata,
            Singlenton<AppConfig>.Instance.httpKey,
            Singlenton<AppConfig>.Instance.httpAccessKey);
        try
        {
            var res = await HttpHelper.PostAsync(Singlenton<AppConfig>.Instance.PostURL + phoneCodeRequestUrl, sendData, headData);
            DebugUtil.Log("post result:" + res.message);
            // HttpHelper reports a failed request with code -1. In that case the body is not
            // parsed, and its message goes straight to callback.
            if (res.code == -1)
            {
                Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.ErrorPhone,
                    CommonUtils.GetLocalizeText("ui_http_request_error"));
                callback?.Invoke(-1, res.message);
                return;
            }
            // A code of 0 inside the parsed body means the SMS was sent. Any other code selects
            // the localized key LoginError_ followed by that code; for example, 5 gives
            // LoginError_5.
            LoginWebRequestResult result = Newtonsoft.Json.JsonConvert.DeserializeObject<LoginWebRequestResult>(res.message);
            if (result.code==0)
            {
                DebugUtil.Log("短信验证码请求成功");
                Singlenton<BIManager>.Instance.TrackEvent("veri_code_request_result", "result", 0);
                Singlenton<BIManager>.Instance.TrackEventOnce("fte_veri_code_request_success");
            }
            else
            {
                Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.ErrorPhone,
                    CommonUtils.GetLocalizeText("LoginError_" + result.code));
                DebugUtil.LogError("请求失败！" + result.message);
                Singlenton<BIManager>.Instance.TrackEvent("veri_code_request_result", "result", result.code);
            }
            callback?.Invoke(result.code,result.message);

        }
        catch (UnityWebRequestException e)
        {
            // Only UnityWebRequestException is caught here. When its message holds a parsable JSON
            // body, the server's code chooses the error text and the tracked result. Otherwise the
            // default text is shown and result 1 is tracked.
            DebugUtil.LogError(e);
            // 正则表达式匹配一个大括号内的任何内容
            string pattern = @"\{.*\}";

            // 创建一个Match对象并应用正则表达式
            Match match = Regex.Match(e.Message, pattern);

            if (GetErrorMsg(e.Message, out string msg, out int errorCode))
            {
                Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.ErrorPhone,
                    CommonUtils.GetLocalizeText("LoginError_" + errorCode));
                DebugUtil.LogError("请求失败！" + msg);
                Singlenton<BIManager>.Instance.TrackEvent("veri_code_request_result", "result", errorCode);
                callback?.Invoke(-1, msg);
            }
            else
            {
                Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.ErrorPhone,
                    CommonUtils.GetLocalizeText("LoginError_default"));
                Singlenton<BIManager>.Instance.TrackEvent("veri_code_request_result", "result", 1);
                callback?.Invoke(-1, e.Message);
            }
        }
    }
    /// <summary>
    /// 验证码确认登录
    /// </summary>
    public class CheckPhoneLoginRequestData
    {
        public string phone;
        /// <summary>
        /// The code is sent as an integer, so a typed 0425 becomes 425 in both the body and the
        /// sms_code header input.
        /// </summary>
        public int sms_code;

        public CheckPhoneLoginRequestData(string phone, string code)
        {
            this.phone = phone;
            // Throws on a non-numeric or empty code; PhoneCodeLoginRequest catches that exception.
            this.sms_code = int.Parse(code);
        }
    }
    private readonly string phoneCodeLoginUrl = "phone/signupLogin";
    /// <summary>
    /// Exchanges PhoneNumber and HttpVerifyCode for tokens at phone/signupLogin while a blocking
    /// spinner runs. CompleteWaiting is called after the POST returns and again in the catch block,
    /// so every path that passes StartWaitingFor ends the spinner.
    /// </summary>
    public async void PhoneCodeLoginRequest(Action<int, string> callback=null)
    {
        DebugUtil.Log("注册登录请求");
        Singlenton<LoadingSpinnerManager>.Instance.StartWaitingFor(LoadingSpinnerManager.EventName.PhoneCodeRequest, minDuration: 1, blockUserInput: true, failsafeTimeout: 10);
        // The try starts before the request data is built, so a FormatException from int.Parse on
        // a bad code is also caught and reported as a login failure.
        try
        {
            CheckPhoneLoginRequestData sendData = new CheckPhoneLoginRequestData(PhoneNumber, HttpVerifyCode);
            Dictionary<string,string> paramdata = new Dictionary<string, string>();
            paramdata.Add("phone",sendData.phone);
            paramdata.Add("timestamp",DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
            paramdata.Add("sms_code",sendData.sms_code.ToString());
            var headData = PostHeader.PostHeaderInfo(paramdata, 
                Singlenton<AppConfig>.Instance.httpKey,
                Singlenton<AppConfig>.Instance.httpAccessKey);
            var res=await HttpHelper.PostAsync(Singlenton<AppConfig>.Instance.PostURL + phoneCodeLoginUrl, sendData, headData);
            Singlenton<LoadingSpinnerManager>.Instance.CompleteWaiting(LoadingSpinnerManager.EventName.PhoneCodeRequest);
            if (res.code == -1)
            {
                Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.ErrorLogin,
                    CommonUtils.GetLocalizeText("ui_http_request_error"));
                callback?.Invoke(-1, res.message);
                return;
            }
            // 发送请求
            LoginWebRequestResult result = Newtonsoft.Json.JsonConvert.DeserializeObject<LoginWebRequestResult>(res.message);
            if (result.code==0)
            {
                DebugUtil.Log("返回结果校验正确，获取登录凭证");
                AccessTokenCode = result.data.accessToken;
                RefreshToken = result.data.refreshToken;
                // Sets the refresh deadline one day (86400 s) earlier than the server's
                // refreshExpiresIn. With now at 1,000,000 and refreshExpiresIn at 604800,
                // RefreshTokenTime becomes 1,518,400.
                RefreshTokenTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + result.data.refreshExpiresIn - 24*60*60;
                OpenID = result.data.openId;
                // Fired only after all four values are stored, so listeners can read the new
                // token.
                Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.AccessTokenBuild);
            }
            else
            {
                DebugUtil.LogError("登录失败！"+result.message);
                var errorMsg = CommonUtils.GetLocalizeText($"LoginError_{result.code}");
                Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.ErrorLogin,
                    errorMsg);
            }
            // Called with the server's code on both branches; 0 means the tokens above were
            // stored.
            callback?.Invoke(result.code,result.message);
        }
        catch (Exception e)
        {
            DebugUtil.LogError(e);
            Singlenton<LoadingSpinnerManager>.Instance.CompleteWaiting(LoadingSpinnerManager.EventName.PhoneCodeRequest);
            // This catch takes every exception type. The ErrorLogin event always carries a fixed
            // message, whatever code GetErrorMsg finds.
            if( GetErrorMsg(e.Message,out string msg,out int errorCode))
            {
                callback?.Invoke(-1, msg);
            }
            else
            {
                callback?.Invoke(-1, e.Message);
            }
            Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.ErrorLogin,
                "登录失败！请稍后重试");
        }
    }
    /// <summary>
    /// 登录结果结构
    /// </summary>
    private class LoginWebRequestResult
    {
        /// <summary>
        /// Shared shape for the SMS, sign-in and refresh replies and for JSON found in exception
        /// text; data is read only when code is 0.
        /// </summary>
        public int code;
        public string message;
        public ResultData data;
        public class ResultData
        {
            public string accessToken;
            public int expiresIn;
            public int refreshExpiresIn;
            public string refreshToken;
            public string openId;
        }
    }
    
    private readonly string useInfoUrl = "refresh/token";
    /// <summary>
    /// Renews the access token only while RefreshTokenTime lies in the future. Otherwise it returns
    /// at once, with nothing sent and callback not invoked.
    /// </summary>
    public async void RefreshTokenRequest(Action<int, string> callback=null)
    {
        if(RefreshTokenTime > DateTimeOffset.UtcNow.ToUnixTimeSeconds())
        {
            DebugUtil.Log("刷新token请求,刷新时间为："+RefreshTokenTime);
            // grant_type is the literal RefreshToken; both fields and a timestamp feed the signed
            // headers.
            UseInfoRequestData sendData = new UseInfoRequestData { refresh_token = RefreshToken ,grant_type = "RefreshToken"};
            DebugUtil.Log("发送信息登录信息\ngrant_type:  " + sendData.grant_type);
            Dictionary<string,string> paramdata = new Dictionary<string, string>();
            paramdata.Add("grant_type", sendData.grant_type);
            paramdata.Add("refresh_token", sendData.refresh_token);
            paramdata.Add("timestamp",DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
            var headData = PostHeader.PostHeaderInfo(paramdata, 
                Singlenton<AppConfig>.Instance.httpKey,
                Singlenton<AppConfig>.Instance.httpAccessKey);
            Singlenton<LoadingSpinnerManager>.Instance.StartWaitingFor(LoadingSpinnerManager.EventName.PhoneCodeRequest, minDuration: 1, blockUserInput: true, failsafeTimeout: 10);
            // 开始Post请求，并开启一个异步任务
            try
            {
                var res = await HttpHelper.PostAsync(Singlenton<AppConfig>.Instance.PostURL + useInfoUrl, sendData, headData);
                Singlenton<LoadingSpinnerManager>.Instance.CompleteWaiting(LoadingSpinnerManager.EventName.PhoneCodeRequest);
                if(res.code == -1)
                {
                    callback?.Invoke(-1, CommonUtils.GetLocalizeText("ui_http_request_error"));
                    return;
                }
                // 发送请求
                LoginWebRequestResult result = Newtonsoft.Json.JsonConvert.DeserializeObject<LoginWebRequestResult>(res.message);
                if (result.code==0)
                {
                    DebugUtil.Log("返回结果校验正确，获取登录凭证");
                    // Only the access token is replaced: RefreshToken and RefreshTokenTime keep
                    // their sign-in values. AutoLogin is set after the event has been sent.
                    AccessTokenCode = result.data.accessToken;
                    Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.AccessTokenBuild);
                    AutoLogin = true;
                }
                else
                {
                    // A rejected refresh clears both tokens but leaves RefreshTokenTime as it is.
                    DebugUtil.LogError("本地Token失效！"+result.message);
                    RefreshToken = string.Empty;
                    AccessTokenCode = string.Empty;
                }
                callback?.Invoke(result.code,result.message);
            }
            catch (UnityWebRequestException e)
            {
                // Only UnityWebRequestException is handled here. The callback gets the server
                // message from a JSON body in the exception text when one parses, or else the raw
                // exception text.
                DebugUtil.LogError(e);
                Singlenton<LoadingSpinnerManager>.Instance.CompleteWaiting(LoadingSpinnerManager.EventName.PhoneCodeRequest);
                if (GetErrorMsg(e.Message,out string msg,out int errorCode))
                {
                    callback?.Invoke(-1, msg);
                }
                else
                {
                    callback?.Invoke(-1, e.Message);
                }
            }
        }
    }


    /// <summary>
    /// Takes the span from the first { to the last } on one line of webResult, because the dot does
    /// not cross line breaks, and deserializes it as LoginWebRequestResult. For text ending in
    /// {"code":7,"message":"bad"} it returns true with code 7 and message bad. With no braces or
    /// with unparsable JSON it returns false, msg is the whole input and code is 1.
    /// </summary>
    private bool GetErrorMsg(string webResult, out string msg, out int code)
    {
        // 正则表达式匹配一个大括号内的任何内容
        string pattern = @"\{.*\}";
        // 创建并应用正则表达式到传入的结果字符串
        Match match = Regex.Match(webResult, pattern);

        // 检查是否有匹配项
        if (match.Success)
        {
            // 匹配到的字符串包含在match.Value中
            string jsonMsg = match.Value;
            try
            {
                var msgResult =
                    Newtonsoft.Json.JsonConvert.DeserializeObject<LoginWebRequestResult>(jsonMsg);
                msg = msgResult.message;
                code = msgResult.code;
                return true;
            }
            catch (Exception e)
            {
                DebugUtil.LogError("Get Match Error: "+e.Message);
                msg = webResult;
                code = 1;
                return false;
            }
            
        }
        else
        {
            msg = webResult;
            code = 1;
            return false;
        }
    }

    /// <summary>
    /// 发送验证码请求的数据
    /// </summary>
    public class WebRequestData
    {
        /// <summary>
        /// Body of the SMS-code POST; its phone value is also the phone entry of the signed header
        /// input.
        /// </summary>
        public string phone;

        public WebRequestData(string phone)
        {
            this.phone = phone;
        }
    }

    /// <summary>
    /// refresh token 请求发送的数据
    /// </summary>
    public class UseInfoRequestData
    {
        /// <summary>
        /// Field names match the keys RefreshTokenRequest puts into the header parameters.
        /// </summary>
        public string refresh_token;
        public string grant_type;
    }
}
