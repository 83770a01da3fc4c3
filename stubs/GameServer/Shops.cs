// Stand-in for the game server: the shops of Config/Shop.json with their goods, the rows of
// Config/ShopContent.json whose ShopID names the shop (in row order).
using System.Collections.Generic;
using System.Linq;
using FENRATIA;
using NORSANIX;

namespace GameServer
{
    /// <summary>A ShopContent row with the shop that sells it.</summary>
    sealed class ShopGood : cfg.ActorCfg.DataShopContent
    {
        public int ShopID;
    }

    sealed partial class Session
    {
        static readonly cfg.Table<int, ShopGood> ShopGoods = new cfg.Table<int, ShopGood>("ShopContent", r => r.Id);

        static List<ShopGood> Goods(uint shop) => ShopGoods.DataList.Where(g => g.ShopID == shop).ToList();

        void PushShop(uint shop)
        {
            var push = new G_Clt_ShopDatas { ShopId = shop };
            push.Items.Add(Goods(shop).Select(g => new MSG_ShopItem
            {
                Id = (uint)g.Id,
                PriceId = (uint)g.PriceID, PriceCount = (uint)g.PriceCount, MaxPurchaseCount = g.MaxPurchaseCount,
            }));
            Send(MSGID.GCltShopDatas, push);
        }

        OpResult ServeShop(MSGID id, byte[] body)
        {
            switch (id)
            {
                case MSGID.CltGGetShopContent:
                {
                    uint shop = Clt_G_GetShopContent.Parser.ParseFrom(body).ShopId;
                    if (Tables.Shop.GetOrDefault((int)shop) == null) return OpResult.ShopNotExist;
                    PushShop(shop);
                    return OpResult.Ok;
                }
                default:
                    return ServeLegion(id, body);
            }
        }
    }
}
