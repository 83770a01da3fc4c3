using System;
using Gameplay;

/// <summary>The shops' red dots: free goods are kept in the device's ShopRedStorage record.</summary>
public partial class ShopManager
{
    public ShopRedStorage RedStorage => StorageMgr.Instance.Get<ShopRedStorage>("ShopRedStorage");

    /// <summary>Marks a free good red; its node (RedPointNodeShop) counts it.</summary>
    public void SetFreeShopItemRedNode(ShopItemForDisplay item)
    {
        RedStorage.AddStorageShopItem(item.ShopID, item.id, item.ConditionItem);
        EventManager.Instance.Send(EventManager.EventName.OnGetShopRedDot);
    }

    public void CloseFreeShopItemRedNode(uint itemId, int shopId)
    {
        if (RedStorage.RemoveShopItemAndCheckIsEmpty(shopId, itemId)) StorageMgr.Instance.SyncForce = true;
        EventManager.Instance.Send(EventManager.EventName.OnGetShopRedDot);
    }

    /// <summary>
    /// When the goods of a refresh type are renewed (Unix seconds, server time in UTC): 1 at the next
    /// day, 2 at the next Monday, 3 at the next month; 0 (never) for the others.
    /// </summary>
    public uint GetShopEndTime(int refreshType)
    {
        var day = GetCurrentServerTime().Date;
        DateTime end;
        switch (refreshType)
        {
            case 1: end = day.AddDays(1); break;
            case 2: end = day.AddDays(((int)DayOfWeek.Monday - (int)day.DayOfWeek + 6) % 7 + 1); break;
            case 3: end = new DateTime(day.Year, day.Month, 1, 0, 0, 0, DateTimeKind.Utc).AddMonths(1); break;
            default: return 0;
        }
        return (uint)new DateTimeOffset(end, TimeSpan.Zero).ToUnixTimeSeconds();
    }
}
