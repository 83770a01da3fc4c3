using System.Collections.Generic;
using Gameplay.Net;
using PhxhSDK;

namespace Gameplay
{
    /// <summary>The punishment for refunded purchases (G_Clt_RefundPunish): its level, the amount owed, the products and when the countdown ends (server seconds).</summary>
    public sealed class RefundPunishData
    {
        public uint level;
        public uint amount;
        public List<string> products = new List<string>();
        public uint countDownEndTime;

        public override string ToString() =>
            $"level={level} amount={amount} products=[{string.Join(",", products)}] countDownEndTime={countDownEndTime}";
    }

    /// <summary>
    /// Holds the refund punishment the server sent: the player is told what is owed and how long is
    /// left; when the countdown runs out while the punishment stands, the session ends.
    /// Level 0 lifts the punishment.
    /// </summary>
    public sealed class RefundPunishManager : Singlenton<RefundPunishManager>, IUpdatable
    {
        public RefundPunishData Current { get; private set; }
        bool _ended;

        public bool IsPunished => Current != null && Current.level > 0;

        public uint RemainingSeconds
        {
            get
            {
                if (!IsPunished) return 0;
                uint now = NetManager.Instance.ServerTime;
                return Current.countDownEndTime > now ? Current.countDownEndTime - now : 0;
            }
        }

        public void ApplyFromNetwork(RefundPunishData data)
        {
            Current = data;
            _ended = false;
            if (!IsPunished) return;
            UITipsManager.ShowConfirmOne(CommonUtils.GetLocalizeText("ui_tip"),
                CommonUtils.GetLocalizeText("refund_punish_tip", data.amount, string.Join(", ", data.products), RemainingSeconds), null);
        }

        public void Update(float dt)
        {
            if (_ended || !IsPunished || RemainingSeconds > 0) return;
            _ended = true;
            ReconnectUIManager.Instance.ShowLogoutNotice(CommonUtils.GetLocalizeText("refund_punish_end"));
        }
    }
}
