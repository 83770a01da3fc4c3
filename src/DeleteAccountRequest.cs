/*
 * Sends an account-deletion request for the current actor and returns the game to its start flow
 * through ReconnectFlow when the HTTP helper reports code 0. DeleteAccountHttpRequest reads the
 * actor ID and channel and wraps them in DeleteAccountRequestData as the POST body. It signs
 * headers from the same values plus a timestamp; failures are only logged.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Gameplay.Net;
using RenterelSDK;
using UnityEngine;
using UnityEngine.Networking;

public class DeleteAccountRequest
{
    public static string DeleteAccountPost = "actor/logout";
    
    public static async UniTaskVoid DeleteAccountHttpRequest()
    {
        // A missing or unset actor ID yields zero or less, and the request is dropped before any
        // network call is made.
        int actorID = (int)Singlenton<Gameplay.Net.Actor>.Instance.Base.GetProp(NORSANIX.ActorProp.ActorId);
        if (actorID <= 0)
        {
            DebugUtil.LogError("OnDeleteAccount: AccountID 为空，取消发送");
            return;
        }
        
        var url = Singlenton<AppConfig>.Instance.PostURL + DeleteAccountPost;
        var channel = RenterelSDK.AOT.VersionUpdate.PackDataInst.Inst.localInfo.workSpace;
        DebugUtil.Log("发送账号注销请求地址: " + url);
        
        DeleteAccountRequestData sendData = new DeleteAccountRequestData(actorID, channel);
        // Keys repeat the body's serialized field names; the timestamp goes only into the header
        // input, not into the body.
        Dictionary<string, string> paramdata = new Dictionary<string, string>();
        paramdata.Add("actor_id", sendData.actor_id.ToString());
        paramdata.Add("channel", sendData.channel);
        paramdata.Add("timestamp", DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
        var headData = PostHeader.PostHeaderInfo(paramdata, 
            Singlenton<AppConfig>.Instance.httpKey,
            Singlenton<AppConfig>.Instance.httpAccessKey);

        try
        {
            WebRequestResult res = await HttpHelper.PostAsync(url, sendData, headData);

            if (res.code == 0)
            {
                ReconnectFlow.BackToStart();
            }
            else
            {
                DebugUtil.Log("账号注销 HTTP 请求失败，无反应");
            }

            // This runs after both the success and the failure branch.
            DebugUtil.Log("账号注销 HTTP 请求完成，返回: " + res.message);
        }
        catch (Exception e)
        {
            DebugUtil.LogError($"OnDeleteAccount HTTP 异常: {e}");
        }
    }
    
    /// <summary>
    /// 账号注销请求数据
    /// </summary>
    [Serializable]
    public sealed class DeleteAccountRequestData
    {
        public int actor_id;
        public string channel;

        public DeleteAccountRequestData(int actorID, string channelValue)
        {
            actor_id = actorID;
            channel = channelValue;
        }
    }
}
