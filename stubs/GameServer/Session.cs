// Stand-in for the game server: one client's connection and the answers to what it sends.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using FENRATIA;
using Gameplay.Net;
using Google.Protobuf;
using NORSANIX;

namespace GameServer
{
    sealed partial class Session
    {
        readonly Server _server;
        readonly Socket _socket;
        readonly object _sendLock = new object();
        Account _account;

        public Session(Server server, Socket socket) { _server = server; _socket = socket; }

        public void Start() => new Thread(Run) { IsBackground = true, Name = "Session" }.Start();

        void Run()
        {
            var reader = new NetFrame.Reader();
            var buf = new byte[8192];
            try
            {
                int n;
                while ((n = _socket.Receive(buf)) > 0)
                {
                    reader.Append(buf, n);
                    while (reader.TryNext(out int id, out byte[] body))
                        lock (_server.Lock) Handle((MSGID)id, body);
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidProtocolBufferException || e is InvalidOperationException) { }
            Close();
        }

        public override string ToString() => $"{_socket.RemoteEndPoint} {(_account == null ? "(not logged in)" : $"actor {_account.ActorId} {_account.Type}:{_account.Name}")}";

        void Send(MSGID id, Google.Protobuf.IMessage message)
        {
            var frame = NetFrame.Pack((int)id, message.ToByteArray());
            try { lock (_sendLock) _socket.Send(frame); }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException) { }
        }

        public void Disconnect(DisconnectReason reason)
        {
            Send(MSGID.GtCltDisconnect, new Gt_Clt_Disconnect { Reason = (int)reason });
            Close();
        }

        public void Close()
        {
            try { _socket.Shutdown(SocketShutdown.Both); } catch (SocketException) { } catch (ObjectDisposedException) { }
            _socket.Close();
            if (_account != null && _account.Session == this) _account.Session = null;
            _server.Remove(this);
        }

        void Handle(MSGID id, byte[] body)
        {
            switch (id)
            {
                case MSGID.CltGtHandshake:
                    Send(MSGID.GtCltHandshake, new Gt_Clt_Handshake { ServerId = Server.ServerId });
                    return;
                case MSGID.CltGtHeartbeat:
                    Send(MSGID.GtCltHeartbeat, new Gt_Clt_Heartbeat { ClientTime = Clt_Gt_Heartbeat.Parser.ParseFrom(body).Time, ServerTime = _server.NowMS });
                    return;
                case MSGID.CltLLogin:
                    Login(Clt_L_Login.Parser.ParseFrom(body));
                    return;
                case MSGID.CltGLogin:
                case MSGID.CltGRelogin:
                    if (_account == null) Send(MSGID.GCltLoginResult, new G_Clt_LoginResult { Result = (uint)LoginResult.ReloginStatusError });
                    else SendActor();
                    return;
            }
            var result = _account == null ? OpResult.ActorDataNotExist : Request(id, body);
            Send(MSGID.GCltOpResult, new G_Clt_OpResult { MsgId = (uint)id, Result = (uint)result });
        }

        void Login(Clt_L_Login request)
        {
            var type = (LoginType)request.LoginType;
            string name = request.LoginDatas.FirstOrDefault();
            if (type == LoginType.None || !Enum.IsDefined(type) || string.IsNullOrWhiteSpace(name))
            {
                Send(MSGID.LCltLoginResult, new L_Clt_LoginResult { Result = (uint)LoginResult.LoginParamError });
                return;
            }
            if (type != LoginType.Phxh) // the other ways rest on a sign-in service this stand-in can't ask
            {
                Send(MSGID.LCltLoginResult, new L_Clt_LoginResult { Result = (uint)LoginResult.LoginAuthError });
                return;
            }
            _account = _server.Login(type, name, this);
            Send(MSGID.LCltLoginResult, new L_Clt_LoginResult { Result = (uint)LoginResult.Success });
            Send(MSGID.LCltNldToken, new L_Clt_NldToken { NldToken = Guid.NewGuid().ToString("N"), Expires = _server.NowSeconds + 7 * 86400L });
            Send(MSGID.GCltLoginKey, new G_Clt_LoginKey { ServerId = Server.ServerId, KeyStr = _account.LoginKey });
            SendActor();
        }

