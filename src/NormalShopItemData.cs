using System.Collections.Generic;
using Gameplay.Net;

/// <summary>A good of a gacha's patio exchange: the item (a character's) and its price in patio coins.</summary>
public class NormalShopItemData
{
    public int id;
    public int price;
}

/// <summary>What UI_Patio lists: the patio goods of a gacha.</summary>
public class NormalShopDataForGacha
{
    public List<NormalShopItemData> normalShopItemDatas = new List<NormalShopItemData>();

    /// <summary>The goods of the shops the server sent that are priced in a gacha's patio coin: the item each sells and its price.</summary>
    public static NormalShopDataForGacha FromShops()
    {
        var tables = TableManager.Instance.Tables;
        var coins = tables.Gacha.DataList.ConvertAll(g => (uint)g.PatioCoin);
        var data = new NormalShopDataForGacha();
        foreach (var shop in tables.Shop.DataList)
            foreach (var good in Actor.Instance.Shop.GetShop((uint)shop.Id).Items)
                if (coins.Contains(good.PriceId) && tables.ShopContent.GetOrDefault((int)good.Id) is { } content)
                    data.normalShopItemDatas.Add(new NormalShopItemData { id = content.ItemID, price = (int)good.PriceCount });
        return data;
    }
}
