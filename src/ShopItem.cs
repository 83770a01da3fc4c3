/// <summary>A good of a shop as the server lists it (the fields of MSG_ShopItem; Sort is its weight).</summary>
public class ShopItem
{
    public uint id;
    public uint PurchaseCount;
    public uint PriceId;
    public uint PriceCount;
    public int MaxPurchaseCount;
    public int Sort;
    public uint StartTime;
    public uint EndTime;
}