        /// <summary>The login result, everything the actor holds, then LoginReady.</summary>
        void SendActor()
        {
            var a = _account;
            Send(MSGID.GCltLoginResult, new G_Clt_LoginResult { Result = (uint)LoginResult.Success });
            var actorBase = new G_Clt_ActorBase { IsAll = true };
            actorBase.PropId.Add(a.Props.Keys); actorBase.PropValue.Add(a.Props.Values);
            actorBase.SpropId.Add(a.Strings.Keys); actorBase.SpropValue.Add(a.Strings.Values);
            Send(MSGID.GCltActorBase, actorBase);
            var items = new G_Clt_ActorItem { IsAll = true };
            items.Infos.Add(a.Items.Select(i => new MSG_ItemInfo { Id = i.Key, Count = i.Value }));
            Send(MSGID.GCltActorItem, items);
            var logic = new G_Clt_ActorLogic { IsAll = true };
            logic.Datas.Add(a.Logic.Select(l => new MSG_LogicUint { Id = l.Key, Value = l.Value }));
            Send(MSGID.GCltActorLogic, logic);
            SendMailInfo();
            PushCharacters(true, a.Characters.Values, a.Vehicles.Values);
            OnLogin();
            PushLoginParts();
            Send(MSGID.GCltLoginReady, new G_Clt_LoginReady());
        }

        void SendMailInfo() => Send(MSGID.MlCltMailInfo, new Ml_Clt_MailInfo { Count = (uint)_account.Mails.Values.Count(m => m.Status == (uint)MailStatus.New) });

        void PushProp(ActorProp prop, uint value)
        {
            _account.Props[(uint)prop] = value;
            var push = new G_Clt_ActorBase();
            push.PropId.Add((uint)prop); push.PropValue.Add(value);
            Send(MSGID.GCltActorBase, push);
        }

        void PushString(ActorProp prop, string value)
        {
            _account.Strings[(uint)prop] = value;
            var push = new G_Clt_ActorBase();
            push.SpropId.Add((uint)prop); push.SpropValue.Add(value);
            Send(MSGID.GCltActorBase, push);
        }

        void PushLogic(params uint[] ids)
        {
            var push = new G_Clt_ActorLogic();
            push.Datas.Add(ids.Select(i => new MSG_LogicUint { Id = i, Value = _account.Logic.GetValueOrDefault(i) }));
            Send(MSGID.GCltActorLogic, push);
        }

        /// <summary>The new counts of the items (already changed in the account), and what was given, by its source.</summary>
        internal void PushItems(ItemSource source, uint sourceId, params (uint id, uint count)[] given)
        {
            var push = new G_Clt_ActorItem();
            push.Infos.Add(given.Select(g => new MSG_ItemInfo { Id = g.id, Count = _account.Items.GetValueOrDefault(g.id) }));
            Send(MSGID.GCltActorItem, push);
            var list = new G_Clt_ItemList { ItemSource = (uint)source, SourceId = sourceId };
            list.ItemId.Add(given.Select(g => g.id)); list.ItemCount.Add(given.Select(g => g.count));
            Send(MSGID.GCltItemList, list);
        }

        internal static bool ValidText(string text, int max) => !string.IsNullOrWhiteSpace(text) && text.Length <= max && !text.Any(char.IsControl) && text.IndexOfAny(new[] { '<', '>' }) < 0;

