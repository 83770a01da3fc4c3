// The server messages that carry state the client keeps: connection, login, the actor pushes,
// rewards, day change and mail. Written for the ids that had no wrapper.
using Framework.EventManager;
using NORSANIX;
using PhxhSDK;
using MSGID = FENRATIA.MSGID;

namespace Gameplay.Net
{
    /// <summary>
    /// NetClient.Update looks up each wrapper here by id, imports the body into mPB and then calls
    /// its Execute.
    /// </summary>
    public sealed class MSG_Gt_Clt_Handshake : PbMessage<Gt_Clt_Handshake>
    {
        public override MSGID ID => MSGID.GtCltHandshake;
        /// <summary>
        /// No field of the handshake reply is read; only its arrival is passed to the actor.
        /// </summary>
        public override void Execute(NetClient client) => Actor.Instance.OnHandshake();
    }

    public sealed class MSG_Gt_Clt_Heartbeat : PbMessage<Gt_Clt_Heartbeat>
    { public override MSGID ID => MSGID.GtCltHeartbeat; public override void Execute(NetClient client) => NetManager.Instance.SetTime(mPB.ClientTime, mPB.ServerTime); }

    public sealed class MSG_Gt_Clt_Disconnect : PbMessage<Gt_Clt_Disconnect>
    { public override MSGID ID => MSGID.GtCltDisconnect; public override void Execute(NetClient client) => client.Disconnect((DisconnectReason)mPB.Reason); }

    public sealed class MSG_L_Clt_LoginResult : PbMessage<L_Clt_LoginResult>
    {
        public override MSGID ID => MSGID.LCltLoginResult;
        /// <summary>
        /// The login server's result shares LoginFailed with MSG_G_Clt_LoginResult, so both report
        /// a failure the same way.
        /// </summary>
        public override void Execute(NetClient client) => LoginFailed((LoginResult)mPB.Result);

        /// <summary>A failing login result is kept on the actor and raised; success goes on to the pushes.</summary>
        internal static void LoginFailed(LoginResult result)
        {
            // On success nothing is written and no event is raised; only a failure is stored and
            // announced.
            if (result == LoginResult.Success) return;
            DebugUtil.LogWarning("Login failed: {0}", result);
            // The result is stored before the event, so ErrorLogin listeners can read it from
            // Actor.Instance.Login as well as from the argument.
            Actor.Instance.Login.Result = result;
            EventManager<EventName>.Instance.Send(EventName.ErrorLogin, result);
        }
    }

    public sealed class MSG_G_Clt_LoginResult : PbMessage<G_Clt_LoginResult>
    { public override MSGID ID => MSGID.GCltLoginResult; public override void Execute(NetClient client) => MSG_L_Clt_LoginResult.LoginFailed((LoginResult)mPB.Result); }

    public sealed class MSG_L_Clt_NldToken : PbMessage<L_Clt_NldToken>
    {
        public override MSGID ID => MSGID.LCltNldToken;
        public override void Execute(NetClient client)
        {
            Actor.Instance.Login.Token = mPB.NldToken;
            // Token and expiry are written together, so they always describe the same login.
            Actor.Instance.Login.TokenExpires = mPB.Expires;
        }
    }

    public sealed class MSG_G_Clt_LoginKey : PbMessage<G_Clt_LoginKey>
    {
        public override MSGID ID => MSGID.GCltLoginKey;
        public override void Execute(NetClient client)
        {
            // ServerId and LoginKey are kept on the actor's login part exactly as sent.
            Actor.Instance.Login.ServerId = mPB.ServerId;
            Actor.Instance.Login.LoginKey = mPB.KeyStr;
        }
    }

    public sealed class MSG_G_Clt_LoginReady : PbMessage<G_Clt_LoginReady>
    { public override MSGID ID => MSGID.GCltLoginReady; public override void Execute(NetClient client) => LoginController.Instance.OnLoginOK(); }

