using cfg.ActorCfg;
using Gameplay.Common;

/// <summary>
/// Energy points (an item, GLConfig's EnergyPointID): which items convert into them and how many
/// of those can be used before the points pass their cap (the point item's MaxCount).
/// </summary>
public partial class EnergyManager : Singlenton<EnergyManager>
{
    public enum ItemLimitedReason { None, NotEnoughItem, EnergyFull }

    /// <summary>True when the item, used, gives energy points (use type Energy, Param2 points each).</summary>
    public bool isItemCanBuyEnergy(int itemId, int energyPointId)
    {
        var item = CategoryManager.Instance.GetItemData(itemId);
        return item != null && item.Param1 == (int)ItemUseType.Energy && item.Param2 > 0
            && CategoryManager.Instance.GetItemData(energyPointId) != null;
    }

    /// <summary>How many of the item can be used without any points going over the cap.</summary>
    public int MaxConsumeAmountWithoutConvert(int itemId, out ItemLimitedReason reason)
    {
        var item = CategoryManager.Instance.GetItemData(itemId);
        int pointId = GLConfig.Inst.data.EnergyPointID;
        var point = CategoryManager.Instance.GetItemData(pointId);
        int held = (int)CategoryManager.Instance.GetItemCount(itemId);
        int room = point == null || point.MaxCount <= 0 ? int.MaxValue : point.MaxCount - (int)CategoryManager.Instance.GetItemCount(pointId);
        int byRoom = item == null || item.Param2 <= 0 ? held : System.Math.Max(0, room) / item.Param2;
        reason = byRoom < held ? ItemLimitedReason.EnergyFull : held == 0 ? ItemLimitedReason.NotEnoughItem : ItemLimitedReason.None;
        return System.Math.Min(held, byRoom);
    }
}
