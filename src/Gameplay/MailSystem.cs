using System.Collections.Generic;
using Framework;
using Gameplay.Net;
using NORSANIX;
using PhxhSDK;

namespace Gameplay
{
    /// <summary>What a claim of mail attachments gave: the items (ItemSource.MailItem) and the mails claimed.</summary>
    public sealed class MailEventUse
    {
        public ItemCounts itemList;
        public List<ulong> listId = new List<ulong>();
    }

    /// <summary>The player's mail (kept on Actor.Mail from Ml_Clt_MailData) after the server settled a request.</summary>
    public sealed class MailSystem : Singlenton<MailSystem>
    {
        /// <summary>The mails whose attachments the server gave are claimed.</summary>
        public void HandleIds(List<ulong> ids)
        {
            foreach (var id in ids)
                if (Actor.Instance.Mail.Mails.TryGetValue(id, out var mail)) mail.Status = (uint)MailStatus.Cliamed;
        }
    }
}
