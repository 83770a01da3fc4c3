// Stand-in for the game server: the shops of Config/Shop.json with their goods, the rows of
// Config/ShopContent.json whose ShopID names the shop (in row order; a purchase names a good by
// that index), and what each account has bought of each good.
using System.Collections.Generic;
using System.Linq;
using FENRATIA;
using NORSANIX;

namespace GameServer
{
    public sealed partial class Account
    {
        /// <summary>Bought so far, by shop and good (a ShopContent row).</summary>
        public readonly Dictionary<(uint shop, uint good), uint> Bought = new Dictionary<(uint, uint), uint>();
    }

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
                Id = (uint)g.Id, PurchasedCount = _account.Bought.GetValueOrDefault((shop, (uint)g.Id)),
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
                case MSGID.CltGShopPurchase:
                {
                    var r = Clt_G_ShopPurchase.Parser.ParseFrom(body);
                    if (Tables.Shop.GetOrDefault((int)r.ShopId) == null) return OpResult.ShopNotExist;
                    var goods = Goods(r.ShopId);
                    if (r.Index >= goods.Count || goods[(int)r.Index].Id != r.ItemId || r.Count == 0) return OpResult.ShopParamError;
                    var good = goods[(int)r.Index];
                    uint bought = _account.Bought.GetValueOrDefault((r.ShopId, r.ItemId));
                    if (good.MaxPurchaseCount >= 0 && bought + r.Count > good.MaxPurchaseCount) return OpResult.ShopPurchaseCountNotEnough;
                    var price = ((uint)good.PriceID, (uint)good.PriceCount * r.Count);
                    if (Trade(ItemSource.ShopPurchase, r.ItemId, price.Item2 == 0 ? new (uint, uint)[0] : new[] { price }, ((uint)good.ItemID, r.Count)) != OpResult.Ok)
                        return OpResult.ShopItemNotEnough;
                    _account.Bought[(r.ShopId, r.ItemId)] = bought + r.Count;
                    PushShop(r.ShopId);
                    RaiseTasks("Shop", true);
                    return OpResult.Ok;
                }
                default:
                    return ServeLegion(id, body);
            }
        }
    }
}
