using System;
using System.Collections.Generic;
using cfg;
using Gameplay.Net;

/// <summary>
/// The shops: their rows, the goods the server lists for each (Actor.Shop), and buying. A
/// purchase the player's currency does not cover is refused here and nothing is sent.
/// </summary>
public partial class ShopManager : Singlenton<ShopManager>
{
    /// <summary>A product as the analytics events describe it.</summary>
    public class product_info
    {
        public int product_id;
        public string product_name;
        public int product_purchase_id;
        public string product_type;

        public static List<Dictionary<string, object>> ToDictList(List<product_info> infos)
        {
            var list = new List<Dictionary<string, object>>();
            foreach (var p in infos)
                list.Add(new Dictionary<string, object>
                {
                    ["product_id"] = p.product_id, ["product_name"] = p.product_name,
                    ["product_purchase_id"] = p.product_purchase_id, ["product_type"] = p.product_type,
                });
            return list;
        }
    }

    public ShopData GetShopData(int shopId) => TableManager.Instance.Tables.Shop.GetOrDefault(shopId);

    /// <summary>Asks the server for a shop's goods (they arrive as a shop list).</summary>
    public void RequestShop(int shopId) => NetHelper.GetShopContent((uint)shopId);

    public NORSANIX.MSG_ShopItem GetShopItem(int shopId, int index)
    {
        var items = Actor.Instance.Shop.GetShop((uint)shopId).Items;
        return index >= 0 && index < items.Count ? items[index] : null;
    }

    /// <summary>The good at index of the shop, with its ShopContent row and the item it sells; false when any is missing.</summary>
    public bool TryGetGood(int shopId, int index, out NORSANIX.MSG_ShopItem good, out cfg.ActorCfg.DataItem item)
    {
        good = GetShopItem(shopId, index);
        var content = good == null ? null : TableManager.Instance.Tables.ShopContent.GetOrDefault((int)good.Id);
        item = content == null ? null : CategoryManager.Instance.GetItemData(content.ItemID);
        if (item == null) DebugUtil.LogError("shop {0} has no good {1}", shopId, index);
        return item != null;
    }

    /// <summary>The server's time (the local clock corrected by the heartbeat).</summary>
    public DateTime GetCurrentServerTime() => DateTimeOffset.FromUnixTimeSeconds(NetManager.Instance.ServerTime).UtcDateTime;
}
