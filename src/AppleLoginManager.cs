/*
 * Keeps the current Apple sign-in state in one shared record and answers whether a usable,
 * unexpired login exists. Data arrives by three routes: a first sign-in (ID token), a restored
 * cache (access token plus expiry string), and a network verification that stamps a fresh expiry
 * and broadcasts the record. Init hooks clearing to the logout event, and Release removes that
 * hook.
 */
using Framework;
using PhxhSDK;
using SDK;
using System;
using UnityEngine;

public class AppleLoginManager : Singlenton<AppleLoginManager>, IInitable
{
    public class AppleLoginInfo
    {
        public string AppleID;       // 苹果用户ID
        public string AccessTokenID;  // 用戶身份 Token
        public string IDToken;       // 授权 Token
        public long Timestamp;       // 有效期
    }

    /// <summary>
    /// Every setter mutates this one instance in place, and OnNetVerifyAccessToken sends this same
    /// object with its event, so listeners that keep it see later changes.
    /// </summary>
    public readonly AppleLoginInfo CurLoginInfo = new AppleLoginInfo();

    /// <summary>
    /// Timestamp is left untouched here, so CheckExpirationTime judges against whatever expiry was
    /// last set.
    /// </summary>
    public void FirstAppleLoginSuccess(string tokenID, string appleID)
    {
        CurLoginInfo.AccessTokenID = string.Empty;  // 目前AccessToken没有用到
        CurLoginInfo.AppleID = appleID;
        CurLoginInfo.IDToken = tokenID;
    }

    /// <summary>
    /// 设置本地token、苹果Id、token有效时间
    /// </summary>
    /// <param name="accessToken"></param>
    /// <param name="appleID"></param>
    /// <param name="timestamp"></param>
    public void SetCacheLoginInfo(string accessToken, string appleID, string timestamp)
    {
        DebugUtil.Log("苹果-设置本地缓存数据, Token: 【{0}】,AppleID: 【{1}】,有效期:【{2}】", accessToken, appleID, timestamp);
        CurLoginInfo.AccessTokenID = accessToken;
        CurLoginInfo.AppleID = appleID;
        CurLoginInfo.IDToken = string.Empty;  // 目前IDToken没有用到
        long time;
        // An unparsable timestamp becomes 0, which CheckExpirationTime treats as expired.
        if (long.TryParse(timestamp, out time))
        {
            CurLoginInfo.Timestamp = time;
        }
        else
        {
            CurLoginInfo.Timestamp = 0;
        }
    }

    public void OnNetVerifyAccessToken(string accessToken, long validity)
    {
        // validity is added as seconds to the current Unix time; for example, now 1000 plus
        // validity 3600 gives expiry 4600.
        var timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + validity;
        CurLoginInfo.AccessTokenID = accessToken;
        CurLoginInfo.Timestamp = timestamp;
        EventManager.Instance.Send(EventManager.EventName.E_OnUpdateAppleLoginData, CurLoginInfo);
    }

    public bool AppleLoginInfoIsExist()
    {
        return !string.IsNullOrEmpty(CurLoginInfo.AccessTokenID) && !string.IsNullOrEmpty(CurLoginInfo.AppleID);
    }

    public bool CheckExpirationTime()
    {
        var curTimestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        // Returns true when expired; a current time equal to the expiry still counts as valid.
        return curTimestamp > CurLoginInfo.Timestamp;
    }

    public void ClearAppleLoginInfo()
    {
        // Timestamp is not reset, so after logout it is AppleLoginInfoIsExist that reports no
        // login.
        CurLoginInfo.AccessTokenID = null;
        CurLoginInfo.AppleID = null;
        CurLoginInfo.IDToken = null;
    }

    public void Init()
    {
        EventManager.Instance.Register(EventManager.EventName.E_LogOut, ClearAppleLoginInfo);
    }

    public void Release()
    {
        EventManager.Instance.Unregister(EventManager.EventName.E_LogOut, ClearAppleLoginInfo);
    }
}
