using cfg;
using cfg.ActorCfg;
using Gameplay.Net;

/// <summary>
/// The player's items: their rows, the counts the server pushed, and using them (one kind, a
/// count and a param; or a gift's chosen rewards). A use the player can't pay for is refused here
/// and nothing is sent.
/// </summary>
public partial class CategoryManager : Singlenton<CategoryManager>
{
    public DataItem GetItemData(int itemId) => TableManager.Instance.Tables.Item.GetOrDefault(itemId);

    public uint GetItemCount(int itemId) => Actor.Instance.Item.GetItemCount(itemId);

    public JumpFuncType ItemJumpType(int itemId) => GetItemData(itemId)?.JumpType ?? JumpFuncType.None;

    /// <summary>Uses count of the item; param is the chosen reward of a selectable chest.</summary>
    public bool UseItem(int itemId, int count, int param = 0)
    {
        if (!CanUse(itemId, (uint)count)) return false;
        NetHelper.UseItem((uint)itemId, count, param);
        return true;
    }

    /// <summary>Opens the gift once for each pick: counts[i] of ids[i].</summary>
    public bool UseItem(int itemId, uint[] counts, uint[] ids)
    {
        uint total = 0;
        foreach (var c in counts) total += c;
        if (!CanUse(itemId, total)) return false;
        NetHelper.UseItems((uint)itemId, ids, counts);
        return true;
    }

    bool CanUse(int itemId, uint count)
    {
        if (count > 0 && GetItemData(itemId) != null && GetItemCount(itemId) >= count) return true;
        DebugUtil.LogWarning("UseItem {0} x{1} refused: {2} held", itemId, count, GetItemCount(itemId));
        CommonUtils.ShowMessageTips(CommonUtils.GetLocalizeText("mail_ItemCountError"));
        return false;
    }
}
