/// <summary>The helpers the team and settle code calls.</summary>
public partial class CommonUtils
{
    /// <summary>How many of an item the player holds (the server's item counts).</summary>
    public static uint GetItemCount(long itemId) => Gameplay.Net.Actor.Instance.Item.GetItemCount(itemId);
}