    public sealed class MSG_G_Clt_ActorBase : PbMessage<G_Clt_ActorBase>
    { public override MSGID ID => MSGID.GCltActorBase; public override void Execute(NetClient client) => Actor.Instance.Base.Apply(mPB); }

    public sealed class MSG_G_Clt_ActorItem : PbMessage<G_Clt_ActorItem>
    { public override MSGID ID => MSGID.GCltActorItem; public override void Execute(NetClient client) => Actor.Instance.Item.OnItemPush(mPB); }

    public sealed class MSG_G_Clt_ActorLogic : PbMessage<G_Clt_ActorLogic>
    {
        public override MSGID ID => MSGID.GCltActorLogic;
        public override void Execute(NetClient client)
        {
            // The counters are applied before OnPartLogicRefresh is sent, so listeners read the
            // new values.
            Actor.Instance.Logic.Apply(mPB);
            EventManager.Instance.Send(EventManager.EventName.OnPartLogicRefresh);
        }
    }

    /// <summary>The items an operation gave; Index 0 starts a new batch.</summary>
    public sealed class MSG_G_Clt_ItemList : PbMessage<G_Clt_ItemList>
    {
        public override MSGID ID => MSGID.GCltItemList;
        public override void Execute(NetClient client)
        {
            // Index 0 marks the first message of a batch, so RewardItems is cleared only then and
            // later indexes append. Example: three items arriving as 0, 1 and 2 leave three
            // entries, and the next batch's 0 empties them first.
            if (mPB.Index == 0) Actor.Instance.RewardItems.Clear();
            Actor.Instance.RewardItems.Add((int)mPB.ItemSource, mPB.ItemId, mPB.ItemCount);
            // RewardQueueManager receives every message too, after RewardItems already holds it.
            RewardQueueManager.Instance.OnItemList(mPB);
        }
    }

    /// <summary>Every shop the list carries is refreshed as a single ShopDatas would.</summary>
    public sealed class MSG_G_Clt_GetShopList : PbMessage<G_Clt_GetShopList>
    {
        public override MSGID ID => MSGID.GCltGetShopList;
        public override void Execute(NetClient client)
        {
            // Each ShopId is refreshed in list order, and ShopDataCame is sent once after all of
            // them, even when the list is empty.
            foreach (var data in mPB.ShopData) Actor.Instance.Shop.GetShop(data.ShopId).RefreshShop(data);
            EventManager.Instance.Send(EventManager.EventName.ShopDataCame);
        }
    }

    public sealed class MSG_G_Clt_DayChange : PbMessage<G_Clt_DayChange>
    { public override MSGID ID => MSGID.GCltDayChange; public override void Execute(NetClient client) => EventManager<EventName>.Instance.Send(EventName.DayChange); }

    public sealed class MSG_Ml_Clt_MailInfo : PbMessage<Ml_Clt_MailInfo>
    { public override MSGID ID => MSGID.MlCltMailInfo; public override void Execute(NetClient client) => Actor.Instance.Mail.Count = mPB.Count; }

    public sealed class MSG_Ml_Clt_MailData : PbMessage<Ml_Clt_MailData>
    { public override MSGID ID => MSGID.MlCltMailData; public override void Execute(NetClient client) => Actor.Instance.Mail.Apply(mPB); }

    /// <summary>A global mail was sent: fetch the mail that is new.</summary>
    public sealed class MSG_Ml_Clt_NewGlobalMail : PbMessage<Ml_Clt_NewGlobalMail>
    {
        public override MSGID ID => MSGID.MlCltNewGlobalMail;
        public override void Execute(NetClient client)
        {
            // NeedAll is set to false to ask for the mail not yet fetched rather than the whole
            // list; the request's other fields are left as they are.
            var request = (MSG_Clt_Ml_MailRequest)NetManager.Instance.GetMessage(MSGID.CltMlMailRequest);
            request.mPB.NeedAll = false;
            NetManager.Instance.SendMessage(request);
        }
    }
}
