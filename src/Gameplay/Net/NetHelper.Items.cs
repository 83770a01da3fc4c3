/*
 * Builds and sends the item requests: opening a gift with chosen contents, and fetching a shop's
 * content by its id.
 */
using NORSANIX;
using MSGID = FENRATIA.MSGID;

namespace Gameplay.Net
{
    public static partial class NetHelper
    {
        /// <summary>Opens a gift, choosing counts[i] of ids[i]; the rewards come back as an item list.</summary>
        public static void UseItems(uint id, uint[] ids, uint[] counts)
        {
            var m = Get<MSG_Clt_G_UseItems>(MSGID.CltGUseItems);
            m.mPB.Id = id;
            // The id and count lists are cleared before filling, so a reused wrapper keeps no
            // entries from an earlier call; ids[i] pairs with counts[i].
            m.mPB.Ids.Clear();
            m.mPB.Ids.AddRange(ids);
            m.mPB.Counts.Clear();
            m.mPB.Counts.AddRange(counts);
            m.mPB.IsPushItemlist = true;
            Send(m);
        }

        public static void GetShopContent(uint shopId)
        {
            var m = Get<MSG_Clt_G_GetShopContent>(MSGID.CltGGetShopContent);
            m.mPB.ShopId = shopId;
            Send(m);
        }
    }
}