        /// <summary>A logged-in request: its reply pushes, and the result its OpResult carries.</summary>
        OpResult Request(MSGID id, byte[] body)
        {
            var a = _account;
            switch (id)
            {
                case MSGID.CltGNewGuideProgress:
                {
                    var r = Clt_G_NewGuideProgress.Parser.ParseFrom(body);
                    a.Logic[r.Id] = r.Value;
                    PushLogic(r.Id);
                    return OpResult.Ok;
                }
                case MSGID.CltGStringCheck:
                    return ValidText(Clt_G_StringCheck.Parser.ParseFrom(body).Content, 64) ? OpResult.Ok : OpResult.TxtHasInvalidChar;
                case MSGID.CltGSetNickname:
                {
                    string nickname = Clt_G_SetNickname.Parser.ParseFrom(body).Nickname;
                    if (!ValidText(nickname, 16)) return OpResult.TxtHasInvalidChar;
                    if (_server.NicknameTaken(nickname, a)) return OpResult.NicknameExist;
                    PushString(ActorProp.Nickname, nickname);
                    PushProp(ActorProp.SetNickTime, _server.NowSeconds);
                    return OpResult.Ok;
                }
                case MSGID.CltGSetActorBase:
                {
                    var r = Clt_G_SetActorBase.Parser.ParseFrom(body);
                    if (r.Desc.Length > 0 && !ValidText(r.Desc, 64)) return OpResult.TxtHasInvalidChar;
                    PushProp(ActorProp.Birthday, r.Birthday);
                    PushString(ActorProp.Desc, r.Desc);
                    return OpResult.Ok;
                }
                case MSGID.CltGSetAvatar:
                    PushProp(ActorProp.Avatar, Clt_G_SetAvatar.Parser.ParseFrom(body).Id);
                    return OpResult.Ok;
                case MSGID.CltGSetHeadicon:
                    PushProp(ActorProp.HeadIcon, Clt_G_SetHeadicon.Parser.ParseFrom(body).Id);
                    return OpResult.Ok;
                case MSGID.CltGSign:
                {
                    uint today = (uint)new DateTimeOffset(DateTimeOffset.FromUnixTimeSeconds(_server.NowSeconds).LocalDateTime.Date.AddHours(5)).ToUnixTimeSeconds(); // the sign-in day starts at 05:00; the client reads that time
                    if (a.Logic.TryGetValue((uint)LogicID.SignTime, out uint last) && last >= today) return OpResult.SignDone;
                    a.Logic[(uint)LogicID.SignTime] = today;
                    uint count = a.Logic[(uint)LogicID.SignCount] = a.Logic.GetValueOrDefault((uint)LogicID.SignCount) + 1;
                    PushLogic((uint)LogicID.SignTime, (uint)LogicID.SignCount);
                    var row = TableManager.Instance.Tables.SignCfg.DataList.ElementAtOrDefault((int)count / 10000); // the count packs the row as row*10000 + the days signed
                    var reward = row?.Rewards.ElementAtOrDefault((int)count % 10000 - 1);
                    return reward == null ? OpResult.Ok : Trade(ItemSource.Sign, (uint)row.ID, new (uint, uint)[0], ((uint)reward.Id, (uint)reward.Count));
                }
                case MSGID.CltMlMailRequest:
                {
                    bool all = Clt_Ml_MailRequest.Parser.ParseFrom(body).NeedAll;
                    var data = new Ml_Clt_MailData { Clean = all };
                    data.Mails.Add(a.Mails.Values.Where(m => all || m.Status == (uint)MailStatus.New));
                    Send(MSGID.MlCltMailData, data);
                    return OpResult.Ok;
                }
                case MSGID.CltMlOpenMail:
                {
                    if (!a.Mails.TryGetValue(Clt_Ml_OpenMail.Parser.ParseFrom(body).Id, out var mail)) return OpResult.MailNotExist;
                    if (mail.Status == (uint)MailStatus.New) mail.Status = (uint)MailStatus.Opened;
                    Send(MSGID.MlCltMailData, new Ml_Clt_MailData { Mails = { mail } });
                    SendMailInfo();
                    return OpResult.Ok;
                }
                case MSGID.CltMlDeleteMail:
                {
                    if (!a.Mails.Remove(Clt_Ml_DeleteMail.Parser.ParseFrom(body).MailId)) return OpResult.MailNotExist;
                    var data = new Ml_Clt_MailData { Clean = true };
                    data.Mails.Add(a.Mails.Values);
                    Send(MSGID.MlCltMailData, data);
                    SendMailInfo();
                    return OpResult.Ok;
                }
                case MSGID.CltGCreateTeam:
                case MSGID.CltGEnterLevel:
                case MSGID.CltGExitLevel:
                    return LevelRequest(id, body);
                default:
                    return Reply(id, body);
            }
        }
    }
}
