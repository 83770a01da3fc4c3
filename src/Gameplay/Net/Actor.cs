/*
 * Holds the player's server-pushed state, split into sub-objects. Each has an Apply that clears
 * itself on a full push and overwrites only the carried keys on a partial one. Missing keys read
 * back as 0 or empty. Login takes two steps: StartLogin stores the account and opens the
 * connection, and OnHandshake sends the request once the server answers.
 */
using System.Collections.Generic;
using Framework;
using NORSANIX;
using PhxhSDK;

namespace Gameplay.Net
{
    /// <summary>
    /// The player's model as the game server pushes it after login: base properties and strings,
    /// logic counters, item counts, the login state, shops, PvP standing, the last rewards, mail.
    /// </summary>
    public sealed partial class Actor : Singlenton<Actor>
    {
        /// <summary>
        /// Each part is created once and never replaced, so references to it stay valid across
        /// pushes.
        /// </summary>
        public ActorBase Base { get; } = new ActorBase();
        public ActorLogic Logic { get; } = new ActorLogic();
        public ActorItem Item { get; } = new ActorItem();
        public ActorLogin Login { get; } = new ActorLogin();
        public ActorShop Shop { get; } = new ActorShop();
        public ActorPvp Pvp { get; } = new ActorPvp();
        public ActorMail Mail { get; } = new ActorMail();
        /// <summary>The items the last operation gave, by ItemSource (G_Clt_ItemList).</summary>
        public ItemList RewardItems { get; } = new ItemList();

        /// <summary>
        /// Connects to the selected address (else the first of the selected server, else of the
        /// first server); the login request goes out when the server answers the handshake.
        /// </summary>
        public void StartLogin(LoginType type, string account)
        {
            Login.LoginType = type;
            Login.AccountID = account;
            // Resets the result at every start, so an earlier failure does not carry over.
            Login.Result = LoginResult.Success;
            var config = AppConfig.Instance;
            // With no address chosen, it takes the current server's first address, first selecting
            // server 0 when the current server has no address list.
            if (config.CurSelectAddrInfo.ip == null)
            {
                if (config.Current.addrs == null) config.Select(0);
                config.CurSelectAddrInfo = config.Current.addrs[0];
            }
            // The port is cast to int for the client.
            NetManager.Instance.CreateNetClient(config.CurSelectAddrInfo.ip, (int)config.CurSelectAddrInfo.port);
        }

        /// <summary>The handshake is done: send the login request for the account StartLogin named.</summary>
        public void OnHandshake()
        {
            // With no account stored, no request is sent.
            if (string.IsNullOrEmpty(Login.AccountID)) return;
            var login = (MSG_Clt_L_Login)NetManager.Instance.GetMessage(FENRATIA.MSGID.CltLLogin);
            login.mPB.LoginType = (uint)Login.LoginType;
            // Cleared first, so the request carries only this account.
            login.mPB.LoginDatas.Clear();
            login.mPB.LoginDatas.Add(Login.AccountID);
            // A null key is sent as an empty string.
            login.mPB.LoginKey = Login.LoginKey ?? "";
            login.mPB.Platform = (uint)LoginPlatform.Landroid;
            NetManager.Instance.SendMessage(login);
        }
    }

    public sealed partial class ActorBase
    {
        readonly Dictionary<uint, uint> _props = new Dictionary<uint, uint>();
        readonly Dictionary<uint, string> _strings = new Dictionary<uint, string>();

        /// <summary>
        /// An unknown id reads as 0. GetString gives string.Empty in the same case.
        /// </summary>
        public uint GetProp(ActorProp id) => _props.TryGetValue((uint)id, out var v) ? v : 0;
        public void SetProp(int id, uint value) => _props[(uint)id] = value;
        public string GetString(ActorProp id) => _strings.TryGetValue((uint)id, out var v) ? v : string.Empty;
        public string Nickname => GetString(ActorProp.Nickname);
        public string Description => GetString(ActorProp.Desc);

