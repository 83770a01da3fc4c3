using System.Collections.Generic;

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
}