        public void Apply(G_Clt_ActorBase pb)
        {
            if (pb.IsAll) { _props.Clear(); _strings.Clear(); }
            // Ids and values pair by index up to the shorter list. With 3 ids and 2 values, only 2
            // props are written.
            for (int i = 0; i < pb.PropId.Count && i < pb.PropValue.Count; i++) _props[pb.PropId[i]] = pb.PropValue[i];
            for (int i = 0; i < pb.SpropId.Count && i < pb.SpropValue.Count; i++) _strings[pb.SpropId[i]] = pb.SpropValue[i];
        }
    }

    public sealed partial class ActorLogic
    {
        readonly Dictionary<uint, uint> _counts = new Dictionary<uint, uint>();
        public uint GetCount(uint id) => _counts.TryGetValue(id, out var v) ? v : 0;

        public void Apply(G_Clt_ActorLogic pb)
        {
            if (pb.IsAll) _counts.Clear();
            // A later entry for the same id overwrites an earlier one.
            foreach (var d in pb.Datas) _counts[d.Id] = d.Value;
        }
    }

    public sealed partial class ActorItem
    {
        readonly Dictionary<uint, uint> _counts = new Dictionary<uint, uint>();
        /// <summary>
        /// The long id is cast to uint before the lookup.
        /// </summary>
        public uint GetItemCount(long id) => _counts.TryGetValue((uint)id, out var v) ? v : 0;

        public void Apply(G_Clt_ActorItem pb)
        {
            if (pb.IsAll) _counts.Clear();
            foreach (var info in pb.Infos)
                if (info.Count == 0) _counts.Remove(info.Id);
                else _counts[info.Id] = info.Count;
        }
    }

    public sealed partial class ActorLogin
    {
        public LoginType LoginType;
        public string AccountID;
        /// <summary>The first failing result of this login (Success while none failed).</summary>
        public LoginResult Result;
        public string Token;
        public long TokenExpires;
        public uint ServerId;
        public string LoginKey;
    }

    public sealed partial class ActorShop
    {
        readonly Dictionary<uint, Shop> _shops = new Dictionary<uint, Shop>();
        /// <summary>
        /// The first ask for an id creates and stores an empty shop with that id, zero times and no
        /// items.
        /// </summary>
        public Shop GetShop(uint id) => _shops.TryGetValue(id, out var s) ? s : _shops[id] = new Shop { Id = id };

        public sealed class Shop
        {
            public uint Id;
            public List<MSG_ShopItem> Items = new List<MSG_ShopItem>();
            public uint StartTime, EndTime, HandRefreshCount;

            public void RefreshShop(G_Clt_ShopDatas pb)
            {
                // Each refresh replaces the whole item list and all three counters.
                Items.Clear();
                Items.AddRange(pb.Items);
                StartTime = pb.StartTime;
                EndTime = pb.EndTime;
                HandRefreshCount = pb.HandRefreshCount;
            }
        }
    }

    public sealed partial class ActorPvp
    {
        public uint Score, Order;
        public List<MSG_PvpActor> Rivals = new List<MSG_PvpActor>();

        public void OnPvpInformation(G_Clt_PvpInformation pb)
        {
            Score = pb.Score;
            Order = pb.Order;
            // The rivals list is replaced, not merged.
            Rivals.Clear();
            Rivals.AddRange(pb.Rivals);
        }
    }

    public sealed partial class ActorMail
    {
        /// <summary>The count the server reports (Ml_Clt_MailInfo).</summary>
        public uint Count;
        public readonly Dictionary<ulong, MSG_Mail> Mails = new Dictionary<ulong, MSG_Mail>();

        public void Apply(Ml_Clt_MailData pb)
        {
            // Clean empties the dictionary first; otherwise mails are added or replaced by id.
            if (pb.Clean) Mails.Clear();
            foreach (var mail in pb.Mails) Mails[mail.Id] = mail;
        }
    }
}
